/*
 * Shows a loading screen and loads scene index 1 asynchronously, moving the slider with the load
 * progress and letting the scene activate once loading reaches its final stage.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Load : MonoBehaviour
{
    public Slider ProgressBar;
    public GameObject loadingScreen;
    void Start()
    {
        Thread.Sleep(100);
        StartCoroutine(LoadAsync());
    }
    IEnumerator LoadAsync()
    {
        

        loadingScreen.SetActive(true);

        AsyncOperation operation = SceneManager.LoadSceneAsync(1);
        operation.allowSceneActivation = false;

        while (!operation.isDone)
        {
            float process = operation.progress;

            ProgressBar.value = process;

            // With activation held back, Unity stops progress at 0.9 until allowSceneActivation is
            // set, so this value means loading is complete.
            if (process == 0.9f)
            {
                operation.allowSceneActivation = true;
            }
            yield return null;
        }
        operation.allowSceneActivation = true;
    }
}
