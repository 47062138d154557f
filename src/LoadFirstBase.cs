/*
 * Startup loader: on Android builds whose data path is an .obb archive, copies two Vuforia files
 * out of streaming assets into persistent storage on first run, showing a slider while it works.
 * Update checks every frame; once both files exist or extraction finishes, StartApp sets the
 * static loading flag that LoadTwoBase.StartApp requires. On other platforms Update loads MainMenu
 * each frame until loading is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System.Collections;
using System.IO;
using UnityEngine.UI;
using System;

public class LoadFirstBase : MonoBehaviour
{
    public Slider sl;

    public static int count;
    private string nextScene = "MainMenu";
    string[] paths = new string[2] { "Vuforia/Zlar.dat", "Vuforia/Zlar.xml" };
    /// <summary>
    /// Set once extraction starts so Update does not launch CheckSetUp a second time.
    /// </summary>
    private bool obbisok;
    /// <summary>
    /// Static, so LoadTwoBase can read it; once set it stays true for the rest of the process.
    /// </summary>
    public static bool loading;
    private bool replacefiles;

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Application.dataPath.Contains(".obb"))
        {
            if (Application.dataPath.Contains(".obb") && !obbisok)
            {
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

    public void StartApp()
    {
        loading = true;
    }

    public IEnumerator CheckSetUp()
    {
        for (int i = 0; i < paths.Length; i++)
        {
            // Files are copied one after another; a failed copy ends only its own coroutine, and
            // StartApp still runs afterwards.
            yield return StartCoroutine(PullStreamingAssetFromObb(paths[i]));
        }
        StartApp();
    }

    public IEnumerator PullStreamingAssetFromObb(string sapath)
    {
        if (!File.Exists(Application.persistentDataPath + sapath) || replacefiles)
        {
            WWW unpackerWWW = new WWW(Application.streamingAssetsPath + "/" + sapath);
            while (!unpackerWWW.isDone) yield return null;
            if (!string.IsNullOrEmpty(unpackerWWW.error)) { Debug.Log("Error unpacking:" + unpackerWWW.error + " path: " + unpackerWWW.url); yield break; }
            Debug.Log("Extracting " + sapath + " to Persistant Data");
            if (!Directory.Exists(Path.GetDirectoryName(Application.persistentDataPath + "/" + sapath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Application.persistentDataPath + "/" + sapath));
            }
            File.WriteAllBytes(Application.persistentDataPath + "/" + sapath, unpackerWWW.bytes);
            // Each extracted file adds 25 to the slider; a failed file adds nothing.
            sl.value += 25f;
        }
        yield return 0;
    }

}
