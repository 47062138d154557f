/*
 * Fetches a list of subscription entries from a web endpoint whenever the component is enabled,
 * strips HTML from their texts and builds one clickable card per entry under content. Upload fills
 * the four parallel lists and modelsCount, then UpdateItems runs GetItems, which turns those lists
 * into TestItemModel objects and hands them to OnReceivedModels to replace the existing cards.
 * Each card loads its picture in its own Icon coroutine, and its button fills and shows the detail
 * page through OpenAbonementPage. Escape returns to scene index 1.
 */
using Assets.Scripts;
using MySql.Data.MySqlClient;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;

public class AbonementPanel : MonoBehaviour
{
    MySqlConnection connection;
    string server;
    string database;
    string uid;
    string password;
    string url;
     
    public RectTransform prefab;
    private int modelsCount;
    public RectTransform content;
    /// <summary>
    /// Four parallel lists indexed by entry: 0 title, 1 intro text, 2 full text, 3 location; for
    /// any index below modelsCount, the same index in each list belongs to the same entry.
    /// </summary>
    private List<string>[] list;

    public GameObject AbonementPage;
    public Text ShowLocation;
    public Text ShowName;
    public Text ShowDesc;
    private bool IsFoundConcerte = true;

    private DataAbonement Data;
    /// <summary>
    /// Guards FirstClick so that only its first call rebuilds the cards for the lifetime of this
    /// component.
    /// </summary>
    private bool IsFirst = true;


    void Start()
    {
    }

    private void OnEnable()
    {
       // Runs on every enable, so showing the panel again fetches the data again and rebuilds the
       // cards.
       StartCoroutine(Upload());
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        SceneManager.LoadScene(1);
    }

    IEnumerator Upload()
    {
        CustomCertificateHandler CRH = new CustomCertificateHandler();
        WWWForm form = new WWWForm();
        form.AddField("myField", "myData");
        using (UnityWebRequest www = UnityWebRequest.Post("https://api.concerts.example:6565/Aboniments", form))
        {
            www.certificateHandler = CRH;
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log("Form upload complete!");
                Debug.Log(www.downloadHandler.text);
                // JsonUtility cannot parse a top-level JSON array, so the response array is
                // wrapped as the infos field of DataAbonement: for example [{...},{...}] becomes
                // {"infos":[{...},{...}]}.
                Data = JsonUtility.FromJson<DataAbonement>("{ \"infos\":" + www.downloadHandler.text + "}");
                Debug.Log(Data.infos.Length);
            }
        }

        // A failed request leaves Data with its earlier value, so this stops only when no response
        // has been parsed yet.
        if (Data == null)
        {
            yield break;
        }

        list = new List<string>[4];
        list[0] = new List<string>();
        list[1] = new List<string>();
        list[2] = new List<string>();
        list[3] = new List<string>();

