/*
 * Second startup loader that copies two other Vuforia files from streaming assets into persistent
 * storage on Android .obb builds, then loads the main scene. It works like LoadFirstBase, but
 * leaves only through StartApp, which loads main only when both target directories exist and
 * LoadFirstBase.loading is true, so it relies on LoadFirstBase having finished earlier in the same
 * run. On other platforms its own loading flag is never set, so Update calls LoadScene for main
 * each frame until the scene changes.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadTwoBase : MonoBehaviour
{
    public Slider sl;
    string[] paths = new string[2] { "Vuforia/vuforiaTest.dat", "Vuforia/vuforiaTest.xml" };
    private bool obbisok;
    private bool loading;
    private string nextScene = "main";

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Application.dataPath.Contains(".obb"))
        {
            if (Application.dataPath.Contains(".obb") && !obbisok)
            {
                // While both files exist, obbisok stays false, so StartApp is retried every frame
                // until its conditions hold.
                if (!File.Exists(Application.persistentDataPath + "/" + paths[0]) ||
                !File.Exists(Application.persistentDataPath + "/" + paths[1]))
                {
                    sl.gameObject.SetActive(true);
                    StartCoroutine(CheckSetUp());
                    obbisok = true;
                }
                else
                {
                    StartApp();
                }
            }
        }
        else
        {
            if (!loading)
            {
                SceneManager.LoadScene(nextScene);
            }
        }
    }

    private bool replacefiles;

    public void StartApp()
    {
        // Checks directories rather than the files themselves; both paths share the same Vuforia
        // directory.
        if (Directory.Exists(Path.GetDirectoryName(Application.persistentDataPath + "/" + paths[0])) &&
            Directory.Exists(Path.GetDirectoryName(Application.persistentDataPath + "/" + paths[1])) && LoadFirstBase.loading)
        {
            SceneManager.LoadScene(nextScene);
        }
    }

    public IEnumerator CheckSetUp()
    {
        for (int i = 0; i < paths.Length; i++)
        {
            yield return StartCoroutine(PullStreamingAssetFromObb(paths[i]));
        }

        // Waits one second after copying before trying to leave through StartApp.
        yield return new WaitForSeconds(1);
        StartApp();
    }

    public IEnumerator PullStreamingAssetFromObb(string sapath)
    {
        if (!File.Exists(Application.persistentDataPath + sapath) || replacefiles)
        {
            WWW unpackerWWW = new WWW(Application.streamingAssetsPath + "/" + sapath);
            while (!unpackerWWW.isDone) yield return null;
            if (!string.IsNullOrEmpty(unpackerWWW.error))
            {
                Debug.Log("Error unpacking:" + unpackerWWW.error + " path: " + unpackerWWW.url);
                yield break;
            }
            Debug.Log("Extracting " + sapath + " to Persistant Data");
            if (!Directory.Exists(Path.GetDirectoryName(Application.persistentDataPath + "/" + sapath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Application.persistentDataPath + "/" + sapath));
            }

            File.WriteAllBytes(Application.persistentDataPath + "/" + sapath, unpackerWWW.bytes);
            // Each extracted file adds 25 to the slider.
            sl.value += 25f;
        }
        yield return 0;
    }

}
