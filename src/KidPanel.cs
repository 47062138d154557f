/*
 * Fetches the children's concert listing from a web API in two requests, turns the HTML in each
 * record into display text, photo links and video links, and shows the concerts as a list with a
 * detail window. Upload posts to the listing endpoint and pulls concert IDs out of the anchor
 * links in the first record's HTML. It then posts those IDs to a second endpoint and splits the
 * reply into seven parallel string columns indexed by concert position. GetItems turns the columns
 * into TestItemModel objects and OnReceivedModels instantiates one row per model. Row buttons open
 * OpenConcertePage, start the ticket web view, or add a wish-list entry that schedules an Android
 * reminder, and every per-concert structure shares the same index.
 */
using Assets.Scripts;
using HtmlAgilityPack;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Unity.Notifications.Android;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class KidPanel : MonoBehaviour
{
    public Button btn;
    public RectTransform prefab;

    
    /// <summary>
    /// Number of rows GetItems builds; Upload sets it from the name column once the second reply is
    /// parsed.
    /// </summary>
    private int modelsCount;

    public RectTransform content;

    /// <summary>
    /// One inner list per concert, in list order, holding the image paths found in its description;
    /// indexed by TestItemModel.Number.
    /// </summary>
    List<List<string>> ListListPhoto;
    /// <summary>
    /// Same shape as ListListPhoto, but holding video embed URLs.
    /// </summary>
    List<List<string>> ListListVideo;
    
    public RawImage ImgPrefab;
    public RectTransform PhotoPanel;

    public Button VideoPrefab;
    public RectTransform VideoPanel;

    /// <summary>
    /// Seven parallel columns filled by Upload: 0 icon file, 1 location ID, 2 name, 3 raw start
    /// string, 4 cleaned full description, 5 event id, 6 short description. Entry n of every column
    /// describes the same concert.
    /// </summary>
    List<string>[] list;
    /// <summary>
    /// Holds the introtext of each record from the first request; only element 0 is parsed for
    /// links.
    /// </summary>
    List<string>[] Searchlist;
    /// <summary>
    /// Concert IDs cut from the anchors in that HTML, sent comma-joined to the second endpoint.
    /// </summary>
    List<string> SearchID;
    public Scrollbar mainScroll;

    public GameObject concerteNotFoundPanel;
    /// <summary>
    /// Maps English names as returned by DayOfWeek.ToString() to Russian day names for display.
    /// </summary>
    Dictionary<string, string> DictDW;
    /// <summary>
    /// Month number 1 to 12 to the Russian month name used in dates, e.g. 3 gives "Марта".
    /// </summary>
    Dictionary<int, string> DictMonth;
    public GameObject ConcerteWindow;
    bool IsFoundConcerte = true;
    /// <summary>
    /// Lets FirstClick rebuild the rows on its first call only.
    /// </summary>
    bool IsFirst = true;
    
    public RawImage cpImage;
    public Text cpDate, cpTime, cpName, cpLocation, cpDescription;
    
    public Button cpBuyTikket;

    DataKid Data;
    //ключ сохраненного списка детских концертов (как у жанров), в списке желаний "номер:ключ"
    const string KidsKey = "Detyam";
    DataKidM Data2;

    /// <summary>
    /// Runs on every activation, so each time the panel is shown both requests are repeated and all
    /// collections are rebuilt.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(Upload());

    }
    IEnumerator Upload()
    {

        WWWForm form = new WWWForm();
        form.AddField("myField", "myData");
        Debug.Log("kid");
        // Collections are recreated here rather than at declaration so a repeated OnEnable does
        // not append to the previous run's data.
        Searchlist = new List<string>[1];
        SearchID = new List<string>();
        Searchlist[0] = new List<string>();


        ListListPhoto = new List<List<string>>();
        ListListVideo = new List<List<string>>();



        list = new List<string>[7];
        list[0] = new List<string>();
        list[1] = new List<string>();
        list[2] = new List<string>();
        list[3] = new List<string>();
        list[4] = new List<string>();
        list[5] = new List<string>();
        list[6] = new List<string>();

        DictMonth = new Dictionary<int, string>()
        {
            {
                1, "Января"
            },
                {
                2, "Февраля"
            },
                {
                3, "Марта"
            },
                {
                4, "Апреля"
            },
                {
                5, "Мая"
            },
                {
                6, "Июня"
            },
                {
                7, "Июля"
            },
                {
                8, "Августа"
            },
                {
                9, "Сентября"
            },
                {
                10, "Октября"
            },
                {
                11, "Ноября"
            },
                {
                12, "Декабря"
            }
        };
        DictDW = new Dictionary<string, string>()
                   {
            {
                "Monday", "Понедельник"
            },
                {
                "Tuesday", "Вторник"
            },
                {
                "Wednesday", "Среда"
            },
                {
                "Thursday", "Четверг"
            },
                {
                "Friday", "Пятница"
            },
                {
                "Saturday", "Суббота"
            },
                {
                "Sunday", "Воскресенье"
            }
        };



        CustomCertificateHandler custom = new CustomCertificateHandler();
        using (UnityWebRequest www = UnityWebRequest.Post("https://api.concertapp.example:6565/Detyam", form))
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


                // JsonUtility cannot parse a top-level JSON array, so the reply is wrapped as the
                // infos field of a DataKid object.
                Data = JsonUtility.FromJson<DataKid>("{ \"infos\":" + www.downloadHandler.text + "}");


                
                Debug.Log(Data.infos.Length);
            }
        }
        // Any exception here, for example when Data is null because the first request failed, is
        // only logged; SearchID keeps what was collected and the second request still goes out.
        try
        {
            foreach (var info in Data.infos)
            {
                Searchlist[0].Add(info.introtext ?? "");
            }
            HtmlDocument doc = new HtmlDocument();
            // Only the first record's HTML is read for links.
            doc.LoadHtml(Searchlist[0][0]);
            foreach (var item in doc.DocumentNode.SelectNodes("//a"))
            {

                var mas = item.Attributes["href"].Value.Split('/');

                // Takes the fourth '/'-separated part of the href and cuts it at its first '-':
                // "/x/y/123-name" splits into "", "x", "y", "123-name" and yields "123". A part
                // without '-' makes Remove throw, which ends the loop through the catch.
                SearchID.Add(mas[3].Remove(mas[3].IndexOf('-'), mas[3].Length - mas[3].IndexOf('-')));
            }
        }
        catch (Exception ex)
        { Debug.Log(ex.ToString()); }

        Debug.Log(ChangeListToArray(SearchID));


        WWWForm form2 = new WWWForm();
        // The IDs travel as one string such as "12, 15, 20", built by ChangeListToArray.
        form2.AddField("info", ChangeListToArray(SearchID));


        CustomCertificateHandler custom2 = new CustomCertificateHandler();
        using (UnityWebRequest www = UnityWebRequest.Post("https://api.concertapp.example:6565/DetyamInfo", form2))
        {
            www.certificateHandler = custom2;
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                // Setting Data to null makes the loop below throw, so the catch shows
                // concerteNotFoundPanel.
                Data = null;
            }
            else
            {

                Debug.Log("Form upload complete!");
                Debug.Log(www.downloadHandler.text);


                Data = JsonUtility.FromJson<DataKid>("{ \"infos\":" + www.downloadHandler.text + "}");

            }
        }
        // Each concert is saved under KidsKey as six '@'-separated fields followed by "@#"; null
        // fields concatenate as empty text.
        string LoadedKids = "";
        try
        {
            foreach (var info in Data.infos)
            {
                list[0].Add(info.icon ?? "");
                list[1].Add(info.location ?? "");
                list[2].Add(info.name ?? "");
                list[3].Add(info.start1 ?? "");
                list[4].Add(info.description ?? "");
                list[5].Add(info.id ?? "");
                LoadedKids += info.icon + "@" + info.location + "@" + info.name + "@" + info.start1 + "@" + info.description + "@" + info.id + "@#";
            }
            PlayerPrefs.SetString(KidsKey, LoadedKids);
            for (int i = 0; i<list[3].Count; i++)
            {
                Debug.Log(list[3][i]);
            }
            // The name column sets the row count; with zero rows the not-found panel is shown, and
            // OnReceivedModels repeats that check.
            modelsCount = list[2].Count;
            if (modelsCount == 0)
            {

                concerteNotFoundPanel.SetActive(true);
            }

            // DsTeg marks where the short description starts (just after it) and searchTeg where
            // it ends (the next div with a class attribute).
            string DsTeg = ">&nbsp;</div>";
            string searchTeg = "<div class=";





            //отпарсил с помощью RegEx 1) фотографии из концерта
            foreach (string desc in list[4])
            {
                // This pass reads the raw HTML in list[4]; it must run before the cleanup loop
                // below, which strips the img, iframe and div tags these regexes and cuts rely on.
                List<string> ListPhoto = new List<string>();

                // Each match runs lazily from "src=" to the first jpg, jpeg or png; Remove(0, 5)
                // drops "src=" and the character after it, normally the opening quote.
                foreach (var item in Regex.Matches(desc, "src=(.+?jpg)|src=(.+?jpeg)|src=(.+?png)"))
                {
                    string s = "";
                    s = item.ToString().Remove(0, 5);
                    // A leading '/' is removed so OpenConcertePage can append a site-relative path
                    // to the site root.
                    if (s.IndexOf("/") == 0)
                    {
                        s = s.Remove(0, 1);
                    }
                    ListPhoto.Add(s);

                }
                ListListPhoto.Add(ListPhoto);

                //отпарсил с помощью RegEx 2) видосики из концерта

                List<string> ListVideo = new List<string>();
                // \S+ is greedy, so a match runs to the next whitespace and usually includes the
                // closing quote; the first five and the last character are trimmed off, leaving
                // the URL.
                foreach (var item in Regex.Matches(desc, "src=\\S+youtube\\S+|src=\\S+vimeo\\S+|src=\\S+rutube\\S+"))
                {
                    string s = "";
                    s = item.ToString().Remove(0, 5);
                    s = s.Remove(s.Length - 1, 1);
                    ListVideo.Add(s);

                }
                ListListVideo.Add(ListVideo);


                //Парсинг описания
                string text = "";
                int num = desc.IndexOf(DsTeg);
                // If DsTeg is absent num is -1 and nothing is cut, so the text starts at the
                // beginning of the description.
                text = desc.Remove(0, num == -1 ? 0 : num + DsTeg.Length).Trim();
                int num2 = text.IndexOf(searchTeg);
                if (num2 != -1)
                {
                    // Everything from the first "<div class=" onward is dropped.
                    text = text.Remove(num2, text.Length - num2).Trim();
                }
                text = Regex.Replace(text, @"<br />", " ").Trim();
                // Only the listed tags are stripped; the result becomes list[6], the short text
                // shown on a row.
                text = Regex.Replace(text, "<a[^>]+>|</a>|<p>|</p>|<br>|</br>|<u>|</u>|<mark>|</mark>|<nobr>|</nobr>|<iframe[^>]+>|</iframe>|<img[^>]+>|</img>", string.Empty).Trim();
                list[6].Add(text);




            }

            //Парсинг описания
            string nbsp = "&nbsp;";
            // Cleans each full description in place for the detail window: tags including div are
            // removed, runs of three or more whitespace characters become a blank line, and
            // markers like "[name id=5]" are removed.
            for (int i = 0; i < list[4].Count; i++)
            {
                list[4][i] = Regex.Replace(list[4][i], @"<br />", " ").Trim();
                list[4][i] = Regex.Replace(list[4][i], "<a[^>]+>|</a>|<p>|</p>|<br>|</br>|<u>|</u>|<mark>|</mark>|<nobr>|</nobr>|<div[^>]+>|</div>|<img[^>]+>|</img>|<iframe[^>]+>|</iframe>", string.Empty).Trim();
                list[4][i] = Regex.Replace(list[4][i], @"\s{3,}", "\n\n");
                list[4][i] = Regex.Replace(list[4][i], @"\[\w+\sid\=\d+\]", string.Empty);


                // Removes every "&nbsp;" one occurrence at a time until none is left.
                while ((list[4][i].IndexOf(nbsp) != -1))
                {

                    int num = list[4][i].IndexOf(nbsp);
                    list[4][i] = list[4][i].Remove(num, nbsp.Length);

                }

            }


            // Called only after all columns are filled, because GetItems reads every column by
            // index.
            UpdateItems();
        }
        catch (Exception ex)
        { Debug.Log(ex.ToString()); concerteNotFoundPanel.SetActive(true); }

    }
    
    
    // Update is called once per frame
    void Update()
    {
        // Escape, which Unity also raises for the Android back button, returns to scene index 1.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(1);
        }
        
    }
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
    /// Joins the IDs with ", " and no trailing separator: ["12", "15"] gives "12, 15", an empty
    /// list gives "".
    /// </summary>
    string ChangeListToArray(List<string> searchID)
    {
        string str = "";
        for (int i = 0; i < searchID.Count; i++)
        {
            if (i != searchID.Count - 1)
            {
                str += searchID[i] + ", ";
            }
            else
            {
                str += searchID[i];
            }
        }
        return str;
    }
    /// <summary>
    /// An unparsable ID leaves locationID at 0; only IDs 3 and 6 have names, any other ID yields
    /// "".
    /// </summary>
    public string DecriptLocation(string stlocationID)
    {
        int.TryParse(stlocationID, out int locationID);
        string location = ""; 
        switch (locationID)
        {
            case 3:
                location = "Зал органной и камерной музыки «Родина»";
                break;
            case 6:
                location = "Концертный зал им. С. С. Прокофьева";
                break;

        }
        
        return location;
    }
    /// <summary>
    /// Downloads a texture into the image without resizing it; on failure the error is logged and
    /// the image is left as it was.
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
        }
        request.Dispose();
    }
    /// <summary>
    /// After SetNativeSize the picture's height-to-width ratio scales MainWidth: an 800 by 600
    /// picture gives ratio 0.75 and preferredHeight 754.5. The image needs a LayoutElement for this
    /// to apply.
    /// </summary>
    IEnumerator DescImg(string MediaUrl, RawImage image)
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

            float width = image.rectTransform.rect.width;
            float ratio = image.rectTransform.rect.height / width;
            

            image.rectTransform.GetComponent<LayoutElement>().preferredHeight = MainWidth * ratio;
        }
        request.Dispose();
    }

    /// <summary>
    /// Width, in layout units, that every description photo's height is scaled to in DescImg.
    /// </summary>
    float MainWidth = 1006;
    /// <summary>
    /// Parses "dd-MM-yyyy HH:mm:ss"; a start on day 5 of month 3 that falls on a Tuesday reads "05
    /// Марта (Вторник)", a newline, "Начало в " and the current culture's short time. A failed
    /// parse leaves DateTime.MinValue, shown as "01 Января (Понедельник)".
    /// </summary>
    public string ConvertDateShow(string stDate)
    {
        DateTime.TryParseExact(stDate, "dd-MM-yyyy HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out DateTime convertDate);
        int day = convertDate.Day;
        string sDay = convertDate.Day.ToString();
        if (day < 10) sDay = "0" + day.ToString();
        string str = sDay + " " + DictMonth[convertDate.Month] + " (" + DictDW[convertDate.DayOfWeek.ToString()] + ")" + "\n" + "Начало в " + convertDate.ToShortTimeString();
        Debug.Log(str);

        return str;
    }
    /// <summary>
    /// Same format as ConvertDateShow; a failed parse returns DateTime.MinValue.
    /// </summary>
    public DateTime ConverteDate(string stDate)
    {
        DateTime.TryParseExact(stDate, "dd-MM-yyyy HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out DateTime convertDate);
        
        return convertDate;
    }

    


    /// <summary>
    /// Models are built a frame later in GetItems, then OnReceivedModels replaces the rows.
    /// </summary>
    public void UpdateItems()
    {
        StartCoroutine(GetItems(modelsCount, (TestItemModel[] results) => OnReceivedModels(results)));
    }

    /// <summary>
    /// Clears the old rows, adds one per model and shows the not-found panel only when no model
    /// arrived.
    /// </summary>
    void OnReceivedModels(TestItemModel[] models)
    {
        int i = 0;
        foreach (Transform child in content)
        {
            Destroy(child.gameObject);
        }
        foreach (TestItemModel model in models)
        {
            GameObject viewGameObject = Instantiate(prefab.gameObject);
            viewGameObject.transform.SetParent(content, false);
            InitializeItemView(viewGameObject, model);
            i++;
        }
        if (i==0)
        {
            IsFoundConcerte = true;
            concerteNotFoundPanel.SetActive(IsFoundConcerte);
            
        }
        else
            concerteNotFoundPanel.SetActive(false);

    }
    /// <summary>
    /// The wish list is one comma-separated PlayerPrefs string under "IDS" holding entries like
    /// "4:Detyam". If this concert's entry already exists the method returns; otherwise it appends
    /// the entry with a trailing comma, saves, and schedules a reminder, so a reminder is scheduled
    /// only on a new add.
    /// </summary>
    void AddWishList(int Number, string NameConcert, string DateConcert)
    {
        Debug.Log(DateConcert);
        Debug.Log(NameConcert);

        string str = PlayerPrefs.GetString("IDS");
        Debug.Log(str);
        List<string> WishList = str.Split(',').ToList();
        for (int i = 0; i < WishList.Count; i++)
        {
            
            if (WishList[i].Contains(":"))
            {
                Debug.Log(WishList[i]);
                for (int j = 0; j < WishList.Count; j++)
                {
                    if (WishList[i].Contains(":"))
                    {

                        if (WishList[i] == Number + ":" + KidsKey)
                        {

                            Debug.Log("уже такой есть" + WishList[i]);
                            return;
                        }
                    }
                }
            }
        }

        str += Number + ":" + KidsKey + ",";
        
        Debug.Log("сохранили");
        PlayerPrefs.SetString("IDS", str);
        PlayerPrefs.Save();
        SendingNotificationsPush(NameConcert, DateConcert);
    }
    /// <summary>
    /// Registers the channel SendingNotificationsPush posts to; it is called before each send so
    /// the channel exists.
    /// </summary>
    void CreateChannel()
    {
        var c = new AndroidNotificationChannel()
        {

            Id = "channel_id",
            Name = "Default Channel",
            Importance = Importance.High,
            Description = "Generic notifications",
        };
        AndroidNotificationCenter.RegisterNotificationChannel(c);
    }
    /// <summary>
    /// Schedules a reminder about 72 hours before the start and only when the start is at least 72
    /// hours away. For a start 100.5 hours ahead, (int)100.5 is 100, minus 72 gives 28, so the
    /// notification fires in 28 hours.
    /// </summary>
    void SendingNotificationsPush(string NameConcert, string DateConcert)
    {
        string strDateT = ConvertDateShow(DateConcert);
        var ConcDate = ConverteDate(DateConcert);
        var NowDate = System.DateTime.Now;
        var deltaTime = ConcDate - NowDate;

        
        CreateChannel();
        if (deltaTime.TotalHours >= 72)
        {
            int time = (int)deltaTime.TotalHours - 72;
            var notification = new AndroidNotification();
            notification.Style = NotificationStyle.BigTextStyle;
            notification.Title = "Просили напомнить";
            notification.Text = strDateT + " состоится концерт " + NameConcert;
            notification.SmallIcon = "small1";
            notification.LargeIcon = "big1";
            notification.FireTime = System.DateTime.Now.AddHours(time);

            AndroidNotificationCenter.SendNotification(notification, "channel_id");
        }
    }

    /// <summary>
    /// Each listener captures its own model; the wish button passes the raw list[3] string because
    /// SendingNotificationsPush parses that exact format again.
    /// </summary>
    private void InitializeItemView(GameObject viewGameObject, TestItemModel model)
    {
        
        var view = new TestItemView(viewGameObject.transform);
        view.Artists.text = model.ConcerteShortDesc;
        view.Date.text = ConvertDateShow(model.ConcerteDate);

        view.Location.text = DecriptLocation(model.ConcerteLocation);
        view.ConcertName.text = model.ConcerteName;
        view.MainButton.onClick.AddListener(delegate
        {   
            var Date = ConverteDate(model.ConcerteDate);
            string day1 = Date.Day.ToString();
            if (Date.Day < 10)
                day1 = "0" + day1;
            // Builds the detail-window date without the time, which is passed separately.
            string Date1 = day1 + " " + DictMonth[Date.Month] + " (" + DictDW[Date.DayOfWeek.ToString()] + ")";

            
            OpenConcertePage(Date1, Date.ToShortTimeString(), view.Location.text, model.ImageURL, model.ConcerteName, model.ConcerteDescription, model.Number,model.id);

        });
        // Sets the static SampleWebView.Url to the event page built from the server id, then loads
        // scene 6.
        view.BuyTikket.onClick.AddListener(delegate { SampleWebView.Url = "https://concerthall.example/component/rseventspro/event/" + model.id + ".html";  SceneManager.LoadScene(6); });
        view.AddWishBtn.onClick.AddListener(delegate { AddWishList(model.Number, model.ConcerteName, list[3][model.Number]); });
    }

    /// <summary>
    /// Looks up named children of a row; a missing child makes Find return null and GetComponent
    /// throw.
    /// </summary>
    public class TestItemView
    {
        public Text Location, ConcertName, Artists, Date;
        public Button MainButton, BuyTikket, AddWishBtn;
        public TestItemView(Transform rootView)
        {
            Location = rootView.Find("PlaceText").GetComponent<Text>();
            ConcertName = rootView.Find("ConcertName").GetComponent<Text>();
            Artists = rootView.Find("Artists").GetComponent<Text>();
            Date = rootView.Find("Date").GetComponent<Text>();
            MainButton = rootView.Find("OpenConcerte").GetComponent<Button>();
            BuyTikket = rootView.Find("BuyTikket").GetComponent<Button>();
            AddWishBtn = rootView.Find("AddWishList").GetComponent<Button>();
        }
    }

    /// <summary>
    /// Number is the concert's position in the parallel lists; id is the server event id used in
    /// ticket URLs.
    /// </summary>
    public class TestItemModel
    {
        public string ConcerteName, ConcerteDate, ConcerteLocation, ConcerteDescription, ConcerteShortDesc, ImageURL;
        public int Number, id;
        
    }

    /// <summary>
    /// Fills the shared detail window for one concert, rebuilds its photo and video panels from the
    /// lists at index Number, then shows it.
    /// </summary>
    public void OpenConcertePage(string Date, string Time, string Location, string ImgURL, string ConcName, string description, int Number, int id)
    {
        StartCoroutine(Icon(ImgURL, cpImage));

        cpTime.text = Time;
        cpDate.text = Date;
        cpDescription.text = description;
        cpLocation.text = Location;
        cpName.text = ConcName;
        // The window's buttons are reused for every concert; without removing old listeners each
        // click would also act on every concert opened before.
        cpBuyTikket.onClick.RemoveAllListeners();
        btn.onClick.RemoveAllListeners();
        cpBuyTikket.onClick.AddListener(delegate { SampleWebView.Url = "https://concerthall.example/component/rseventspro/event/" + id + ".html"; SceneManager.LoadScene(6); });
        btn.onClick.AddListener(delegate { AddWishList(Number, ConcName, list[3][Number]); });



        // Clears the previous concert's media before adding this one's.
        foreach (Transform child in PhotoPanel)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in VideoPanel)
        {
            Destroy(child.gameObject);
        }
        if (ListListPhoto[Number].Count != 0)
        {
            for (int i = 0; i < ListListPhoto[Number].Count; i++)
            {
                var PhotoView = Instantiate(ImgPrefab.gameObject);

                PhotoView.transform.SetParent(PhotoPanel, false);
                // Paths containing "https" are used as they are; others are treated as relative to
                // the site root.
                if (ListListPhoto[Number][i].IndexOf("https") != -1)
                {
                    StartCoroutine(DescImg(ListListPhoto[Number][i], PhotoView.GetComponent<RawImage>()));

                }
                else
                {
                    StartCoroutine(DescImg("https://concerthall.example/" + ListListPhoto[Number][i], PhotoView.GetComponent<RawImage>()));

                }

            }

        }
        if (ListListVideo[Number].Count != 0)
        {
            for (int i = 0; i < ListListVideo[Number].Count; i++)
            {
                var VideoView = Instantiate(VideoPrefab.gameObject);
                VideoView.transform.SetParent(VideoPanel, false);

                // A for-loop variable is shared by all iterations in C#, so the copy gives each
                // button its own index; with i every button would read the final value, which is
                // out of range.
                int tempi = i;
                VideoView.GetComponent<Button>().onClick.AddListener(delegate { SampleWebView.Url = ListListVideo[Number][tempi]; SceneManager.LoadScene(6); });

            }
        }
        ConcerteWindow.SetActive(true);


    }






    /// <summary>
    /// Waits one frame, then builds count models from the parallel columns. int.Parse requires
    /// every id to be an integer; an empty or non-numeric id throws and the callback is never
    /// reached.
    /// </summary>
    IEnumerator GetItems(int count, System.Action<TestItemModel[]> callback)
    {
        yield return null;

        TestItemModel[] results = new TestItemModel[count];

        for (int i = 0; i < count; i++)
        {

            results[i] = new TestItemModel();
            results[i].ConcerteName = list[2][i];
            results[i].ConcerteDate = list[3][i];
            results[i].ConcerteLocation = list[1][i];
            // The icon column holds only a file name, so the events image folder is prefixed.
            results[i].ImageURL = "https://concerthall.example/components/com_rseventspro/assets/images/events/" + list[0][i];
            results[i].ConcerteShortDesc = list[6][i];
            results[i].ConcerteDescription = list[4][i];
            results[i].Number = i;
            results[i].id = int.Parse(list[5][i]);
        }

        callback(results);
    }
}