        // Missing JSON keys arrive as null and are stored as empty strings, so the Regex and Split
        // calls below never receive null.
        foreach (InfoAbonement ss in Data.infos)
        {
            list[0].Add((ss.title == null ? "" : ss.title));
            list[1].Add((ss.introtext == null ? "" : ss.introtext));
            list[2].Add((ss.fulltext == null ? "" : ss.fulltext));
            list[3].Add((ss.Location == null ? "" : ss.Location));
        }
        for (int i = 0; i < list[0].Count; i++)
        {
            // Line breaks written as <br /> become spaces first, so the words they separated do
            // not run together once the remaining tags are removed.
            list[1][i] = Regex.Replace(list[1][i], "<br />", " ").Trim();
            // Removes only the tags in this list; any tag not named here, such as <i>, stays in
            // the text.
            list[1][i] = Regex.Replace(list[1][i], @"<a[^>]+>|</a>|<p>|</p>|<br>|</br>|<u>|</u>|<mark>|</mark>|<nobr>|</nobr>|<div[^>]+>|</div>|<img[^>]+>|</img>|<iframe[^>]+>|</iframe>", string.Empty).Trim();
            list[2][i] = Regex.Replace(list[2][i], "<br />", " ").Trim();
            list[2][i] = Regex.Replace(list[2][i], @"<a[^>]+>|</a>|<p>|</p>|<br>|</br>|<u>|</u>|<mark>|</mark>|<nobr>|</nobr>|<div[^>]+>|</div>|<img[^>]+>|</img>|<iframe[^>]+>|</iframe>", string.Empty).Trim();
            // A title containing periods is shown on two lines: "Part one. Part two. Extra" splits
            // into three pieces and becomes "Part one", a newline, then " Part two", dropping
            // everything after the second period.
            string[] titleParts= list[0][i].Split('.');
            if (titleParts.Length > 1)
            {
                list[0][i] = titleParts[0] + "\n" + titleParts[1];
            }
            string[] introLines = list[1][i].Split('\n');
            if(   introLines[0].IndexOf("</i>") == -1)
            {
                introLines[0] = introLines[0] + "</i>";
            }
            list[3].Add(introLines[0]);
        }
        // modelsCount decides how many cards GetItems builds and equals the number of parsed
        // entries.
        modelsCount = list[0].Count;
        UpdateItems();
    }

    public void FirstClick()
    {
        if(IsFirst)
        {
            IsFirst = false;
            UpdateItems();
        }
    }

    void OpenAbonementPage(string location, string name, string desc)
    {
        AbonementPage.SetActive(true);
        ShowLocation.text = location;
        ShowName.text = name;
        ShowDesc.text = desc;
    }

    /// <summary>
    /// Downloads one texture and assigns it to the given card image; on a network or HTTP error the
    /// image keeps its current texture and the error is logged. The request is disposed in both
    /// cases.
    /// </summary>
    private IEnumerator Icon(string MediaUrl, RawImage image)
    {
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(MediaUrl);
        yield return request.SendWebRequest();

        if (request.isNetworkError || request.isHttpError)
        {
            Debug.Log(request.error);
        }
        else
        {
            image.texture = ((DownloadHandlerTexture)request.downloadHandler).texture;
        }
        request.Dispose();
    }
    public void UpdateItems()
    {
        // GetItems is a coroutine and cannot return its array, so it hands the models back through
        // this callback.
        StartCoroutine(GetItems(modelsCount, results => { OnReceivedModels(results); }));
    }

    private void OnReceivedModels(TestItemModel[] models)
    {
        // Destroy takes effect at the end of the frame, so the old cards are gone before the new
        // ones added below are first drawn.
        foreach (Transform child in content)
        {
            Destroy(child.gameObject);
        }
        foreach (TestItemModel model in models)
        {
            GameObject viewGameObject = Instantiate(prefab.gameObject);
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // position under the new parent.
            viewGameObject.transform.SetParent(content, false);

            InitializeItemView(viewGameObject, model);
        }
    }

    private void InitializeItemView(GameObject viewGameObject, TestItemModel model)
    {
        TestItemView view = new TestItemView(viewGameObject.transform);
        StartCoroutine(Icon(model.ImageURL,view.Img));
        view.Name.text = model.Name;
        // The lambda captures this model, so each button opens the page with its own entry's
        // location, name and full text.
        view.MainButton.onClick.AddListener(() => { OpenAbonementPage(model.Location, model.Name, model.Description); });
    }

    /// <summary>
    /// Waits one frame, then builds count models from the lists; when count is zero, as before
    /// Upload has finished, no list is read and the callback gets an empty array, which just clears
    /// the cards.
    /// </summary>
    IEnumerator GetItems(int count, Action<TestItemModel[]> callback)
    {
        yield return null;

        TestItemModel[] itemModels = new TestItemModel[count];
        for(int i = 0; i < count; i++)
        {
            itemModels[i] = new TestItemModel();
            // The image number is the entry index plus one, padded to two digits: i = 0 gives 01,
            // i = 8 gives 09, i = 9 gives 10.
            if (i < 9)
            {
                itemModels[i].ImageURL = "https://concerthall.example/images/content/abn/19-20/0" + (i + 1) + "_abn_19.jpg";
            }
            else
            {
                itemModels[i].ImageURL = "https://concerthall.example/images/content/abn/19-20/" + (i + 1) + "_abn_19.jpg";
            }
            itemModels[i].Name = list[0][i];
            itemModels[i].Location = list[3][i];
            // The card description is the full text; the intro text in list[1] is not passed to
            // the model.
            itemModels[i].Description = list[2][i];
        }
        callback(itemModels);
    }
    public class TestItemView
    {
        public RawImage Img;
        public Button MainButton;
        public Text Name;
        /// <summary>
        /// The prefab must have children named MainImage, MainButton and Name carrying these
        /// components; Find returns null for a missing name and GetComponent on it then throws.
        /// </summary>
        public TestItemView(Transform rootView)
        {
            Img = rootView.Find("MainImage").GetComponent<RawImage>();
            MainButton = rootView.Find("MainButton").GetComponent<Button>();
            Name = rootView.Find("Name").GetComponent<Text>();
        }
    }

    public class TestItemModel
    {
        public string ImageURL;
        public string Name;
        public string Location;
        public string Description;
    }

 
}


/// <summary>
/// Wrapper whose single infos field receives the response array after Upload wraps it.
/// </summary>
[Serializable]
class DataAbonement
{
    public InfoAbonement[] infos;
}


/// <summary>
/// Field names must match the JSON keys exactly, including the capital L of Location, for
/// JsonUtility to fill them; absent keys stay null.
/// </summary>
[Serializable]
class InfoAbonement
{
    public string title;
    public string introtext;
    public string fulltext;
    public string Location;
}
