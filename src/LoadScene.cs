/*
 * Shows a loading screen and switches to MainScene, either from Load, which also sets the static
 * TestAfterLoading.IsLoad, or while Escape is held.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    public string sceneName;
    public GameObject loadScreen;

    public void Load()
    {
        loadScreen.SetActive(true);
        TestAfterLoading.IsLoad = true;
        SceneManager.LoadScene("MainScene");
    }

    private void Update()
    {
        // GetKey is true on every frame the key is held, so this can run more than once before the
        // scene switches.
        if (Input.GetKey(KeyCode.Escape))
        {
            loadScreen.SetActive(true);
            SceneManager.LoadScene("MainScene");
        }
    }
}
