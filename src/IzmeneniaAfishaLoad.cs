/*
 * Posts a form to a remote endpoint and parses the JSON reply into Data. It parses the first
 * entry's fulltext as HTML, turns each row-fluid div into a Concert with rich-text date and
 * comment strings, and then fills the content panel with prefab item views. OnEnable starts this
 * chain. UpdateItems copies concertList into TestItemModel objects one frame later and rebuilds
 * the views. concertList and modelsCount are written by Upload and read by GetItems. Before Upload
 * succeeds, modelsCount is zero, so a rebuild only clears old views.
 */
using System.Collections;
using System.Collections.Generic;

using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Events;
using HtmlAgilityPack;
using Assets.Scripts;

public class IzmeneniaAfishaLoad : MonoBehaviour
{
    private MySql.Data.MySqlClient.MySqlConnection connection;
    private string server;
    private string database;
    private string uid;
    private string password;

    private string introText;
    private string fullText;
    public GameObject thisWindow;
    public RectTransform prefab;
    int modelsCount;
    public RectTransform content;
    private List<Concert> concertList;
    Izmenenya Data;
    void OnEnable()
    {

        StartCoroutine(Upload());

    }
    IEnumerator Upload()
    {
        var certificateHandler = new CustomCertificateHandler();
        // One list that collects the fulltext of every received entry, though only its first
        // element is parsed below.
        List<string>[] rowList = { new List<string>() };
        WWWForm form = new WWWForm();

        form.AddField("myField", "myData");

        // The using block disposes the request once parsing finishes or fails.
        using (UnityWebRequest www = UnityWebRequest.Post("https://server.example:6565/izmen", form))
        {
            www.certificateHandler = certificateHandler;
            yield return www.SendWebRequest();

            try
            {

                if (www.isNetworkError || www.isHttpError)
                {
                    Debug.Log(www.error);
                }
                else
                {
                    Debug.Log("Form upload complete!");

                    Debug.Log(www.downloadHandler.text);


                    // JsonUtility cannot parse a top-level JSON array, so the reply is wrapped in
                    // an object whose infos field receives it.
                    Data = JsonUtility.FromJson<Izmenenya>("{ \"infos\":" + www.downloadHandler.text + "}");
                    Debug.Log(Data.infos.Length);
                }
                
                    foreach (var p in Data.infos)
                        rowList[0].Add(p.fulltext ?? "");

                    concertList = new List<Concert>();
                    HtmlDocument doc = new HtmlDocument();
                    doc.LoadHtml(rowList[0][0]);
                    // Only direct children of the container-fluid div that carry the row-fluid
                    // class count as rows.
                    var rows = doc.DocumentNode.SelectSingleNode("//div[@class='container-fluid']").ChildNodes.Where(d => d.HasClass("row-fluid")).ToList();
                    foreach (var row in rows)
                    {
                        ParseRowFluid(row);
                    }
                    // Each row adds exactly one Concert, or throws into the catch below, so this
                    // count matches concertList.
                    this.modelsCount = rows.Count();
                    
                    UpdateItems();
                
            }
            catch (Exception e)
            {
                // Any exception from parsing is logged here, and the views are then left
                // unchanged.
                Debug.Log(e);
            }

        }

    }
    bool IsFirst = true;
    /// <summary>
    /// Only the first call rebuilds the views. Later calls do nothing.
    /// </summary>
    public void FirstClick()
    {
        if (IsFirst)
        { IsFirst = false; UpdateItems(); }
    }
    public void CloseWindow()
    {
        thisWindow.SetActive(false);
    }
    public void UpdateItems()
    {
        StartCoroutine(GetItems(modelsCount, (results) =>
        {
            OnReceivedModels(results);
        }));
    }
    public class TestItemView
    {
        public Text DateText;
        public Text MainText;

        /// <summary>
        /// Expects the prefab to have children named DateText and Comment, each with a Text
        /// component.
        /// </summary>
        public TestItemView(Transform rootView)
        {
            DateText = rootView.Find("DateText").GetComponent<Text>();
            MainText = rootView.Find("Comment").GetComponent<Text>();
        }
    }

    public class TestItemModel
    {
        public string DateText;
        public string MainText;
    }
    public class Concert
    {
        public string Date { get; set; }
        public string CommText { get; set; }
    }

    void ParseRowFluid(HtmlNode n)
    {
        // Single throws unless the row has exactly one span2 child, and the same holds for span10
        // below.
        string date = n.ChildNodes.Where(x => x.HasClass("span2")).Select(x => x.InnerText.Trim()).Single();
        var commentString = n.ChildNodes.Where(x => x.HasClass("span10")).Select(x => x.InnerText.Trim()).Single()
           .Split('\r');
        string[] dataStrings = date.Split('\r');
        string commText = "";
        string dateText = "";
        // For "Title\rLine\rMore" this gives "<b>Title</b>\nLine\nMore". A fourth or later segment
        // is dropped.
        if (commentString.Length > 1)
        {
            if (commentString.Length > 2)
                commText = "<b>" + commentString[0].Trim() + "</b>\n" + commentString[1].Trim()+"\n"+ commentString[2].Trim();
            else
                commText = "<b>" + commentString[0].Trim() + "</b>\n" + commentString[1].Trim();
        }
        else
        {
            commText = commentString[0].Trim();
        }
        if (dataStrings.Length > 1)
        {
            // For "12 May\r19:00" this gives "12 May\n<i>19:00</i>". Segments after the second are
            // dropped.
            dateText = dataStrings[0].Trim() + "\n<i>" + dataStrings[1].Trim() + "</i>" ;
        }
        else
        {
            dateText = dataStrings[0].Trim() ;
        }

        

        concertList.Add(new Concert {  Date= dateText, CommText= commText });
    }
    private void OnReceivedModels(TestItemModel[] models)
    {
        // remove previously created item views, keeping the fixed header elements
        foreach (Transform child in content)
        {
            // These three named children are fixed header elements and survive each rebuild.
            if (child.gameObject.name != "TopPanel" && child.gameObject.name != "HeadText" && child.gameObject.name != "Text")
                Destroy(child.gameObject);
        }

        foreach (var model in models)
        {
            var itemGameObject = GameObject.Instantiate(prefab.gameObject);
            // Passing false keeps the prefab's local layout instead of its world position.
            itemGameObject.transform.SetParent(content, false);

            InitializeItemView(itemGameObject, model);
        }
    }

    void InitializeItemView(GameObject viewGameObject, TestItemModel model)
    {

        var itemView = new TestItemView(viewGameObject.transform);
        itemView.MainText.text = model.MainText;
        itemView.DateText.text = model.DateText;
    }

    IEnumerator GetItems(int count, Action<TestItemModel[]> callback)
    {
        // Waiting one frame lets the view rebuild run on the next frame.
        yield return null;

        // count must not exceed concertList.Count, or indexing below throws.
        TestItemModel[] models = new TestItemModel[count];
        for (int i = 0; i < count; i++)
        {
            models[i] = new TestItemModel();
            models[i].DateText = concertList[i].Date;
            models[i].MainText = concertList[i].CommText;
        }
        callback(models);
    }

   
           
}
