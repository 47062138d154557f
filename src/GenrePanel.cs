/*
 * Loads the concerts of one genre from a web service and shows them as a scrollable list of cards,
 * with a detail window, a wish list and reminder notifications. Genre sets the heading and starts
 * Upload, which posts the genre id, gathers the returned ide values, posts them back as one
 * comma-separated string for full records, and splits those records into the parallel columns of
 * list plus per-concert photo and video URL lists. UpdateItems then builds one TestItemModel per
 * index and OnReceivedModels instantiates a card for each. A model's Number is its position in
 * list, ListListPhoto and ListListVideo, so all of these must stay aligned. OnEnable creates every
 * container and dictionary, so it has to run before Genre; Upload only appends to them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Unity.Notifications.Android;
using System.Linq;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;
using Assets.Scripts;

public class GenrePanel : MonoBehaviour
{

    MySqlConnection connection = null;
    MySqlConnection connection1 = null;

    private String server;
    private String database;
    private String uid;
    private String password;
    private string url;

    public RectTransform prefab;
    private int modelsCount;
    public RectTransform content;
    /// <summary>
    /// One inner list per concert, in the same order as the columns of list, holding image paths
    /// taken from that concert's description HTML.
    /// </summary>
    List<List<string>> ListListPhoto;
    List<List<string>> ListListVideo;
    public GameObject ConcertsPanel;
    public RectTransform contentWish;
    public RawImage ImgPrefab;
    public RectTransform PhotoPanel;
    public Button VideoPrefab;
    public RectTransform VideoPanel;
    public Text HeadGenreText;
    /// <summary>
    /// Seven parallel columns indexed by concert position: 0 icon file name, 1 location id, 2 name,
    /// 3 start as "dd-MM-yyyy HH:mm:ss", 4 description (cleaned after parsing), 5 event id, 6 short
    /// text cut from the description.
    /// </summary>
    private List<string>[] list;
    /// <summary>
    /// Single list holding the ide values returned by the first request; its count decides whether
    /// any concerts are built.
    /// </summary>
    private List<string>[] Searchlist;
    private List<string> SearchID;
    /// <summary>
    /// Accumulator for the string cached in PlayerPrefs; Upload empties it after saving so the next
    /// load starts from nothing.
    /// </summary>
    public string LoadedGenre { get; private set; }
    public Scrollbar mainScroll;
    public GameObject concerteNotFoundPanel;

    Dictionary<string, string> DictDW;
    Dictionary<int, string> DictMonth;
    Dictionary<int, string> DictGenre;
    DateGenre Data;
    DateGenre Data2;
    bool IsFoundConcerte = true;

    public GameObject ConcerteWindow;
    public RawImage cpImage;
    public Text cpDate;
    public Text cpTime;
    public Text cpName;
    public Text cpLocation;
    public Text cpDescription;
    public Button cpBuyTikket;
    public Button cpAddWishList;

    /// <summary>
    /// Genre currently shown; it becomes the second half of each wish list key "Number:GenreId".
    /// </summary>
    public int GenreIds;
    private List<string> list2;
    private bool Isload;

    /// <summary>
    /// Layout width the description images are scaled to. DescImg keeps aspect ratio: an 800x400
    /// image gives ratio 0.5, so preferredHeight is 1006 * 0.5 = 503.
    /// </summary>
    float MainWidth = 1006;

    #region
    bool IsFirst = true;
    /// <summary>
    /// An id with no entry in DictGenre throws KeyNotFoundException here, before the panel text is
    /// set or Upload starts.
    /// </summary>
    public void Genre(int GenreId)
    {
        ConcertsPanel.SetActive(true);
        GenreIds = GenreId;
        HeadGenreText.text = DictGenre[GenreId];
        StartCoroutine(Upload(GenreId));
    }

    /// <summary>
    /// Runs each time the panel is enabled and replaces every container with a fresh one, which is
    /// what clears concerts left over from an earlier genre.
    /// </summary>
    private void OnEnable()
    {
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
            { 1, "Января"},
            { 2, "Февраля"},
            { 3, "Марта"},
            { 4, "Апреля"},
            { 5, "Мая"},
            { 6, "Июня"},
            { 7, "Июля"},
            { 8, "Августа"},
            { 9, "Сентября"},
            { 10, "Октября"},
            { 11, "Ноября"},
            { 12, "Декабря"}
        };

        DictDW = new Dictionary<string, string>()
        {
            {"Monday","Понедельник"},
            { "Tuesday", "Вторник"},
            { "Wednesday", "Среда"},
            {"Thursday","Четверг"},
            {"Friday","Пятница"},
            {"Saturday","Суббота"},
            {"Sunday", "Воскресенье" }
        };


        // Maps the numeric genre ids sent to the server to the heading shown in HeadGenreText.
        DictGenre = new Dictionary<int, string>() {
            {118, "СИМФОНИЧЕСКАЯ МУЗЫКА"},
            {119, "КАМЕРНАЯ МУЗЫКА"},
            {124, "ДЖАЗ"},
            {125, "ОРГАН"},
            {123, "ХОРОВАЯ МУЗЫКА"},
            {127, "ХОРЕОГРАФИЯ"},
            {130, "НАРОДНАЯ МУЗЫКА"},
            {126, "ХУДОЖЕСТВЕННОЕ СЛОВО"},
            {122, "ВОКАЛЬНАЯ МУЗЫКА"},
            {121, "ИНСТРУМЕНТАЛЬНАЯ МУЗЫКА"},
            {128, "МУЗЫКА ТЕАТРА И КИНО"},
            {120, "ФОРТЕПИАННАЯ МУЗЫКА"},
            {129, "ЭСТРАДА"},
            {131, "СОВРЕМЕННАЯ МУЗЫКА"},
            {132, "СТАРИННАЯ МУЗЫКА"},
            {133, "МОЛОДЁЖНЫЕ ПРОЕКТЫ"},
            {134, "СПЕКТАКЛЬ"},
            {135, "ДУХОВНАЯ МУЗЫКА"},
        };
    }

    /// <summary>
    /// Two requests in sequence: the first turns a genre id into a set of ide values, the second
    /// turns those values into full concert records in Data2. Every failure, from either request or
    /// the parsing, ends with concerteNotFoundPanel shown or an empty list.
    /// </summary>
    IEnumerator Upload(int GenreId)
    {
        WWWForm form = new WWWForm();
        form.AddField("GenreId", GenreId);
        CustomCertificateHandler certHandler = new CustomCertificateHandler();
        using (UnityWebRequest www = UnityWebRequest.Post("https://api.example:6565/Genre", form))
        {
            www.certificateHandler = certHandler;
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                // An empty array on failure lets the loop below run zero times instead of failing
                // on a null Data.
                Data = new DateGenre { infos = new InfoGenre[0] };
            }
            else
            {
                Debug.Log("Form upload complete!");
                Debug.Log(www.downloadHandler.text);
                // The server answers with a bare JSON array, and JsonUtility cannot read a
                // top-level array, so it is wrapped as an object with an infos field matching
                // DateGenre.
                Data = JsonUtility.FromJson<DateGenre>("{ \"infos\":" + www.downloadHandler.text + "}");
                Debug.Log(Data.infos.Length);


            }
        }

        foreach (InfoGenre inf in Data.infos)
        {
            Searchlist[0].Add(inf.ide);
        }


        WWWForm form2 = new WWWForm();
        CustomCertificateHandler certHandler2 = new CustomCertificateHandler();
        // ChangeListToArray joins the ids with ", ", so ["5","9"] is sent as "5, 9".
        form2.AddField("info", ChangeListToArray(Searchlist[0]));
        using (UnityWebRequest www = UnityWebRequest.Post("https://api.example:6565/Genre1", form2))
        {
            www.certificateHandler = certHandler2;
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                Data2 = new DateGenre { infos = new InfoGenre[0] };
            }
            else
            {
                Debug.Log("Form upload complete!");
                Debug.Log(www.downloadHandler.text);
                string jsonString = "{ \"infos\":" + www.downloadHandler.text + "}";
                Debug.Log(jsonString);
                Data2 = JsonUtility.FromJson<DateGenre>(jsonString);
                Debug.Log(Data2.infos.Length);


            }
        }

        


        try {
            // With no ids from the first request nothing is parsed and modelsCount is 0, so the
            // list is built empty.
            if (Searchlist[0].Count != 0)
            {
                foreach (InfoGenre inf in Data2.infos)
                {
                    // Null fields become "" so all six columns grow together and the string
                    // operations below never see null.
                    list[0].Add(inf.icon ?? "");
                    list[1].Add(inf.location ?? "");
                    list[2].Add(inf.name ?? "");
                    list[3].Add(inf.start1 ?? "");
                    list[4].Add(inf.description ?? "");
                    list[5].Add(inf.id ?? "");

                }
                modelsCount = list[2].Count;
                if (modelsCount == 0)
                {
                    concerteNotFoundPanel.SetActive(true);
                }
                // The short text (list[6]) is the description after the first ">&nbsp;</div>" and
                // before the next "<div class=".
                string headstring = ">&nbsp;</div>";
                string spstring = "<div class=";
                foreach (string desc in list[4])
                {
                    List<string> store = new List<string>();
                    // Each match runs from src= to the first jpg, jpeg or png. Remove(0, 5) drops
                    // src= and the opening quote, and a leading slash is dropped so the path can
                    // later be appended to the site root: a match src="/images/a.jpg becomes
                    // images/a.jpg.
                    foreach (System.Text.RegularExpressions.Match item in System.Text.RegularExpressions.Regex.Matches(desc, @"src=(.+?jpg)|src=(.+?jpeg)|src=(.+?png)"))
                    {
                        string d = "";
                        d = item.ToString().Remove(0, 5);
                        if (d.IndexOf("/") == 0)
                        {
                            d = d.Remove(0, 1);
                        }
                        store.Add(d);
                    }
                    ListListPhoto.Add(store);



                    List<string> storeVideo = new List<string>();
                    // \S+ runs to the next whitespace and so takes the closing quote too;
                    // Remove(0, 5) drops src= with the opening quote and the next line drops the
                    // trailing quote, leaving just the embed URL.
                    foreach (System.Text.RegularExpressions.Match item in System.Text.RegularExpressions.Regex.Matches(desc, @"src=\S+youtube\S+|src=\S+vimeo\S+|src=\S+rutube\S+"))
                    {
                        string d2 = "";
                        d2 = item.ToString().Remove(0, 5);
                        d2 = d2.Remove(d2.Length - 1, 1);
                        storeVideo.Add(d2);
                    }
                    ListListVideo.Add(storeVideo);





                    string str = "";
                    int temp = desc.IndexOf(headstring);
                    // When the marker is absent IndexOf gives -1 and nothing is removed, so the
                    // whole description is kept.
                    str = desc.Remove(0, temp == -1 ? 0 : temp + headstring.Length).Trim();
                    int temp1 = str.IndexOf(spstring);
                    if (temp1 != -1)
                    {
                        str = str.Remove(temp1, str.Length - temp1).Trim();
                    }
                    str = System.Text.RegularExpressions.Regex.Replace(str, "<br /\\>", " ").Trim();
                    // Removes the listed tags but keeps their inner text; div tags survive here,
                    // unlike in the full description below.
                    str = System.Text.RegularExpressions.Regex.Replace(str, @"<a[^>]+>|</a>|<p>|</p>|<br>|</br>|<u>|</u>|<mark>|</mark>|<nobr>|</nobr>|<iframe[^>]+>|</iframe>|<img[^>]+>|</img>", string.Empty).Trim();


                    list[6].Add(str);

                }
                string sp = "&nbsp;";


                // Cleans the full descriptions in place for the detail window. This runs after the
                // image and video scans because those need the original src attributes.
                for (int i = 0; i < list[4].Count; i++)
                {
                    list[4][i] = System.Text.RegularExpressions.Regex.Replace(list[4][i], "<br /\\>", " ").Trim();
                    list[4][i] = System.Text.RegularExpressions.Regex.Replace(list[4][i], @"<a[^>]+>|</a>|<p>|</p>|<br>|</br>|<u>|</u>|<mark>|</mark>|<nobr>|</nobr>|<div[^>]+>|</div>|<img[^>]+>|</img>|<iframe[^>]+>|</iframe>", string.Empty).Trim();
                    // Any run of three or more whitespace characters becomes one blank line,
                    // keeping paragraph breaks the tag removal leaves behind.
                    list[4][i] = System.Text.RegularExpressions.Regex.Replace(list[4][i], "\\s{3,}", "\n\n");
                    // Removes bracketed tokens of the form [word id=12] from the text.
                    list[4][i] = System.Text.RegularExpressions.Regex.Replace(list[4][i], @"\[\w+\sid\=\d+\]", string.Empty);
                    // Deletes every "&nbsp;" occurrence, one at a time, until none remain.
                    while (list[4][i].IndexOf(sp) != -1)
                    {
                        int tempsp2 = list[4][i].IndexOf(sp);
                        list[4][i] = list[4][i].Remove(tempsp2, sp.Length);
                    }
                }
            }
            else {
                modelsCount = 0;
            }
            try
            {
                foreach (InfoGenre inf in Data2.infos)
                {
                    // Each concert becomes six fields joined with "@" and closed by "@#"; the
                    // growing string is written under the genre id key, so the last write holds
                    // every concert of the genre.
                    LoadedGenre += inf.icon + "@" + inf.location + "@" + inf.name + "@" + inf.start1 + "@" + inf.description + "@" + inf.id + "@#";
                    PlayerPrefs.SetString(GenreId.ToString(), LoadedGenre);
                    PlayerPrefs.Save();
                }
            }
            catch (Exception ee)
            {
                Debug.Log(ee.ToString() + "плеер префаб");
            }
            // Cleared so a later Upload does not append to this genre's cached string.
            LoadedGenre = "";

            UpdateItems();
        }
        catch (Exception es)
        {
            Debug.Log(es.ToString());
            // Any exception while parsing or building shows the not-found panel instead of a
            // partial list.
            concerteNotFoundPanel.SetActive(true);

        }
    }



    /// <summary>
    /// Joins with ", " and adds no separator after the last item; an empty list gives "".
    /// </summary>
    private string ChangeListToArray(List<string> searchID)
    {
        string acc = "";
        for (int i = 0; i < searchID.Count; i++)
        {
            if (i != searchID.Count - 1)
            {
                acc += searchID[i] + ", ";

            }
            else
            {
                acc += searchID[i];
            }
        }
        return acc;
    }

    /// <summary>
    /// A value that is not a number parses to 0, and any id other than 3, 6 or 7 returns "".
    /// </summary>
    public string DecriptLocation(string stlocationID)
    {
        int.TryParse(stlocationID, out int locationID);
        string locationText = "";
        switch (locationID)
        {
            case 3:
                locationText = "Зал органной и камерной музыки «Родина»";
                break;
            case 6:
                locationText = "Концертный зал им. С. С. Прокофьева";
                break;
            case 7:
                locationText = "Репетиционный класс ансамбля танца «Урал»";
                break;
        }
        return locationText;
    }


    /// <summary>
    /// On failure the image keeps its previous texture; the request is disposed on both paths.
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
            image.texture = ((DownloadHandlerTexture)request.downloadHandler).texture;

        }
        request.Dispose();
    }

    /// <summary>
    /// SetNativeSize sizes the rect to the texture, so width and height below are the image's own
    /// pixel size, used only for its ratio.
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
            image.texture = ((DownloadHandlerTexture)request.downloadHandler).texture;
            image.SetNativeSize();
            float width = image.rectTransform.rect.width;
            float height = image.rectTransform.rect.height;
            float otn = height / width;
            image.rectTransform.GetComponent<LayoutElement>().preferredHeight = MainWidth * otn;
        }
        request.Dispose();
    }

    /// <summary>
    /// Builds the card text: day padded to two digits, month name in genitive, weekday in
    /// parentheses, a line break, then "Начало в" and the short time. If parsing fails, date stays
    /// DateTime.MinValue and that value is formatted.
    /// </summary>
    public string ConvertDateShow(string stDate)
    {
        DateTime date;
        // Weekday names are looked up by DayOfWeek.ToString(), which gives the English names used
        // as keys in DictDW.
        DateTime.TryParseExact(stDate, "dd-MM-yyyy HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out date);
        int day = date.Day;
        string day1 = date.Day.ToString();
        if (day < 10)
        {
            day1 = "0" + day.ToString();
        }
        // ToShortTimeString follows the device's current culture, so the time's look varies by
        // phone settings.
        string date1 = (day1 + " " + DictMonth[date.Month] + " (" + DictDW[date.DayOfWeek.ToString()] + ")\nНачало в " + date.ToShortTimeString());
        return date1;
    }

    /// <summary>
    /// Gives DateTime.MinValue when the string does not match "dd-MM-yyyy HH:mm:ss".
    /// </summary>
    public DateTime ConverteDate(string stDate)
    {
        DateTime date;
        DateTime.TryParseExact(stDate, "dd-MM-yyyy HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out date);
        return date;
    }
    public void UpdateItems()
    {
        // GetItems waits one frame before building models, then passes them to OnReceivedModels.
        StartCoroutine(GetItems(modelsCount, (results) => { OnReceivedModels(results); }));

    }

    private void CreateConcertWish(TestItemModel model)
    {
        var go = Instantiate(prefab.gameObject);
        go.transform.SetParent(contentWish.transform, false);
        go.name = "WishContent";
        InitializeItemView(go, model);
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so removing old cards while iterating content
    /// does not disturb the loop.
    /// </summary>
    private void OnReceivedModels(TestItemModel[] models)
    {
        int temp = 0;
        foreach (Transform item in content)
        {
            Destroy(item.gameObject);
        }


        foreach (var model in models)
        {
            var go = Instantiate(prefab.gameObject);
            go.transform.SetParent(content, false);
            InitializeItemView(go, model);
            temp += 1;
        }

        // A count of zero shows the not-found panel; any card hides it.
        if (temp == 0) {
            IsFoundConcerte = true;
            concerteNotFoundPanel.SetActive(IsFoundConcerte);
        }
        else {
            concerteNotFoundPanel.SetActive(false);
        }
        // Resets the scrollbar to value 1 after each rebuild.
        mainScroll.value = 1;

    }

    /// <summary>
    /// Each listener captures its own model, so a card keeps pointing at its concert by Number and
    /// id. The detail window receives date and time separately, unlike the combined card text.
    /// </summary>
    private void InitializeItemView(GameObject viewGameObject, TestItemModel model)
    {
        var view = new TestItemView(viewGameObject.transform);
        view.Artists.text = model.ConcerteShortDesc;
        view.Date.text = ConvertDateShow(model.ConcerteDate);
        view.Location.text = DecriptLocation(model.ConcerteLocation);
        view.ConcertName.text = model.ConcerteName;
        view.MainButton.onClick.AddListener(() => {
            DateTime date = ConverteDate(model.ConcerteDate);
            string day1 = date.Day.ToString();
            if (date.Day < 10)
            {
                day1 = "0" + day1;
            }
            string date1 = (day1 + " " + DictMonth[date.Month] + " (" + DictDW[date.DayOfWeek.ToString()] + ")");
            OpenConcertePage(date1, date.ToShortTimeString(), view.Location.text, model.ImageURL, model.ConcerteName, model.ConcerteDescription, model.Number, model.id);
        });
        view.BuyTikket.onClick.AddListener(() =>
        {
            // Hands the event page URL to SampleWebView through its static Url, then loads scene
            // index 6.
            SampleWebView.Url = "https://concerts.example/component/rseventspro/event/" + model.id + ".html";
            SceneManager.LoadScene(6);
        });
        view.AddWishList.onClick.AddListener(() =>
        {
            // list[3] holds the raw date string, which SendingNotificationsPush needs to parse;
            // the card's displayed text would not parse.
            AddWishList(model.Number, model.ConcerteName, list[3][model.Number], GenreIds);
        });



    }


    #endregion

    #region
    /// <summary>
    /// The detail window is one shared object, so every call clears old listeners, photos and video
    /// buttons before filling it for concert Number.
    /// </summary>
    public void OpenConcertePage(string Date, string Time, string Location, string ImgURL, string ConcName, string description, int Number, int id)
    {
        //картинка
        if (ImgURL == "https://concerts.example/components/com_rseventspro/assets/images/events/")
        {
            // GetItems prepends this base folder to the icon name, so an exact match means the
            // icon name was empty and there is nothing to load.
            cpImage.gameObject.SetActive(false);
        }
        else {
            cpImage.gameObject.SetActive(true);
            StartCoroutine(Icon(ImgURL, cpImage));
        }
        cpTime.text = Time;
        cpDate.text = Date;
        cpDescription.text = description;
        cpLocation.text = Location;
        cpName.text = ConcName;
        cpBuyTikket.onClick.RemoveAllListeners();
        cpBuyTikket.onClick.AddListener(() =>
        {
            SampleWebView.Url = "https://concerts.example/component/rseventspro/event/" + id + ".html";
            SceneManager.LoadScene(6);
        });
        cpAddWishList.onClick.RemoveAllListeners();
        cpAddWishList.onClick.AddListener(() =>
        {
            AddWishList(Number, ConcName, list[3][Number], GenreIds);
        });

        foreach (Transform item in PhotoPanel)
        {
            Destroy(item.gameObject);
        }

        foreach (Transform item1 in VideoPanel)
        {
            Destroy(item1.gameObject);
        }


        if (ListListPhoto[Number].Count != 0)
        {

            for (int i = 0; i < ListListPhoto[Number].Count; i++)
            {
                var go = Instantiate(ImgPrefab.gameObject);
                go.transform.SetParent(PhotoPanel, false);
                // Paths containing "https" are used as they are; others are relative paths
                // (leading slash removed in Upload) and get the site root prepended.
                if (ListListPhoto[Number][i].IndexOf("https") != -1)
                {
                    StartCoroutine(DescImg(ListListPhoto[Number][i], go.GetComponent<RawImage>()));

                }
                else
                {
                    StartCoroutine(DescImg("https://concerts.example/" + ListListPhoto[Number][i], go.GetComponent<RawImage>()));
                }
            }
        }

        if (ListListVideo[Number].Count != 0)
        {

            for (int i = 0; i < ListListVideo[Number].Count; i++)
            {
                var go = Instantiate(VideoPrefab.gameObject);
                go.transform.SetParent(VideoPanel, false);
                // A copy of i per pass, so each button's lambda keeps its own index; capturing i
                // itself would give every button the final value of i.
                int tempi = i;
                go.GetComponent<Button>().onClick.AddListener(() =>
                {
                    SampleWebView.Url = ListListVideo[Number][tempi];
                    SceneManager.LoadScene(6);
                });


            }
        }

        ConcerteWindow.SetActive(true);
    }
    #endregion



    /// <summary>
    /// "IDS" holds entries "Number:GenreId," with a trailing comma, e.g. "3:118,7:124,". Splitting
    /// yields an empty last item, which the ":" check skips. A pair already present returns early,
    /// so no second notification is scheduled. Number is the concert's position in the list, not
    /// its event id.
    /// </summary>
    private void AddWishList(int Number, string NameConcert, string DateConcert, int GenreId)
    {
        string strok = PlayerPrefs.GetString("IDS");
        Debug.Log(strok);
        List<string> idsList = strok.Split(',').ToList();
        char[] MyChar = { ':' };

        Debug.Log(Number.ToString());
        for (int i = 0; i < idsList.Count; i++)
        {
            Debug.Log(idsList[i]);
            if (idsList[i].Contains(":"))
            {
                Debug.Log(idsList[i]);
                List<string> list = new List<string>();
                list.AddRange(idsList[i].Split(MyChar));
                Debug.Log(list[0] + list[1]);
                if (list[0] == Number.ToString() && list[1] == GenreId.ToString())
                {
                    Debug.Log("такой уже есть");
                    return;
                }
            }
        }
        strok += Number.ToString() + ":" + GenreId + ",";
        Debug.Log("сохранили");
        PlayerPrefs.SetString("IDS", strok);
        PlayerPrefs.Save();
        Debug.Log(strok);


        SendingNotificationsPush(NameConcert, DateConcert);

    }



    private void CreateChannel()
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
    /// Schedules a reminder to fire 72 hours before the concert, and only when the concert is at
    /// least 72 hours away. For a concert 100.5 hours ahead, hours is 28 (truncated), so it fires
    /// 28 hours from now, about 72.5 hours before. An unparseable date yields MinValue, a negative
    /// offset, and no notification.
    /// </summary>
    private void SendingNotificationsPush(string NameConcert, string DateConcert)
    {
        string ConcertDate = ConvertDateShow(DateConcert);
        DateTime datenow = DateTime.Now;
        TimeSpan offset = ConverteDate(DateConcert) - datenow;
        // The channel is registered before sending because the notification below is sent to
        // "channel_id".
        CreateChannel();
        if (offset.TotalHours >= 72)
        {
            int hours = (int)offset.TotalHours - 72;
            AndroidNotification Noty = new AndroidNotification();
            Noty.Style = NotificationStyle.BigTextStyle;
            Noty.Title = "Просили напомнить";
            Noty.Text = ConcertDate + " состоится концерт " + NameConcert;
            Noty.SmallIcon = "small1";
            Noty.LargeIcon = "big1";
            Noty.FireTime = DateTime.Now.AddHours(hours);
            AndroidNotificationCenter.SendNotification(Noty, "channel_id");
        }
    }



    /// <summary>
    /// count is modelsCount, the length of list[2]; each model is read from the same index of every
    /// column. int.Parse throws on an empty or non-numeric id.
    /// </summary>
    private IEnumerator GetItems(int count, Action<TestItemModel[]> callback)
    {
        yield return null;

        var result = new TestItemModel[count];
        for (int i = 0; i < count; i++)
        {
            result[i] = new TestItemModel();
            result[i].ConcerteName = list[2][i];
            result[i].ConcerteDate = list[3][i];
            result[i].ConcerteLocation = list[1][i];
            // An empty icon name leaves just the base folder, which OpenConcertePage checks for.
            result[i].ImageURL = "https://concerts.example/components/com_rseventspro/assets/images/events/" + list[0][i];
            result[i].ConcerteShortDesc = list[6][i];
            result[i].ConcerteDescription = list[4][i];
            result[i].Number = i;
            result[i].id = int.Parse(list[5][i]);


        }
        callback(result);
    }

    /// <summary>
    /// Finds the card's parts by child name; a missing child makes Find return null and
    /// GetComponent throw.
    /// </summary>
    public class TestItemView
    {
        public Text Location;
        public Text ConcertName;
        public Text Artists;
        public Text Date;
        public Button MainButton;
        public Button BuyTikket;
        public Button AddWishList;
        public Button DeleteBtn;


        public TestItemView(Transform rootView)
        {
            Location = rootView.Find("PlaceText").GetComponent<Text>();
            ConcertName = rootView.Find("ConcertName").GetComponent<Text>();
            Artists = rootView.Find("Artists").GetComponent<Text>();
            Date = rootView.Find("Date").GetComponent<Text>();
            MainButton = rootView.Find("OpenConcerte").GetComponent<Button>();
            BuyTikket = rootView.Find("BuyTikket").GetComponent<Button>();
            AddWishList = rootView.Find("AddWishList").GetComponent<Button>();
            DeleteBtn = rootView.Find("DeleteWishList").GetComponent<Button>();
        }
    }

    /// <summary>
    /// Number is the concert's position in list and its media lists; id is the server event id used
    /// in the ticket page URL.
    /// </summary>
    public class TestItemModel
    {
        public string ConcerteName;
        public string ConcerteDate;
        public string ConcerteLocation;
        public string ConcerteDescription;
        public string ConcerteShortDesc;
        public string ImageURL;
        public int Number;
        public int id;
    }

}
