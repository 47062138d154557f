/*
 * Fills up to ten poster slots on a scrolling panel from a web service. Upload posts a form to an
 * HTTPS endpoint and wraps the returned JSON array in an object so JsonUtility can parse it. For
 * each of the first ten entries it then starts an Icon download into the matching RawImage and
 * writes a venue name from DecriptLocation into the matching Text. Upload runs on Start and again
 * whenever TestAfterLoading.IsLoad is set, and Icon hides both loading objects once an image
 * arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using DateTime = System.DateTime;


/// <summary>
/// Wrapper type because JsonUtility cannot parse a top-level JSON array; infos receives the array
/// elements.
/// </summary>
[Serializable]
class DataPanelScroll
{
    public InfoPanelScroll[] infos;
}

[Serializable]
class InfoPanelScroll
{
    /// <summary>
    /// Poster image file name, appended to the image folder URL in Upload.
    /// </summary>
    public string icon;
    /// <summary>
    /// Location id as text, parsed to an int and mapped to a venue name by DecriptLocation.
    /// </summary>
    public string location;
}

public class FivePanelScroll : MonoBehaviour
{
    private DateTime today;
    public RawImage img1;
    public RawImage img2;
    public RawImage img3;
    public RawImage img4;
    public RawImage img5;
    public RawImage img6;
    public RawImage img7;
    public RawImage img8;
    public RawImage img9;
    public RawImage img10;
    public Text PlaceTxt1;
    public Text PlaceTxt2;
    public Text PlaceTxt3;
    public Text PlaceTxt4;
    public Text PlaceTxt5;
    public Text PlaceTxt6;
    public Text PlaceTxt7;
    public Text PlaceTxt8;
    public Text PlaceTxt9;
    public Text PlaceTxt10;
    public GameObject load;
    public GameObject load1;

    public static bool ON;
    private DataPanelScroll Data;
    /// <summary>
    /// After each successful load this refers to the same list as the icon names built in Upload.
    /// </summary>
    public static List<string> currentlist;
    private string url;
    
    void Start()
    {
        StartCoroutine(Upload());
    }

    private void Update()
    {
        // Starts a fresh Upload when the flag is raised, then calls TestAfterLoading.Off.
        if (TestAfterLoading.IsLoad == true)
        {
            StartCoroutine(Upload());
            TestAfterLoading.Off();
        }
    }

    IEnumerator Upload()
    {
        WWWForm form = new WWWForm();
        form.AddField("myField", "myData");
        var certHandler = new CustomCertificateHandler();

        using (UnityWebRequest www = UnityWebRequest.Post("https://events-api.example:6565/Main", form))
        {
            www.certificateHandler = certHandler;
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log("Form upload complete!");
                Debug.Log(www.downloadHandler.text);
                // Example: a body of [{"icon":"a.jpg","location":"3"}] becomes {"infos":[...]},
                // which parses to one InfoPanelScroll.
                Data = JsonUtility.FromJson<DataPanelScroll>("{ \"infos\":" + www.downloadHandler.text + "}");
                Debug.Log(Data.infos.Length);
            }
        }

        // A failed request leaves Data unchanged, so after an earlier success the old result is
        // drawn again; if nothing has loaded yet, Data is null and the coroutine stops here.
        if (Data == null || Data.infos == null)
        {
            yield break;
        }

        Stopwatch stopWatch = new Stopwatch();
        stopWatch.Start();
        Debug.Log("main");
        List<string>[] list;
        list = new List<string>[2];
        list[0] = new List<string>();
        list[1] = new List<string>();

        List<RawImage> images = new List<RawImage>();
        List<Text> PlaceCurrentlist = new List<Text>();
        //Задание переменных из таблицы
        images.Add(img1);
        images.Add(img2);
        images.Add(img3);
        images.Add(img4);
        images.Add(img5);
        images.Add(img6);
        images.Add(img7);
        images.Add(img8);
        images.Add(img9);
        images.Add(img10);

        PlaceCurrentlist.Add(PlaceTxt1);
        PlaceCurrentlist.Add(PlaceTxt2);
        PlaceCurrentlist.Add(PlaceTxt3);
        PlaceCurrentlist.Add(PlaceTxt4);
        PlaceCurrentlist.Add(PlaceTxt5);
        PlaceCurrentlist.Add(PlaceTxt6);
        PlaceCurrentlist.Add(PlaceTxt7);
        PlaceCurrentlist.Add(PlaceTxt8);
        PlaceCurrentlist.Add(PlaceTxt9);
        PlaceCurrentlist.Add(PlaceTxt10);

        for (int i = 0; i < Data.infos.Length; i++)
        {
            // Null fields become empty strings so the URL building and parsing below always get a
            // string.
            list[0].Add(Data.infos[i].icon == null ? "" : Data.infos[i].icon);
            list[1].Add(Data.infos[i].location == null ? "" : Data.infos[i].location);
        }

        // Stops at whichever is smaller, the ten slots or the entries; e.g. 4 entries fill slots 1
        // to 4 and leave slots 5 to 10 as they were.
        for (int i = 0; i < images.Count && i < list[0].Count; i++)
        {
            url = "https://concerts.example/components/com_rseventspro/assets/images/events/" + list[0][i];
            StartCoroutine(Icon(url, images[i]));
            // A location that is not a number gives id 0, which maps to an empty name.
            PlaceCurrentlist[i].text = DecriptLocation(Int32.TryParse(list[1][i], out int locationID) ? locationID : 0);
        }

        // currentlist shares list[0], so removing the prefix also edits that list; this runs after
        // the URLs above were built.
        currentlist = list[0];
        for (int i = 0; i < currentlist.Count; i++)
        {
            currentlist[i] = currentlist[i]
                .Replace("https://concerts.example/components/com_rseventspro/assets/images/events/", "");
        }

        stopWatch.Stop();
        Debug.Log("firstPanel " + stopWatch.Elapsed);
    }

    /// <summary>
    /// Only ids 3 and 6 have names; any other id returns an empty string.
    /// </summary>
    public string DecriptLocation(int locationID)
    {
        string Place = "";
        switch (locationID)
        {
            case 3:
                Place = "Зал органной и камерной музыки «Родина»";
                break;
                
            case 6:
                Place = "Концертный зал им. С. С. Прокофьева";
                break;
        }

        return Place;
    }

    /// <summary>
    /// Downloads one texture into the given slot; each slot has its own coroutine, so images can
    /// arrive in any order.
    /// </summary>
    IEnumerator Icon(string MediaUrl, RawImage image)
    {
        var certHandler = new CustomCertificateHandler();
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(MediaUrl);
        request.certificateHandler = certHandler;
        yield return request.SendWebRequest();

        if (request.isNetworkError || request.isHttpError)
        {
            Debug.Log(request.error);
        }
        else
        {
            image.texture = ((DownloadHandlerTexture)request.downloadHandler).texture;
            // The first successful image hides both loading objects, and later images set them
            // inactive again with no visible change.
            if (request.downloadHandler.isDone)
            {
                load.SetActive(false);
                load1.SetActive(false);
            }
        }
        // Reached on both the error and the success path, so the request is disposed either way.
        request.Dispose();
    }
}
