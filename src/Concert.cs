/*
 * Downloads a concert list, flattens each record into parallel string columns in list, and builds
 * from them scrollable items, a detail page and a wish list kept in PlayerPrefs. Upload parses the
 * JSON; GetData fills the columns, extracts photo and video links and plain text from each HTML
 * description, then draws the first month. OnReceivedModels rebuilds the items from the venue
 * dropdown, month buttons and search text. Anything reading list or the dictionaries needs Upload
 * finished first, so entry points start it while IsLoaded is false and set first, ID or firstwish
 * to tell GetData what to open next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts;
using Unity.Notifications.Android;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// All state lives in instance fields shared by coroutines and click handlers. The column lists are
/// indexed by a record's position in the download, and every model carries that position as Number,
/// so detail pages, photos, videos and wish entries all look records up by it.
/// </summary>
public class Concert : MonoBehaviour
{
    //не нашлось концерта и чтобы находить на следующих месяцах
    private List<String>[] list2;
    private int idConcert;
    /// <summary>
    /// Month offset that grows by one each time the opening view finds no concert. It is passed to
    /// MonthFilterChanged as a button index, so it must stay below the twelve entries in buttons.
    /// Nothing in this class resets it.
    /// </summary>
    private int countNotFoundMonth = 0;//не удалять
    /// <summary>
    /// False while a concert opened from the main page waits for the download, so GetData then
    /// calls FirstLoad(ID). FirstLoad sets it back to true, and FirstLoadWishList sets it to false.
    /// </summary>
    private bool first = true;
    /// <summary>
    /// True until the first rebuild. That rebuild shows only concerts in the month and year of
    /// monthFilter, ignores venue and search, and returns before the not-found handling.
    /// </summary>
    private bool firstLoad = true;
    /// <summary>
    /// Cleared at the start of every rebuild and set when nothing matched, then used to show the
    /// not-found panel.
    /// </summary>
    private bool IsFoundConcerte = true;
    /// <summary>
    /// Text matched case-insensitively as a substring of concert names. Empty text means no name
    /// filtering.
    /// </summary>
    private String searchFilter = "";
    /// <summary>
    /// Width in layout units that description photos are scaled to. DescImg multiplies it by each
    /// image's height-to-width ratio.
    /// </summary>
    private float MainWidth = 1006;


    //концерты
    private List<string>[] Searchlist1;
    /// <summary>
    /// When false, rebuilds ignore monthFilter, except for the very first rebuild, which always
    /// filters by month.
    /// </summary>
    private bool IsMonthSelect = false;

    public RectTransform prefab;
    public RectTransform prefabWish;
    /// <summary>
    /// Number of models GetItems builds from list. GetData sets it from the name column, and the
    /// genre Upload overwrites it with the count of list2.
    /// </summary>
    private int modelsCount;
    public RectTransform content;
    public RectTransform contentWish;

    //выбранный концерт
    public RawImage ImgPrefab;
    public RectTransform PhotoPanel;
    public RectTransform RectWishPanel;
    public GameObject WishPanel;
    public GameObject Panel1;
    public Button VideoPrefab;
    public RectTransform VideoPanel;

    public Dropdown SearchFilter;
    /// <summary>
    /// Dropdown index. 0 keeps every venue, 1 keeps only location id 6, and 2 keeps only location
    /// id 3.
    /// </summary>
    private int filter;

    /// <summary>
    /// Any date inside the selected month. Only its Month and Year are compared with concert dates.
    /// </summary>
    private DateTime monthFilter;
    /// <summary>
    /// Nine parallel columns with one entry per record: 0 icon file, 1 location id, 2 name, 3 start
    /// text, 4 cleaned description, 5 server id, 6 short text cut from the description, 7 idspb, 8
    /// season.
    /// </summary>
    private List<string>[] list;
    private List<string>[] list1;
    /// <summary>
    /// For each record, in the same order as list, the image paths found in its description.
    /// </summary>
    private List<List<string>> ListListPhoto;
    /// <summary>
    /// For each record, in the same order as list, the video addresses found in its description.
    /// </summary>
    private List<List<string>> ListListVideo;
    public Scrollbar mainScroll;
    public GameObject concerteNotFoundPanel;

    /// <summary>
    /// Maps DayOfWeek.ToString() values to the display names. Its keys are the invariant English
    /// names that DayOfWeek produces.
    /// </summary>
    private Dictionary<string, string> DictDW;
    /// <summary>
    /// Maps a month number from 1 to 12 to the name form shown after a day number.
    /// </summary>
    private Dictionary<int, string> DictMonth;

    //страница открывания концерта
    public GameObject Panel2;
    public GameObject ConcerteWindow;
    public RawImage cpImage;
    public Text cpDate;
    public Text cpTime;
    public Text cpName;
    public Text cpLocation;
    public Text cpDescription;
    public Button cpBuyTikket;
    public Button cpAddWishList;
    public Button cpAddWishListPref;
    public InputField SearchInput;
    /// <summary>
    /// Marks the download as done. It is set only when GetData opens a pending concert or wish
    /// list, or by FirstLoad and FirstLoadWishList. While it is false, entry points start Upload
    /// again.
    /// </summary>
    bool IsLoaded = false;
    /// <summary>
    /// The twelve month labels. Index n stands for today plus n months.
    /// </summary>
    List<Text> buttons;
    private Button[] mainBtns;

    public Text btnMonth2;
    public Text btnMonth3;
    public Text btnMonth4;
    public Text btnMonth5;
    public Text btnMonth6;
    public Text btnMonth7;
    public Text btnMonth8;
    public Text btnMonth9;
    public Text btnMonth10;
    public Text btnMonth11;
    public Text btnMonth12;
    public Text btnMonth13;

    //жанры
    private List<string>[] Searchlist;
    private List<string> SearchID;

    private DateTime today;

    /// <summary>
    /// JsonUtility cannot parse a bare top-level array, so responses are wrapped as {"infos":
    /// [...]} and read into this holder.
    /// </summary>
    [Serializable]
    private class DateGenre
    {
        public InfoGenre[] infos;

    }

    /// <summary>
    /// One genre record. JsonUtility fills only fields whose names match the JSON keys exactly,
    /// including case.
    /// </summary>
    [Serializable]
    private class InfoGenre
    {
        public string icon;
        public string location;
        public string name;
        public string start1;
        public string description;
        public string id;
        public string Shortdesc;
        /// <summary>
        /// Value collected from the first genre request and sent back, joined with separators, in
        /// the second request.
        /// </summary>
        public string ide;

    }

    /// <summary>
    /// Parsed concert response. If the request fails it is not reassigned, so it keeps its previous
    /// value, which is null on the first run.
    /// </summary>
    DataConcert Data;
    /// <summary>
    /// Result of the first genre request. On failure it is set to an empty array, so the collecting
    /// loop after it simply runs zero times.
    /// </summary>
    private DateGenre Data1;
    private DateGenre Data2 { get; set; }

    private bool prog;
    /// <summary>
    /// Record index remembered by OpenConcerteFromMainPage and opened by GetData once the download
    /// finishes.
    /// </summary>
    private int ID;
    /// <summary>
    /// Set by ShowWishList before a first download so GetData builds the wish list afterwards.
    /// OpenConcertePage clears it.
    /// </summary>
    private bool firstwish;
    public Button cpDeleteBtn;
    private bool Loaded;
    private string LoadedGenre;
    private int count;

    private class InfoGenre1
    {
        public string ide;
    }

    void Awake()
    {

    }




    /// <summary>
    /// Makes FirstClick request a rebuild only on its first call.
    /// </summary>
    private bool IsFirst = true;

    /// <summary>
    /// Posts to the concert endpoint and parses the reply. It then recreates every column, lookup
    /// table and month-label list and calls GetData. The recreation runs even when the request
    /// fails, so GetData then reads whatever Data already held.
    /// </summary>
    private IEnumerator Upload()
    {
        //GET
        WWWForm form = new WWWForm();
        // The form carries one fixed field and no filter parameters.
        form.AddField("myField", "myData");

        var certHandler = new CustomCertificateHandler();
        using (UnityWebRequest www = UnityWebRequest.Post("https://api.example:6565/Concert", form))
        {
            www.certificateHandler = certHandler;
            // The coroutine resumes here only after the request completes or fails.
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log(www.downloadHandler.text);
                // The raw response is a JSON array. Wrapping it under "infos" lets JsonUtility
                // fill DataConcert.infos.
                string jsonString = "{ \"infos\":" + www.downloadHandler.text + "}";
                Data = JsonUtility.FromJson<DataConcert>(jsonString);
            }

            // today is read after the download, and every month offset is counted from this
            // moment.
            today = DateTime.Now;
            monthFilter = new DateTime();

            // Columns are created afresh on each Upload, so a repeated download replaces the
            // records instead of appending to them.
            list = new List<string>[9];
            ListListPhoto = new List<List<string>>();
            ListListVideo = new List<List<string>>();


            list[0] = new List<string>();
            list[1] = new List<string>();
            list[2] = new List<string>();
            list[3] = new List<string>();
            list[4] = new List<string>();
            list[5] = new List<string>();
            list[6] = new List<string>();
            list[7] = new List<string>();
            list[8] = new List<string>();


            buttons = new List<Text>();
            // Picks up the dropdown's current value so the first rebuild matches what the user
            // sees.
            filter = SearchFilter.value;


            DictMonth = new Dictionary<int, string>
            {
                { 1, "Января" },
                { 2, "Февраля" },
                { 3, "Марта" },
                { 4, "Апреля" },
                { 5, "Мая" },
                { 6, "Июня" },
                { 7, "Июля" },
                { 8, "Августа" },
                { 9, "Сентября" },
                { 10, "Октября" },
                { 11, "Ноября" },
                { 12, "Декабря" },
            };
            DictDW = new Dictionary<string, string>
            {
                { "Monday", "Понедельник" },
                { "Tuesday", "Вторник" },
                { "Wednesday", "Среда" },
                { "Thursday", "Четверг" },
                { "Friday", "Пятница" },
                { "Saturday", "Суббота" },
                { "Sunday", "Воскресенье" },
            };
            // Order matters. MonthFilterChanged uses the index in this list as the month offset,
            // so the label at position n must be the one for today plus n months.
            buttons.Add(btnMonth2);
            buttons.Add(btnMonth3);
            buttons.Add(btnMonth4);
            buttons.Add(btnMonth5);
            buttons.Add(btnMonth6);
            buttons.Add(btnMonth7);
            buttons.Add(btnMonth8);
            buttons.Add(btnMonth9);
            buttons.Add(btnMonth10);
            buttons.Add(btnMonth11);
            buttons.Add(btnMonth12);
            buttons.Add(btnMonth13);

            monthFilter = today;
            GetData();
        }
    }

    /// <summary>
    /// Stores the typed text and rebuilds. The matching itself happens in OnReceivedModels.
    /// </summary>
    public void Search()
    {
        searchFilter = SearchInput.text;
        UpdateItems();
    }

    //подгрузка данных с сервака
    private void GetData()
    {



        try
        {
            foreach (InfoConcert info in Data.infos)
            {


                
                // Null fields become empty strings, so each column gains exactly one entry per
                // record and an index valid in the name column is valid in the others.
                list[0].Add(info.icon != null ? info.icon : "");
                list[1].Add(info.location != null ? info.location : "");
                list[2].Add(info.name != null ? info.name : "");
                list[3].Add(info.start1 != null ? info.start1 : "");
                list[4].Add(info.description != null ? info.description : "");
                list[5].Add(info.id != null ? info.id : "");
                list[7].Add(info.idspb != null ? info.idspb : "");
                list[8].Add(info.season != null ? info.season : "");
            }

            prog = true;

            foreach (InfoConcert inf in Data.infos)
            {
            }

            // The name column's length sets how many models GetItems will build.
            modelsCount = list[2].Count;

            foreach (var item in list[4])
            {
                List<string> ListPhoto = new List<string>();
                // The lazy .+? stops at the first jpg, jpeg or png after src=. Remove(0,5) strips
                // src= plus the opening quote: src="/img/a.jpg gives /img/a.jpg.
                var strings = Regex.Matches(item, "src=(.+?jpg)|src=(.+?jpeg)|src=(.+?png)");
                foreach (var match in strings)
                {

                    var s = "";
                    s = match.ToString().Remove(0, 5);

                    // The leading slash is dropped, so /img/a.jpg becomes img/a.jpg. The site root
                    // prefixed later already ends with a slash.
                    if (s.IndexOf("/") == 0)//первый символ
                    {
                        s = s.Remove(0, 1);
                    }
                    ListPhoto.Add(s);
                }

                ListListPhoto.Add(ListPhoto);

                //видео

                List<string> ListVideo = new List<string>();
                // \S+ runs to the next whitespace, so each match ends with the closing quote.
                // Removing the first five and the last character leaves the bare address: src="X"
                // becomes X.
                var VideoString = Regex.Matches(item, @"src=\S+youtube\S+|src=\S+vimeo\S+|src=\S+rutube\S+");
                foreach (var match in VideoString)
                {

                    var s = "";
                    s = match.ToString().Remove(0, 5);
                    s = s.Remove(s.Length - 1, 1);
                    ListVideo.Add(s);
                }
                ListListVideo.Add(ListVideo);


                // The short text skips everything up to and including the first >&nbsp;</div>
                // marker, or nothing if the marker is absent. It then keeps only what precedes the
                // next <div class=.
                var finalChapterHeader = @">&nbsp;</div>";
                var divClass = @"<div class=";
                String strItemTextReplace = "";
                int first = item.IndexOf(finalChapterHeader);
                strItemTextReplace = item.Remove(0, first == -1 ? 0 : first + finalChapterHeader.Length).Trim();
                int first1 = strItemTextReplace.IndexOf(divClass);
                if (first1 != -1)
                {
                    // Cuts from the first remaining <div class= to the end of the string.
                    strItemTextReplace = strItemTextReplace.Remove(first1, strItemTextReplace.Length - first1).Trim();
                }
                // Turns line breaks into spaces and removes inline tags, images and iframes.
                // Unlike the description cleanup below, div tags are not removed here.
                strItemTextReplace = Regex.Replace(strItemTextReplace, @"<br /\>", " ").Trim();
                strItemTextReplace = Regex.Replace(strItemTextReplace, @"<a[^>]+>|</a>|<p>|</p>|<br>|</br>|<u>|</u>|<mark>|</mark>|<nobr>|</nobr>|<iframe[^>]+>|</iframe>|<img[^>]+>|</img>", String.Empty).Trim();
                // Added once per description, so list[6] stays aligned with list[4].
                list[6].Add(strItemTextReplace);
            }


            // Runs after the short texts are cut, because the cut looks for the &nbsp; marker in
            // the raw description.
            var word = "&nbsp;";
            for (int i = 0; i < list[4].Count; i++)
            {
                list[4][i] = Regex.Replace(list[4][i], @"<br /\>", " ").Trim();
                // Removes the same tags as the short text, plus every div tag.
                list[4][i] = Regex.Replace(list[4][i], @"<a[^>]+>|</a>|<p>|</p>|<br>|</br>|<u>|</u>|<mark>|</mark>|<nobr>|</nobr>|<div[^>]+>|</div>|<img[^>]+>|</img>|<iframe[^>]+>|</iframe>", String.Empty).Trim();
                // Runs of three or more whitespace characters, left where tags were removed,
                // collapse into a single blank line.
                list[4][i] = Regex.Replace(list[4][i], @"\s{3,}", "\n\n");
                // Removes bracketed shortcodes of the form [word id=digits].
                list[4][i] = Regex.Replace(list[4][i], @"\[\w+\sid\=\d+\]", String.Empty);
                // Each pass removes the first remaining &nbsp; and scans again from the start,
                // until none are left.
                while (list[4][i].IndexOf(word) != -1)
                {
                    int first = list[4][i].IndexOf(word);
                    list[4][i] = list[4][i].Remove(first, word.Length);
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
        // Bolds the first label and queues the first rebuild. Because firstLoad is still true,
        // that rebuild shows only the current month.
        MonthFilterChanged(0);

    // Work left pending by an entry point that had to wait for the download. FirstLoad opens a
    // concert requested from the main page, and FirstLoadWishList builds the wish list.
    if (!first)
    {
        IsLoaded = true;
        FirstLoad(ID);
    }

    if (firstwish)
    {
        IsLoaded = true;
        FirstLoadWishList();
    }
}



/// <summary>
/// Starts the download while nothing is marked loaded. Only on its first call does it also request
/// a rebuild of the list.
/// </summary>
public void FirstClick()
    {
        if (!IsLoaded)
        {
            StartCoroutine(Upload());
        }
        if (IsFirst)
        {
            IsFirst = false;
            UpdateItems();
        }
    }

//расшифровка локации концерта, Местным по локации не подгружались концерты
public string DecriptLocation(string stlocationID)
{
    int.TryParse(stlocationID, out int id);
    string stlocation = "";
    switch (id)
    {
        case 3:
            stlocation = "Зал органной и камерной музыки «Родина»";
            break;
        case 6:
            stlocation = "Концертный зал им. С. С. Прокофьева";
            break;
    }
    return stlocation;
}

/// <summary>
/// Loads a description photo and shows it at native size. It then sets the preferred height to
/// MainWidth times height/width: an 800 by 600 image gets 1006 × 0.75 = 754.5. The image object
/// must carry a LayoutElement, because GetComponent is dereferenced directly.
/// </summary>
private IEnumerator DescImg(string MediaUrl, RawImage image)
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

        var height = image.rectTransform.rect.height;
        var width = image.rectTransform.rect.width;
        var koef = height / width;
        image.rectTransform.GetComponent<LayoutElement>().preferredHeight = MainWidth * koef;

    }
    // Disposed after either branch, so the request's native resources are released whether or not
    // the download worked.
    request.Dispose();
}

/// <summary>
/// Same texture download as DescImg, but with CustomCertificateHandler attached and without
/// resizing.
/// </summary>
private IEnumerator Icon(string MediaUrl, RawImage image)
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

    }
    request.Dispose();
}

//Конвертация дат
public string ConvertDateShow(string stDate)
{
    //stDate - String
    DateTime date;
    DateTime.TryParseExact(stDate, "dd-MM-yyyy HH:mm:ss",
        null,
        System.Globalization.DateTimeStyles.None, out date
    );
    int day = date.Day;
    string ConvDay = date.Day.ToString();
    if (day < 10)
    {
        ConvDay = "0" + day.ToString();
    }

    return ConvDay + " " + DictMonth[date.Month] + " (" +
           DictDW[date.DayOfWeek.ToString()] + ")" +
           "\n" + "Начало в " + date.ToShortTimeString();
}

/// <summary>
/// Uses the same exact format. A failed parse returns DateTime.MinValue, so callers comparing Month
/// and Year see January of year 1 rather than an exception.
/// </summary>
public DateTime ConverteDate(string stDate)
{
    DateTime date;
    DateTime.TryParseExact(stDate, "dd-MM-yyyy HH:mm:ss",
        null,
        System.Globalization.DateTimeStyles.None, out date
    );
    return date;
}

/// <summary>
/// Unity reports the Android back button as KeyCode.Escape, so pressing back returns to scene index
/// 1.
/// </summary>
private void Update()
{
    if (Input.GetKeyDown(KeyCode.Escape))
    {
        SceneManager.LoadScene(1);
    }
}

/// <summary>
/// GetItems waits one frame and then builds the models. The callback passes the current field
/// values of filter and monthFilter, so several calls in one frame each queue a full rebuild.
/// </summary>
public void UpdateItems()
{
    StartCoroutine(GetItems(modelsCount, (results) =>
    {
        OnReceivedModels(results, filter, monthFilter);
    }));
}
/// <summary>
/// Reads the new dropdown index before rebuilding, so OnReceivedModels sees it.
/// </summary>
public void FilterChanged()
{
    filter = SearchFilter.value;
    UpdateItems();
}

public void OffAllSelect()
{

    foreach (Text button in buttons)
    {
        button.fontStyle = FontStyle.Normal;
    }
}

/// <summary>
/// Bolds label n and sets monthFilter to today plus n months, so n must be from 0 to 11. AddMonths
/// clamps the day: from the 31st, an offset of 1 lands on the last day of the next month, which is
/// still the intended month.
/// </summary>
public void MonthFilterChanged(int buttonNumber)
{
    OffAllSelect();
    buttons[buttonNumber].fontStyle = FontStyle.Bold;
    IsMonthSelect = true;
    monthFilter = today.AddMonths(buttonNumber);
    UpdateItems();
}

/// <summary>
/// Bolds the first label but clears IsMonthSelect, so every month is shown. monthFilter keeps its
/// last value.
/// </summary>
public void ResetMonth()
{
    OffAllSelect();
    buttons[0].fontStyle = FontStyle.Bold;
    IsMonthSelect = false;
    UpdateItems();
}

/// <summary>
/// SetParent with worldPositionStays false keeps the prefab's local layout under the content
/// container.
/// </summary>
private void CreateConcert(ConcertClass model)
{
    GameObject viewGameObject = Instantiate(prefab.gameObject);
    viewGameObject.transform.SetParent(content.transform, false);
    InitializeItemView(viewGameObject, model);
}

/// <summary>
/// Uses the same prefab as the main list, but parents it under contentWish.
/// </summary>
private void CreateConcertWish(ConcertClass model)
{
    GameObject viewGameObject = Instantiate(prefab.gameObject);
    viewGameObject.transform.SetParent(contentWish.transform, false);
    viewGameObject.name = "WishContent";
    InitializeItemView(viewGameObject, model);
}

/// <summary>
/// Collects widget references from the ConcertDataPrefab component on the item's root, so the
/// prefab must carry that component.
/// </summary>
public class ConcertElements
{
    public Text Location;
    public Text ConcertName;
    public Text Artists;
    public Text Date;
    public Button MainButton;
    public Button BuyTikket;
    public Button AddWishBtn;
    public Button DeleteWishBtn;
    public ConcertElements(Transform rootView)
    {
        ConcertDataPrefab view = rootView.gameObject.GetComponent<ConcertDataPrefab>();
        Location = view.PrefPlaceText;
        ConcertName = view.PrefConcertName;
        Artists = view.PrefArtists;
        Date = view.PrefDate;
        MainButton = view.PrefOpenConcerte;
        BuyTikket = view.PrefBuyTikket;
        AddWishBtn = view.PrefAddWish;
        DeleteWishBtn = view.DeleteWishBtn;
    }
}

/// <summary>
/// Number is the record's position in the column lists and is used for photos, videos and wish
/// entries. id is the server's event id used in ticket addresses.
/// </summary>
public class ConcertClass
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

/// <summary>
/// Destroys the current items, then creates one for each model that meets every active condition:
/// same month and year when IsMonthSelect is set, a name containing searchFilter when the search is
/// not empty, and a venue matching filter. Destroy takes effect at the end of the frame, so old and
/// new children briefly coexist.
/// </summary>
private void OnReceivedModels(ConcertClass[] models, int filt, DateTime mFilt)
{ //Выставление элементов со всеми фильтрами
    IsFoundConcerte = false;
    int findItemcount = 0;
    // Only the main list is cleared here. The wish list under contentWish is untouched.
    foreach (Transform child in content)
    {
        UnityEngine.Object.Destroy(child.gameObject);
    }


    //Если открываем концерт и он из следующего месяца, чтобы нашли его
    if (firstLoad)
    {
        foreach (var model in models)
        {
            if (monthFilter.Month == ConverteDate(model.ConcerteDate).Month)
            {
                if (monthFilter.Year == ConverteDate(model.ConcerteDate).Year)
                {
                    CreateConcert(model);
                }
            }
        }
        firstLoad = false;
        return;
    }


    if (searchFilter == "")
    { //и отфильтровали всех
        if (!IsMonthSelect)
        {
            foreach (var model in models)
            {
                if (filter == 0)
                {
                    CreateConcert(model);
                    findItemcount += 1;
                }

                if (filter == 1)
                {
                    // For filters 1 and 2, every location must be numeric text, because int.Parse
                    // throws otherwise and the rebuild stops partway. Filter 0 never parses the
                    // location.
                    if (int.Parse(model.ConcerteLocation) == 6)
                    {
                        CreateConcert(model);
                        findItemcount += 1;
                    }
                }

                if (filter == 2)
                {
                    if (int.Parse(model.ConcerteLocation) == 3)
                    {
                        CreateConcert(model);
                        findItemcount += 1;
                    }
                }
            }
        }
        else
        {
            //месяц выбран
            foreach (var model in models)
            {
                if (filter == 0)
                {
                    if (monthFilter.Month == ConverteDate(model.ConcerteDate).Month)
                    {
                        if (monthFilter.Year == ConverteDate(model.ConcerteDate).Year)
                        {
                            CreateConcert(model);
                            findItemcount += 1;
                        }
                    }
                }

                if (filter == 1)
                {
                    if (monthFilter.Month == ConverteDate(model.ConcerteDate).Month)
                    {
                        if (monthFilter.Year == ConverteDate(model.ConcerteDate).Year)
                        {
                            if (int.Parse(model.ConcerteLocation) == 6)
                            {
                                CreateConcert(model);
                                findItemcount += 1;
                            }
                        }
                    }
                }

                if (filter == 2)
                {
                    if (monthFilter.Month == ConverteDate(model.ConcerteDate).Month)
                    {
                        if (monthFilter.Year == ConverteDate(model.ConcerteDate).Year)
                        {
                            if (int.Parse(model.ConcerteLocation) == 3)
                            {
                                CreateConcert(model);
                                findItemcount += 1;
                            }
                        }
                    }
                }
            }
        }
    }
    else //если что-то ввели в поиск
    {
        if (!IsMonthSelect)
        {//если ввели и месяц не выбран
            foreach (var model in models)
            {//проходимся по концертам если концерт подходит то добавляем
                // Both sides are lowercased, so the search ignores case. An empty search never
                // reaches this branch.
                if (model.ConcerteName.ToLower().IndexOf(searchFilter.ToLower()) != -1)
                {
                    if (filter == 0)
                    {
                        CreateConcert(model);
                        findItemcount += 1;
                    }

                    if (filter == 1)
                    {
                        if (int.Parse(model.ConcerteLocation) == 6)
                        {
                            CreateConcert(model);
                            findItemcount += 1;
                        }
                    }

                    if (filter == 2)
                    {
                        if (int.Parse(model.ConcerteLocation) == 3)
                        {
                            CreateConcert(model);
                            findItemcount += 1;
                        }
                    }
                }
            }
        }
        else
        {//месяц выбран
            foreach (var model in models)
            {//проходим по всем концертам для этого месяца
                if (model.ConcerteName.ToLower().IndexOf(searchFilter.ToLower()) != -1)
                {//если концерт с Searchfilter
                    if (filter == 0)
                    {
                        if (monthFilter.Month == ConverteDate(model.ConcerteDate).Month)
                        {
                            if (monthFilter.Year == ConverteDate(model.ConcerteDate).Year)
                            {
                                CreateConcert(model);
                                findItemcount += 1;
                            }
                        }
                    }

                    if (filter == 1)
                    {
                        if (monthFilter.Month == ConverteDate(model.ConcerteDate).Month)
                        {
                            if (monthFilter.Year == ConverteDate(model.ConcerteDate).Year)
                            {
                                if (int.Parse(model.ConcerteLocation) == 6)
                                {
                                    CreateConcert(model);
                                    findItemcount += 1;
                                }
                            }
                        }
                    }

                    if (filter == 2)
                    {
                        if (monthFilter.Month == ConverteDate(model.ConcerteDate).Month)
                        {
                            if (monthFilter.Year == ConverteDate(model.ConcerteDate).Year)
                            {
                                if (int.Parse(model.ConcerteLocation) == 3)
                                {
                                    CreateConcert(model);
                                    findItemcount += 1;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    // When nothing matched and BottomBar.calendarFirstclick is set, the month offset advances by
    // one, the month is selected, and the flag is cleared, so this step happens once per setting
    // of the flag. MonthFilterChanged already queues a rebuild, and UpdateItems queues a second
    // one with the same state.
    if (findItemcount == 0)
    { //Если мы нажали на Афишу и концерты не найдены то переходим на следующий месяц
        if (BottomBar.calendarFirstclick)
        {
            countNotFoundMonth++;
            MonthFilterChanged(countNotFoundMonth);
            UpdateItems();
            BottomBar.calendarFirstclick = false;
        }
        IsFoundConcerte = true;
        concerteNotFoundPanel.SetActive(IsFoundConcerte);
    }
    else
    {
        concerteNotFoundPanel.SetActive(false);
    }
    // After every rebuild the scrollbar is moved to its maximum value.
    mainScroll.value = 1;
    findItemcount = 0;
}

//Вывод концертов в приложении по ивенту
private void InitializeItemView(GameObject viewGameObject, ConcertClass model)
{
    ConcertElements view = new ConcertElements(viewGameObject.transform);

    view.Artists.text = model.ConcerteShortDesc;
    view.Date.text = ConvertDateShow(model.ConcerteDate);
    view.Location.text = DecriptLocation(model.ConcerteLocation);
    view.ConcertName.text = model.ConcerteName;
    // The detail page receives the date without the time, and the time is passed separately as its
    // own string.
    view.MainButton.onClick.AddListener(() =>
    {
        DateTime date = ConverteDate(model.ConcerteDate);
        string day = date.Day.ToString();
        if (date.Day < 10)
        {
            day = "0" + day;
        }
        string Date = day + " " + DictMonth[date.Month] + " (" + DictDW[date.DayOfWeek.ToString()] + ")";
        OpenConcertePage(Date, date.ToShortTimeString(), view.Location.text, model.ImageURL, model.ConcerteName,
            model.ConcerteDescription, model.Number, model.id);
    });


    // The ticket page is addressed by the server id (model.id), not by the list position.
    view.BuyTikket.onClick.AddListener(() =>
    {
        SampleWebView.Url = ("https://concerthall.example/component/rseventspro/event/" + model.id + ".html");
        SceneManager.LoadScene(6, LoadSceneMode.Single);
    });
    view.DeleteWishBtn.onClick.AddListener(() =>
    {
        DeleteWithList(model.Number);
    });
    view.AddWishBtn.onClick.AddListener(() =>
    {
        Debug.Log("добавили" + model.ConcerteName);
        // The wish list stores Number, the list position, and the date for the reminder is read
        // from list[3] at that position.
        AddWishList(model.Number, model.ConcerteName, list[3][model.Number]);
    });
}

//страница выбранного концерта
public void OpenConcertePage(string Date, string Time, string Location, string ImgURL, string ConcName,
    string description, int Number, int id)
{
    //картинка
    if (ImgURL == "https://concerthall.example/components/com_rseventspro/assets/images/events/")
    {
        cpImage.gameObject.SetActive(false);
    }
    else
    {
        cpImage.gameObject.SetActive(true);
        StartCoroutine(Icon(ImgURL, cpImage));
    }


    StartCoroutine(Icon(ImgURL, cpImage));
    cpTime.text = Time;
    cpDate.text = Date;
    cpDescription.text = description;
    cpLocation.text = Location;
    cpName.text = ConcName;
    cpBuyTikket.onClick.RemoveAllListeners();
    cpBuyTikket.onClick.AddListener(() =>
    {
        SampleWebView.Url = ("https://concerthall.example/component/rseventspro/event/" + id + ".html");
        SceneManager.LoadScene(6, LoadSceneMode.Single);
    });

    cpAddWishList.onClick.RemoveAllListeners();
    cpAddWishList.onClick.AddListener(() =>
        {
            AddWishList(Number, ConcName, list[3][Number]);
        }
    );
    //картинки
    foreach (Transform child in PhotoPanel)
    {
        Destroy(child.gameObject);
    }


    //видео
    foreach (Transform child in VideoPanel)
    {
        Destroy(child.gameObject);
    }


    //фотографии
    if (ListListPhoto[Number].Count != 0)
    {
        for (int i = 0; i < ListListPhoto[Number].Count; i++)
        {
            GameObject PrefPanel2 = Instantiate(ImgPrefab.gameObject);
            PrefPanel2.transform.SetParent(PhotoPanel, false);
            if (ListListPhoto[Number][i].IndexOf("https") != -1)
            {
                StartCoroutine(DescImg(ListListPhoto[Number][i], PrefPanel2.GetComponent<RawImage>()));
            }
            else
            {
                StartCoroutine(DescImg("https://concerthall.example/" + ListListPhoto[Number][i],
                    PrefPanel2.GetComponent<RawImage>()));
            }
        }
    }

    //видео
    if (ListListVideo[Number].Count != 0)
    {
        for (int i = 0; i < ListListVideo[Number].Count; i++)
        {
            GameObject PrefPanel2 = Instantiate(VideoPrefab.gameObject);
            PrefPanel2.transform.SetParent(VideoPanel, false);
            // A for loop's variable is shared by every iteration. Without this copy, each button
            // would read i's final value.
            int tempi = i;

            PrefPanel2.GetComponent<Button>().onClick.AddListener(() =>
            {
                SampleWebView.Url = ListListVideo[Number][tempi];
                SceneManager.LoadScene(6, LoadSceneMode.Single);
            });
        }
    }

    ConcerteWindow.SetActive(true);
    // Clears the wish-list request, so later downloads do not rebuild the wish list on their own.
    firstwish = false;
}

/// <summary>
/// Fills the detail window for a record index straight from the columns, as OpenConcertePage does
/// for a model. GetData calls it when a concert was requested before the download ended, so id must
/// be a valid index into the new columns.
/// </summary>
private void FirstLoad(int id)
{
    DateTime date = ConverteDate(list[3][id]);
    Debug.Log(date);
    string day = date.Day.ToString();
    if (date.Day < 10)
    {
        day = "0" + day;
    }
    string Date = day + " " + DictMonth[date.Month] + " (" +
                  DictDW[date.DayOfWeek.ToString()] + ")";
    Debug.Log(Date);
    // The icon is requested only when the record has an icon file name. An empty name hides the
    // picture.
    if (list[0][id] == "")
    cpImage.gameObject.SetActive(false);
    else
    {
        cpImage.gameObject.SetActive(true);
        StartCoroutine(
            Icon("https://concerthall.example/components/com_rseventspro/assets/images/events/" + list[0][id], cpImage));
    }

    cpTime.text = date.ToShortTimeString();
    cpDate.text = Date;
    cpDescription.text = list[4][id];
    cpLocation.text = DecriptLocation(list[1][id]);
    cpName.text = list[2][id];
    cpBuyTikket.onClick.RemoveAllListeners();
    cpBuyTikket.onClick.AddListener(() =>
    {
    SampleWebView.Url = ("https://concerthall.example/component/rseventspro/event/" + list[5][id] + ".html");
    SceneManager.LoadScene(6, LoadSceneMode.Single);
    });

    cpAddWishList.onClick.RemoveAllListeners();
    cpAddWishList.onClick.AddListener(() =>
    {
        Debug.Log("первый");

    AddWishList(id, list[2][id], list[3][id]);
    });
    //картинки
    foreach (Transform child in PhotoPanel)
    {
    Destroy(child.gameObject);
    }

    //видео
    foreach (Transform child in VideoPanel)
    {
    Destroy(child.gameObject);
    }

    //фотографии
    if (ListListPhoto[id].Count != 0)
    {
    for (int i = 0; i < ListListPhoto[id].Count; i++)
    {
        GameObject PrefPanel2 = Instantiate(ImgPrefab.gameObject);
        PrefPanel2.transform.SetParent(PhotoPanel, false);
        if (ListListPhoto[id][i].IndexOf("https") != -1)
        {
            StartCoroutine(DescImg(ListListPhoto[id][i], PrefPanel2.GetComponent<RawImage>()));
        }

        else
        {
            StartCoroutine(DescImg("https://concerthall.example/" + ListListPhoto[id][i],
                PrefPanel2.GetComponent<RawImage>()));
        }
    }
    }

    //видео
    if (ListListVideo[id].Count != 0)
    {
    for (int i = 0; i < ListListVideo[id].Count; i++)
    {
        GameObject PrefPanel2 = Instantiate(VideoPrefab.gameObject);
        PrefPanel2.transform.SetParent(VideoPanel, false);
        int tempi = i;


        PrefPanel2.GetComponent<Button>().onClick.AddListener(() =>
        {
            SampleWebView.Url = ListListVideo[id][tempi];
            SceneManager.LoadScene(6, LoadSceneMode.Single);
        });
    }
    }

    ConcerteWindow.SetActive(true);
    // Marks the requested concert as opened, so later GetData runs do not reopen it, and marks
    // loading as done.
    first = true;
    IsLoaded = true;
}

/// <summary>
/// Called before every notification. The channel id here must match the one passed to
/// SendNotification.
/// </summary>
private void CreateChannel()
{
    // Declare an AndroidNotificationChannel object.
    var channel = new AndroidNotificationChannel()
    {
        Id = "channel_id",
        Name = "Default Channel",
        Importance = Importance.High,
        Description = "Generic notifications",

    };

    AndroidNotificationCenter.RegisterNotificationChannel(channel);
}

/// <summary>
/// Schedules one reminder 72 hours before the concert. Concerts less than 72 hours away, and dates
/// that fail to parse (which become DateTime.MinValue), get no reminder. At 100.5 hours away,
/// (int)100.5 - 72 = 28, so the reminder fires in 28 hours, about 72.5 hours before the start.
/// </summary>
private void SendingNotificationsPush(string NameConcert, string DateConcert)
{
    CreateChannel();
    var DateForNotification = ConvertDateShow(DateConcert);
    System.DateTime currentTime = System.DateTime.Now;
    TimeSpan difference = ConverteDate(DateConcert) - currentTime;
    if (difference.TotalHours >= 72)
    {
        int time = (int)difference.TotalHours - 72;
        var notification = new AndroidNotification()
        {
            Style = NotificationStyle.BigTextStyle,
            Title = "Просили напомнить",
            Text = DateForNotification + " состоится концерт " + NameConcert,
            SmallIcon = "small1",
            LargeIcon = "big1",
            //Напоминание за три дня до концерта
            FireTime = System.DateTime.Now.AddHours(time)
        };
        AndroidNotificationCenter.SendNotification(notification, "channel_id");
    }
}


/// <summary>
/// Clears every PlayerPrefs key, including the wish list under IDS and any entries it points to.
/// </summary>
public void Delete()
{
    PlayerPrefs.DeleteAll();
}

/// <summary>
/// Without loaded data, it starts the download and lets GetData build the list. Otherwise it
/// rebuilds contentWish from IDS, where each entry ends with a comma. "4,7," splits into "4", "7"
/// and an empty string, and the loop stops before that last element. Plain entries are positions in
/// list. Entries of the form n:key name another PlayerPrefs string whose fields are joined by '#'
/// and are read through ListGenre.
/// </summary>
public void ShowWishList()
{
    if (!IsLoaded)
    {
        Panel2.SetActive(true);
        firstwish = true;
        StartCoroutine(Upload());
        Debug.Log("загружаемся в первый раз");
    }
    else
    {
        Panel2.SetActive(true);
        foreach (Transform child in contentWish)
        {
            Destroy(child.gameObject);
        }
        String Idss = PlayerPrefs.GetString("IDS");
        Debug.Log(Idss + "все что есть");
        string[] stringSeparators = new string[] { "," };
        string[] stringSeparators2 = new string[] { ":" };
        string[] wishIds = Idss.Split(stringSeparators, StringSplitOptions.None);

        for (int j = 0; j < wishIds.Length - 1; j++)
        {
            if (wishIds[j].Contains(":"))
            {
                Debug.Log(wishIds[j]);
                List<string> numberAndKey = new List<string>();

                numberAndKey.AddRange(wishIds[j].Split(stringSeparators2, StringSplitOptions.None));
                // PlayerPrefs.GetString returns an empty string for a key that is missing.
                String GenreInfo = PlayerPrefs.GetString(numberAndKey[1]);
                Debug.Log(GenreInfo);
                string[] stringSeparators1 = new string[] { "#" };

                List<string> concerts = new List<string>();
                concerts.AddRange(GenreInfo.Split(stringSeparators1, StringSplitOptions.None));
                foreach (string s in concerts)
                {
                    Debug.Log(s);
                }

                // numberAndKey[0] must be an integer, because int.Parse throws otherwise and the
                // remaining entries are not drawn.
                ListGenre item = new ListGenre(concerts, int.Parse(numberAndKey[0]));
                Debug.Log(item.icon);
                var model = new ConcertClass()
                {
                    ConcerteName = item.name,
                    ConcerteDate = item.start1,
                    ConcerteLocation = item.location,
                    ImageURL = "https://concerthall.example/components/com_rseventspro/assets/images/events/" + item.icon,
                    ConcerteShortDesc = item.Shortdesc,
                    ConcerteDescription = item.description,
                    Number = int.Parse(numberAndKey[0]),
                    id = int.Parse(item.id),
                    
            };
                Debug.Log("добавили");
                CreateConcertWish(model);
            }
            else
            {
                // Plain entries are positions in the current download, so they show whatever
                // record now sits at that position.
                int x = int.Parse(wishIds[j]);
                var model = new ConcertClass()
                {
                    ConcerteName = list[2][x],
                    ConcerteDate = list[3][x],
                    ConcerteLocation = list[1][x],
                    ImageURL = "https://concerthall.example/components/com_rseventspro/assets/images/events/" + list[0][x],
                    ConcerteShortDesc = list[6][x],
                    ConcerteDescription = list[4][x],
                    Number = x,
                    id = int.Parse(list[5][x])
                };
                Debug.Log("добавили" + x);
                CreateConcertWish(model);
            }
        }
    }
}

/// <summary>
/// Same as Delete: removes every PlayerPrefs key.
/// </summary>
public void Deletee()
{
    PlayerPrefs.DeleteAll();
}


/// <summary>
/// Builds the wish list with the same parsing as ShowWishList's loaded branch, once GetData has the
/// columns. It then marks loading as done and sets first to false.
/// </summary>
private void FirstLoadWishList()
{
    foreach (Transform child in contentWish)
    {
        Destroy(child.gameObject);

    }
    String Idss = PlayerPrefs.GetString("IDS");
    Debug.Log(Idss + "все что есть");
    string[] stringSeparators = new string[] { "," };
    string[] stringSeparators2 = new string[] { ":" };
    string[] wishIds = Idss.Split(stringSeparators, StringSplitOptions.None);

    for (int j = 0; j < wishIds.Length - 1; j++)
    {
        if (wishIds[j].Contains(":"))
        {
            Debug.Log(wishIds[j]);
            List<string> numberAndKey = new List<string>();

            numberAndKey.AddRange(wishIds[j].Split(stringSeparators2, StringSplitOptions.None));
            String GenreInfo = PlayerPrefs.GetString(numberAndKey[1]);
            Debug.Log(GenreInfo);
            string[] stringSeparators1 = new string[] { "#" };

            List<string> concerts = new List<string>();
            concerts.AddRange(GenreInfo.Split(stringSeparators1, StringSplitOptions.None));
            foreach (string s in concerts)
            {
                Debug.Log(s);
            }

            ListGenre item = new ListGenre(concerts, int.Parse(numberAndKey[0]));
            Debug.Log(item.icon);
            var model = new ConcertClass()
            {
                ConcerteName = item.name,
                ConcerteDate = item.start1,
                ConcerteLocation = item.location,
                ImageURL = "https://concerthall.example/components/com_rseventspro/assets/images/events/" + item.icon,
                ConcerteShortDesc = item.Shortdesc,
                ConcerteDescription = item.description,
                Number = int.Parse(numberAndKey[0]),
                id = int.Parse(item.id),
                
            };
            Debug.Log("добавили");
            CreateConcertWish(model);
        }
        else
        {
            int x = int.Parse(wishIds[j]);
            var model = new ConcertClass()
            {
                ConcerteName = list[2][x],
                ConcerteDate = list[3][x],
                ConcerteLocation = list[1][x],
                ImageURL = "https://concerthall.example/components/com_rseventspro/assets/images/events/" + list[0][x],
                ConcerteShortDesc = list[6][x],
                ConcerteDescription = list[4][x],
                Number = x,
                id = int.Parse(list[5][x])
            };
            Debug.Log("добавили" + x);
            CreateConcertWish(model);
        }
    }
    first = false;
    IsLoaded = true;
}

/// <summary>
/// Finds the first entry whose part before any colon equals id, removes it, rewrites IDS and
/// redraws through ShowWishList. Returning right after the change stops the foreach from continuing
/// over the modified list. For "1,2,3," with 3 removed, the list is "1", "2", "". The loop leaves
/// out the last element and prepends each item, giving "2,1,".
/// </summary>
private void DeleteWithList(int id)
{
    String Idss = PlayerPrefs.GetString("IDS");
    string[] stringSeparators = new string[] { "," };
    string[] stringSeparators2 = new string[] { ":" };
    Debug.Log(Idss + "все что есть");
    string[] wishIds = Idss.Split(stringSeparators, StringSplitOptions.None);
    List<string> wishIdsList = new List<string>();
    wishIdsList.AddRange(wishIds);
    foreach (string st in wishIdsList)
    {
        if (st.Contains(":"))
        {
            Debug.Log(st);
            List<string> numberAndKey = new List<string>();

            numberAndKey.AddRange(st.Split(stringSeparators2, StringSplitOptions.None));

            if (numberAndKey[0] == id.ToString())
            {
                wishIdsList.Remove(st);
                String newIds = null;
                {
                    for (int i = 0; i < wishIdsList.Count - 1; i++)
                    {
                        newIds = wishIdsList[i] + "," + newIds;
                    }
                }
                Debug.Log("сохранили!!!!!" + newIds);
                PlayerPrefs.SetString("IDS", newIds);
                PlayerPrefs.Save();
                foreach (Transform child in contentWish)
                {
                    Destroy(child.gameObject);
                }
                ShowWishList();
                return;
            }
        }
        else if (st == id.ToString())
        {
            Debug.Log(st);
            wishIdsList.Remove(st);
            String newIds = null;
            {
                for (int i = 0; i < wishIdsList.Count - 1; i++)
                {
                    newIds = wishIdsList[i] + "," + newIds;
                }
            }
            Debug.Log("сохранили!!!!!" + newIds);
            PlayerPrefs.SetString("IDS", newIds);
            PlayerPrefs.Save();
            foreach (Transform child in contentWish)
            {
                Destroy(child.gameObject);
            }
            ShowWishList();
            return;
        }
    }

    Debug.Log("не найдено");
}

/// <summary>
/// Appends Number and a comma to IDS unless an existing plain entry already equals it, then
/// schedules the reminder. Entries containing a colon are not compared.
/// </summary>
private void AddWishList(int Number, string NameConcert, string DateConcert)
{
    String Idss = PlayerPrefs.GetString("IDS");
    Debug.Log(Idss + "все что есть");
    string[] stringSeparators = new string[] { "," };
    string[] stringSeparators2 = new string[] { ":" };
    string[] wishIds = Idss.Split(stringSeparators, StringSplitOptions.None);
    for (int j = 0; j < wishIds.Length - 1; j++)
    {
        if (!wishIds[j].Contains(":"))
        {
            Debug.Log(wishIds[j]);
            for (int i = 0; i < wishIds.Length; i++)
            {
                if (!wishIds[j].Contains(":") && wishIds[j] == Number.ToString())
                {
                    Debug.Log("уже такой есть" + wishIds[j]);

                    return;
                }
            }
        }
    }

    // Every entry ends with a comma, which is why readers skip the final split element.
    Idss = Idss + Number.ToString() + ",";
    Debug.Log(Idss + "сохранили в плеер");

    Debug.Log("сохранили");
    PlayerPrefs.SetString("IDS", Idss);
    PlayerPrefs.Save();
    // The reminder is scheduled only when a new entry was saved. A duplicate returns earlier.
    SendingNotificationsPush(NameConcert, DateConcert);
}

/// <summary>
/// If nothing is loaded, it remembers the index, opens the panel and clears first, so GetData calls
/// FirstLoad after the download. Otherwise it fills the detail window directly from the columns,
/// just as FirstLoad does.
/// </summary>
public void OpenConcerteFromMainPage(int id)
{
    if (!IsLoaded)
    {
        ID = id;
        Panel2.SetActive(true);
        first = false;
        StartCoroutine(Upload());
    }
    else
    {
        Panel2.SetActive(true);
        DateTime date = ConverteDate(list[3][id]);
        Debug.Log(date);
        string day = date.Day.ToString();
        if (date.Day < 10)
        {
            day = "0" + day;
        }
        string Date = day + " " + DictMonth[date.Month] + " (" +
                      DictDW[date.DayOfWeek.ToString()] + ")";
        Debug.Log(Date);
        if (list[0][id] == "")
            cpImage.gameObject.SetActive(false);
        else
        {
            cpImage.gameObject.SetActive(true);
            StartCoroutine(Icon(
                "https://concerthall.example/components/com_rseventspro/assets/images/events/" + list[0][id], cpImage));
        }

        cpTime.text = date.ToShortTimeString();
        cpDate.text = Date;
        cpDescription.text = list[4][id];
        cpLocation.text = DecriptLocation(list[1][id]);
        cpName.text = list[2][id];
        cpBuyTikket.onClick.RemoveAllListeners();
        cpBuyTikket.onClick.AddListener(() =>
        {
            SampleWebView.Url = ("https://concerthall.example/component/rseventspro/event/" + list[5][id] + ".html");
            SceneManager.LoadScene(6, LoadSceneMode.Single);
        });

        cpAddWishList.onClick.RemoveAllListeners();
        cpAddWishList.onClick.AddListener(() =>
            {
                Debug.Log("второй раз");

                AddWishList(id, list[2][id], list[3][id]);
            }
        );
        //картинки
        foreach (Transform child in PhotoPanel)
        {
            Destroy(child.gameObject);
        }

        //видео
        foreach (Transform child in VideoPanel)
        {
            Destroy(child.gameObject);
        }

        //фотографии
        if (ListListPhoto[id].Count != 0)
        {
            for (int i = 0; i < ListListPhoto[id].Count; i++)
            {
                GameObject PrefPanel2 = Instantiate(ImgPrefab.gameObject);
                PrefPanel2.transform.SetParent(PhotoPanel, false);
                if (ListListPhoto[id][i].IndexOf("https") != -1)
                {
                    StartCoroutine(DescImg(ListListPhoto[id][i], PrefPanel2.GetComponent<RawImage>()));
                }
                else
                {
                    StartCoroutine(DescImg("https://concerthall.example/" + ListListPhoto[id][i],
                        PrefPanel2.GetComponent<RawImage>()));
                }
            }
        }

        //видео
        if (ListListVideo[id].Count != 0)
        {
            for (int i = 0; i < ListListVideo[id].Count; i++)
            {
                GameObject PrefPanel2 = Instantiate(VideoPrefab.gameObject);
                PrefPanel2.transform.SetParent(VideoPanel, false);
                int tempi = i;

                PrefPanel2.GetComponent<Button>().onClick.AddListener(() =>
                {
                    SampleWebView.Url = ListListVideo[id][tempi];
                    SceneManager.LoadScene(6, LoadSceneMode.Single);
                });
            }
        }

        ConcerteWindow.SetActive(true);
    }
}

/// <summary>
/// Waits one frame, then builds count models from list. count must not exceed the column lengths,
/// and every id must be numeric, because int.Parse throws otherwise and the callback never runs.
/// </summary>
private IEnumerator GetItems(int count, Action<ConcertClass[]> callback)
{
    yield return null;
    ConcertClass[] items = new ConcertClass[count];
    for (int i = 0; i < count; i++)
    {
        items[i] = new ConcertClass()
        {
            ConcerteName = list[2][i],
            ConcerteDate = list[3][i],
            ConcerteLocation = list[1][i],
            ImageURL = "https://concerthall.example/components/com_rseventspro/assets/images/events/" + list[0][i],
            
            ConcerteShortDesc = list[6][i],
            ConcerteDescription = list[4][i],
            Number = i,
            id = int.Parse(list[5][i])
        };
    }

    // Passes all models together. The caller does the filtering and drawing.
    callback(items);
}


/// <summary>
/// Two-step genre lookup. The first POST sends GenreId, and the ide of each record it returns is
/// collected. The second POST sends those values joined by ChangeListToArray and returns full
/// records. These go into list2, and their descriptions are cleaned the same way as in GetData. It
/// also replaces the photo and video lists and modelsCount.
/// </summary>
private IEnumerator Upload(int GenreId)
{


    Searchlist = new List<string>[1];
    SearchID = new List<string>();
    Searchlist[0] = new List<string>();

    ListListPhoto = new List<List<string>>();
    ListListVideo = new List<List<string>>();


    // Seven columns, matching list's first seven in meaning. list2[6] receives the short text.
    list2 = new List<string>[7];
    list2[0] = new List<string>();
    list2[1] = new List<string>();
    list2[2] = new List<string>();
    list2[3] = new List<string>();
    list2[4] = new List<string>();
    list2[5] = new List<string>();
    list2[6] = new List<string>();

    //GET
    WWWForm form = new WWWForm();
    form.AddField("GenreId", GenreId);

    var certHandler = new CustomCertificateHandler();
    using (UnityWebRequest www = UnityWebRequest.Post("https://api.example:6565/Genre", form))
    {
        www.certificateHandler = certHandler;
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
            // An empty array lets the collecting loop run zero times, and the later branch then
            // sets modelsCount to 0.
            Data1 = new DateGenre { infos = new InfoGenre[0] };
        }
        else
        {
            Debug.Log("Form upload complete!");
            Debug.Log(www.downloadHandler.text);

            string jsonString = "{ \"infos\":" + www.downloadHandler.text + "}";
            Debug.Log(jsonString);
            Data1 = JsonUtility.FromJson<DateGenre>(jsonString);
            Debug.Log(Data1.infos.Length);

        }
    }

    foreach (InfoGenre item in Data1.infos)
    {
        Searchlist[0].Add(item.ide);
    }


    // A fresh form and handler are used for the second request. The first request's objects are
    // not reused.
    form = new WWWForm();
    certHandler = new CustomCertificateHandler();

    form.AddField("info", ChangeListToArray(Searchlist[0]));
    using (UnityWebRequest www = UnityWebRequest.Post("https://api.example:6565/Genre1", form))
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

            
            string jsonString = "{ \"infos\":" + www.downloadHandler.text + "}";
            Debug.Log(jsonString);
            // If this request fails, Data2 keeps its previous value, which is null at first. A
            // null here is caught by the try below once there were ids to send.
            Data2 = JsonUtility.FromJson<DateGenre>(jsonString);
            Debug.Log(Data2.infos.Length);
        }
    }

    try
    {
        if (Searchlist[0].Count != 0)
        {
            foreach (InfoGenre info in Data2.infos)
            {
                list2[0].Add(info.icon != null ? info.icon : "");
                list2[1].Add(info.location != null ? info.location : "");
                list2[2].Add(info.name != null ? info.name : "");
                list2[3].Add(info.start1 != null ? info.start1 : "");
                list2[4].Add(info.description != null ? info.description : "");
                list2[5].Add(info.id != null ? info.id : "");
            }

            modelsCount = list2[2].Count;
            // No records shows the not-found panel, and the photo, video and short-text lists stay
            // empty.
            if (modelsCount == 0)

            {
                concerteNotFoundPanel.SetActive(true);

            }
            else
            {
                foreach (var item in list2[4])
                {
                    List<string> ListPhoto = new List<string>();
                    var strings = Regex.Matches(item, "src=(.+?jpg)|src=(.+?jpeg)|src=(.+?png)");
                    foreach (var match in strings)
                    {

                        var s = "";
                        s = match.ToString().Remove(0, 5);

                        if (s.IndexOf("/") == 0)//первый символ
                        {
                            s = s.Remove(0, 1);
                        }
                        ListPhoto.Add(s);
                    }

                    ListListPhoto.Add(ListPhoto);

                    //видео

                    List<string> ListVideo = new List<string>();
                    var VideoString = Regex.Matches(item, @"src=\S+youtube\S+|src=\S+vimeo\S+|src=\S+rutube\S+");
                    foreach (var match in VideoString)
                    {

                        var s = "";
                        s = match.ToString().Remove(0, 5);
                        s = s.Remove(s.Length-1, 1);
                        ListVideo.Add(s);
                    }
                    ListListVideo.Add(ListVideo);


                    var finalChapterHeader = @">&nbsp;</div>";
                    var divClass = @"<div class=";
                    String strItemTextReplace = "";
                    int first = item.IndexOf(finalChapterHeader);
                    strItemTextReplace = item.Remove(0, first == -1 ? 0 : first + finalChapterHeader.Length).Trim();
                    int first1 = strItemTextReplace.IndexOf(divClass);
                    if (first1 != -1)
                    {
                        strItemTextReplace = strItemTextReplace.Remove(first1, strItemTextReplace.Length - first1).Trim();
                    }
                    strItemTextReplace = Regex.Replace(strItemTextReplace, @"<br /\>", " ").Trim();
                    strItemTextReplace = Regex.Replace(strItemTextReplace, @"<a[^>]+>|</a>|<p>|</p>|<br>|</br>|<u>|</u>|<mark>|</mark>|<nobr>|</nobr>|<iframe[^>]+>|</iframe>|<img[^>]+>|</img>", String.Empty).Trim();
                    list2[6].Add(strItemTextReplace);
                }
            }



            // Runs whether or not records were found. With an empty description column, the loop
            // does nothing.
            var word = "&nbsp;";
            for (int i = 0; i < list2[4].Count; i++)
            {
                list2[4][i] = Regex.Replace(list2[4][i], @"<br /\>", " ").Trim();
                list2[4][i] = Regex.Replace(list2[4][i], @"<a[^>]+>|</a>|<p>|</p>|<br>|</br>|<u>|</u>|<mark>|</mark>|<nobr>|</nobr>|<div[^>]+>|</div>|<img[^>]+>|</img>|<iframe[^>]+>|</iframe>", String.Empty).Trim();
                list2[4][i] = Regex.Replace(list2[4][i], @"\s{3,}", "\n\n");
                list2[4][i] = Regex.Replace(list2[4][i], @"\[\w+\sid\=\d+\]", String.Empty);
                while (list2[4][i].IndexOf(word) != -1)
                {
                    int first = list2[4][i].IndexOf(word);
                    list2[4][i] = list2[4][i].Remove(first, word.Length);
                }
            }
        }
        else
        {
            modelsCount = 0;
        }
    }
    catch (Exception e)
    {
        Debug.Log(e.ToString());
    }
    LoadedGenre = "";
}

/// <summary>
/// Joins the values with ", " and adds no trailing separator: "4", "9", "12" become "4, 9, 12". An
/// empty list gives an empty string.
/// </summary>
public string ChangeListToArray(List<string> searchID)
{
    String Fields = "";
    for (int i = 0; i < searchID.Count; i++)
    {
        if (i != searchID.Count - 1)
        {
            Fields += searchID[i] + ", ";
        }
        else
        {
            Fields += searchID[i];
        }
    }
    return Fields;
}
}
