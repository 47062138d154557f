/*
 * Each frame, once the assigned collider is enabled, loads sceneToLoad and shows the loading
 * screen.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class VideoController : MonoBehaviour
{
    public string sceneToLoad;
    public GameObject loadScreen;
    public BoxCollider detectionCollider;

    void Start()
    {
    }

    void Update()
    {
        if (detectionCollider.enabled)
        {
            SceneManager.LoadScene(sceneToLoad);
            loadScreen.SetActive(true);
        }
    }
}
