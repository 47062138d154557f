/*
 * Downloads a list of titled entries from a web API and shows each one as a row with a title, a
 * preview picture and a button that opens a matching PDF. Upload parses the reply into a title
 * column and an alias column and rewrites the aliases into file names. UpdateItems then builds
 * models a frame later and replaces the rows in content. The picture URL and the PDF URL of a row
 * are both made from the same rewritten alias.
 */
using MySql.Data.MySqlClient;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Assets.Scripts;

/// <summary>
/// Wrapper that lets JsonUtility read the reply array through the infos field.
/// </summary>
[System.Serializable]
class modnaya
{
    public Info[] infos;
}
/// <summary>
/// One record of the reply; only title and alias are read.
/// </summary>
[System.Serializable]
class Info
{
    public string title;
    public string alias;
}

public class ModnayaClassica : MonoBehaviour
{

    private MySqlConnection connection;
    private string server;
    private string database;
    private string uid;
    private string password;
    private string url;
    public RectTransform prefab;
    

    private int modelsCount;

    public RectTransform content;


    /// <summary>
    /// Two parallel columns, 0 titles and 1 rewritten aliases; entry n of both describes row n.
    /// </summary>
    List<string>[] list;

    modnaya Data;

    /// <summary>
    /// Awake runs once per object, so the list is loaded once; FirstClick only rebuilds rows from
    /// it.
    /// </summary>
    void Awake()
    {
        StartCoroutine(Upload());
    }
    IEnumerator Upload()
    {

        WWWForm form = new WWWForm();
        form.AddField("myField", "myData");

        CustomCertificateHandler custom = new CustomCertificateHandler();
        using (UnityWebRequest www = UnityWebRequest.Post("https://api.concertapp.example:6565/ModnayaClassica", form))
        {
            www.certificateHandler = custom;
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {

                Debug.Log("Form upload complete!");
                Debug.Log(www.downloadHandler.text);



                // JsonUtility cannot parse a top-level array, so the reply is wrapped as the infos
                // field of a modnaya object.
                Data = JsonUtility.FromJson<modnaya>("{ \"infos\":" + www.downloadHandler.text + "}");
            }
        }

        Debug.Log("moda");
        // Data is assigned only on success, so after a failed request no rows are built.
        if (Data == null)
        {
            yield break;
        }


        list = new List<string>[2];
        list[0] = new List<string>();
        list[1] = new List<string>();

        foreach (Info s in Data.infos)
        {
            list[0].Add(s.title ?? "");
            list[1].Add(s.alias ?? "");

        }

        // Two aliases are renamed outright, then every lowercase 'k' becomes 'c', e.g.
        // "modnaya-klassika-3" becomes "modnaya-classica-3". The renames must come first, because
        // afterwards the aliases no longer contain a 'k' to match.
        for (int i = 0; i < list[1].Count; i++)
        {
            if (list[1][i] == "modnaya-klassika-9")
            {
                list[1][i] = "molodaya-classica-9";
            }
            if (list[1][i] == "modnaya-klassika-10")
            {
                list[1][i] = "molodaya-classica-10";
            }
            list[1][i] = Regex.Replace(list[1][i], "k", "c");
        }



        // The alias column sets the row count.
        modelsCount = list[1].Count;
        UpdateItems();
    }

    bool IsFirst = true;

    /// <summary>
    /// Rebuilds the rows on the first call only; later calls do nothing.
    /// </summary>
    public void FirstClick()
    {
        if (IsFirst)
        {
            IsFirst = false;

            UpdateItems();
        }
    }
    /// <summary>
    /// Loads the picture and resizes the image to the texture's own size; on failure only the error
    /// is logged.
    /// </summary>
    IEnumerator Icon(string MediaUrl, RawImage image)
    {
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(MediaUrl);
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        {
            Debug.Log(request.error);
        }
        else
        {
            image.texture = DownloadHandlerTexture.GetContent(request);
            image.SetNativeSize();
        }
        request.Dispose();
    }

    public void UpdateItems()
    {
        StartCoroutine(GetItems(modelsCount, (TestItemModel[] results) => OnReceivedModels(results)));
    }

    /// <summary>
    /// Destroys the existing rows, then adds one row per model.
    /// </summary>
    void OnReceivedModels(TestItemModel[] models)
    {
        foreach (Transform child in content)
        {
            Destroy(child.gameObject);
        }
        foreach (TestItemModel model in models)
        {
            GameObject viewGameObject = Instantiate(prefab.gameObject);
            viewGameObject.transform.SetParent(content, false);
            InitializeItemView(viewGameObject, model);
        }

    }

    private void InitializeItemView(GameObject viewGameObject, TestItemModel model)
    {
        var view = new TestItemView(viewGameObject.transform);
        StartCoroutine(Icon(model.PhotoUrl, view.Photo));
        view.Name.text = model.Name;

        // Applies to the texture present before the download; Icon resizes the image again once
        // its texture arrives.
        view.Photo.SetNativeSize();
        // The button opens the entry's PDF through the platform's URL handler.
        view.MainButton.onClick.AddListener(delegate { Application.OpenURL(model.DocUrl); });
    }

    public class TestItemView
    {
        public Text Name;
        public RawImage Photo;
        public Button MainButton;
        public TestItemView(Transform rootView)
        {
            Name = rootView.Find("Name").GetComponent<Text>();
            Photo = rootView.Find("Photo").GetComponent<RawImage>();
            MainButton = rootView.Find("OpenModClassica").GetComponent<Button>();
        }
    }

    public class TestItemModel
    {
        public string PhotoUrl;
        public string DocUrl;

        public string Name;
    }


    /// <summary>
    /// Waits one frame, then builds count models; the picture and PDF URLs differ only in
    /// extension, .jpg and .pdf, after the same alias.
    /// </summary>
    IEnumerator GetItems(int count, System.Action<TestItemModel[]> callback)
    {
        yield return null;

        TestItemModel[] results = new TestItemModel[count];

        for (int i = 0; i < count; i++)
        {

            results[i] = new TestItemModel();
            results[i].Name = list[0][i];
            results[i].PhotoUrl = "https://concerthall.example/images/content/Modnaya-classica/" + list[1][i] + ".jpg";
            results[i].DocUrl = "https://concerthall.example/images/content/Modnaya-classica/" + list[1][i] + ".pdf";
        }

        callback(results);
    }
}
