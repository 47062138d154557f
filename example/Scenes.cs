// The scenes of the app as the player builds them: every object, component and field that the scripts use,
// wired as the code implies. Unity's scene files are not part of the scripts; this stands in for them.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Genre ids with their names. Each pair becomes a Genre button in Scene3, in this order, and
    /// its click calls GenrePanel.Genre with the id, so "tap Genre 3" passes 120.
    /// </summary>
    static readonly (int id, string name)[] Genres =
    {
        (118, "Симфоническая музыка"), (119, "Камерная музыка"), (120, "Фортепианная музыка"), (121, "Инструментальная музыка"),
        (122, "Вокальная музыка"), (123, "Хоровая музыка"), (124, "Джаз"), (125, "Орган"), (126, "Художественное слово"),
        (127, "Хореография"), (128, "Музыка театра и кино"), (129, "Эстрада"), (130, "Народная музыка"), (131, "Современная музыка"),
        (132, "Старинная музыка"), (133, "Молодёжные проекты"), (134, "Спектакль"), (135, "Духовная музыка"),
    };

    /// <summary>
    /// Scenes are registered under a build index and a name. Index 5 gets no scene.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene(0, "Load", LoadingScene);
        Engine.AddScene(1, "MainScene", MainScene);
        Engine.AddScene(2, "LoadBase", ArLoaderScene);
        Engine.AddScene(3, "main", ArCameraScene);
        Engine.AddScene(4, "MainMenu", ArMenuScene);
        Engine.AddScene(6, "WebView", WebViewScene);
    }

    /// <summary>
    /// Every object is built with a RectTransform, and with no parent it stays a root. The parent
    /// is set before SetActive. SetActive(true) on a new object returns at once, so only active
    /// false has any effect: the object and its subtree then become inactive in the hierarchy.
    /// </summary>
    static GameObject Go(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The cast holds because Go always asks for a RectTransform.
    /// </summary>
    static RectTransform Rect(string name, Transform parent, bool active = true) => (RectTransform)Go(name, parent, active).transform;

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        Text t = Go(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Listeners are added in the order given. With none given, the button has no click action.
    /// </summary>
    static Button Btn(string name, Transform parent, params UnityAction[] onClick)
    {
        Button b = Go(name, parent).AddComponent<Button>();
        foreach (UnityAction a in onClick) b.onClick.AddListener(a);
        return b;
    }

    static Slider Bar(string name, Transform parent, bool active = true) => Go(name, parent, active).AddComponent<Slider>();

    /// <summary>
    /// LoadingScreen starts inactive, so its text and ProgressBar are neither printed nor found by
    /// the player until something activates it. The Load component sits on the active Loader and
    /// holds both.
    /// </summary>
    static void LoadingScene()
    {
        Transform canvas = Rect("Canvas", null);
        GameObject screen = Go("LoadingScreen", canvas, false);
        Label("Text", screen.transform, "Загрузка...");
        Load load = Go("Loader", canvas).AddComponent<Load>();
        load.loadingScreen = screen;
        load.ProgressBar = Bar("ProgressBar", screen.transform);
    }

    /// <summary>
    /// Back calls the LoadScene component with sceneName MainScene, which Register gives index 1.
    /// Its loadScreen is a hidden label directly under the canvas, outside the WebView object.
    /// </summary>
    static void WebViewScene()
    {
        Transform canvas = Rect("Canvas", null);
        GameObject page = Go("WebView", canvas);
        page.AddComponent<SampleWebView>();
        LoadScene back = page.AddComponent<LoadScene>();
        back.sceneName = "MainScene";
        back.loadScreen = Label("LoadScreen", canvas, "Загрузка...", false).gameObject;
        Btn("Back", page.transform, back.Load);
    }

    // AR: the datasets are unpacked from the OBB on Android; elsewhere the loaders go on at once.
    static void ArLoaderScene()
    {
        Transform canvas = Rect("Canvas", null);
        GameObject first = Go("LoadFirstBase", canvas);
        // Each loader gets its own slider, created inactive under that loader's object.
        first.AddComponent<LoadFirstBase>().sl = Bar("Slider1", first.transform, false);
        GameObject two = Go("LoadTwoBase", canvas);
        two.AddComponent<LoadTwoBase>().sl = Bar("Slider2", two.transform, false);
    }

    // The AR camera: an image target, not seen yet, with its model; seeing it loads the menu.
    static void ArCameraScene()
    {
        // The target's collider starts disabled. "found ImageTarget" enables it and sends
        // OnBecameVisible to ImageTarget and Model, the active objects of that subtree; Mesh is
        // inactive and gets nothing. VideoController holds the same collider as detectionCollider
        // and is set to load MainMenu, scene 4.
        GameObject target = Go("ImageTarget", null);
        BoxCollider collider = target.AddComponent<BoxCollider>();
        collider.enabled = false;
        GameObject model = Go("Model", target.transform);
        model.AddComponent<IsVisible>();
        Go("Mesh", model.transform, false);
        VideoController video = Go("ARCamera", null).AddComponent<VideoController>();
        video.sceneToLoad = "MainMenu";
        video.detectionCollider = collider;
        video.loadScreen = Label("LoadScreen", Rect("Canvas", null), "Загрузка...", false).gameObject;
    }

    static void ArMenuScene()
    {
        Transform canvas = Rect("Canvas", null);
        GameObject menu = Go("Menu", canvas);
        Buttons buttons = menu.AddComponent<Buttons>();
        // Each panel gets a Show button in Menu and an inactive panel under the canvas holding its
        // text and a Hide button. For example, "tap ShowPhotos" calls Buttons.ShowPhotos.
        GameObject Panel(string name, string text, UnityAction show, UnityAction hide)
        {
            Btn("Show" + name, menu.transform, show);
            GameObject panel = Go(name, canvas, false);
            Label("Text", panel.transform, text);
            Btn("Hide" + name, panel.transform, hide);
            return panel;
        }
        buttons.Photos = Panel("Photos", "Фотографии", buttons.ShowPhotos, buttons.HidePhotos);
        buttons.Contacts = Panel("Contacts", "Контакты", buttons.ShowContacts, buttons.HideContacts);
        buttons.Info = Panel("Info", "Информация", buttons.ShowInfo, buttons.HideInfo);
        buttons.solist = Panel("Solist", "Солисты", buttons.ShowSolist, buttons.Hidesolist);
        Btn("ShowAr", menu.transform, buttons.ShowAr);
    }

    // The concert page of the playbill, a genre or the kids' list.
    class Page
    {
        public GameObject Window;
        public RawImage Image;
        public Text Date, Time, Name, Location, Description;
        public Button Buy, AddWish;
        public RectTransform Photos, Videos;
    }

    /// <summary>
    /// The window starts inactive. Buy and AddWish get no listeners here. Map passes the page's
    /// Location label to GeoClick, and Close passes the window to CloseWindow, both on this
    /// window's own ConcertWindow.
    /// </summary>
    static Page ConcertPage(Transform parent)
    {
        var p = new Page { Window = Go("ConcerteWindow", parent, false) };
        Transform w = p.Window.transform;
        ConcertWindow cw = p.Window.AddComponent<ConcertWindow>();
        p.Image = Go("Image", w).AddComponent<RawImage>();
        p.Name = Label("Name", w);
        p.Date = Label("Date", w);
        p.Time = Label("Time", w);
        p.Location = Label("Location", w);
        p.Description = Label("Description", w);
        p.Photos = Rect("Photos", w);
        p.Videos = Rect("Videos", w);
        p.Buy = Btn("BuyTikket", w);
        p.AddWish = Btn("AddWishList", w);
        Btn("Map", w, () => cw.GeoClick(p.Location));
        Btn("Close", w, () => cw.CloseWindow(p.Window));
        return p;
    }

    /// <summary>
    /// Canvas children are created, and so printed, in this order: Prefabs, App, Scene1, Panel2,
    /// BottomBar, Scene3, Scene4, Scene6, KidPanel, IzmenenAfisha.
    /// </summary>
    static void MainScene()
    {
        Transform canvas = Rect("Canvas", null);

        // Templates of the list items: inactive in the scene, cloned by the scripts.
        Transform prefabs = Rect("Prefabs", canvas, false);
        // ConcertItem is the single item template for the playbill, its wish list, the genre list
        // and the kids' list. Because it sits inside the inactive Prefabs, its buttons are never
        // found by the player's tap.
        GameObject item = Go("ConcertItem", prefabs);
        ConcertDataPrefab data = item.AddComponent<ConcertDataPrefab>();
        data.PrefConcertName = Label("ConcertName", item.transform);
        data.PrefDate = Label("Date", item.transform);
        data.PrefPlaceText = Label("PlaceText", item.transform);
        data.PrefArtists = Label("Artists", item.transform);
        data.PrefOpenConcerte = Btn("OpenConcerte", item.transform);
        data.PrefBuyTikket = Btn("BuyTikket", item.transform);
        data.PrefAddWish = Btn("AddWishList", item.transform);
        data.DeleteWishBtn = Btn("DeleteWishList", item.transform);
        GameObject photo = Go("Photo", prefabs);
        RawImage photoImage = photo.AddComponent<RawImage>();
        photo.AddComponent<LayoutElement>();
        Button video = Btn("Video", prefabs);
        GameObject abonement = Go("AbonementItem", prefabs);
        Go("MainImage", abonement.transform).AddComponent<RawImage>();
        Label("Name", abonement.transform);
        Btn("MainButton", abonement.transform);
        GameObject change = Go("ChangeItem", prefabs);
        Label("DateText", change.transform);
        Label("Comment", change.transform);
        GameObject moda = Go("ModnayaItem", prefabs);
        Label("Name", moda.transform);
        Go("Photo", moda.transform).AddComponent<RawImage>();
        Btn("OpenModClassica", moda.transform);

        GameObject app = Go("App", canvas);
        app.AddComponent<loader>();
        app.AddComponent<Connected>();

        // 1: home page.
        GameObject scene1 = Go("Scene1", canvas);
        FivePanelScroll home = scene1.AddComponent<FivePanelScroll>();
        home.load = Label("load", scene1.transform, "Загрузка...").gameObject;
        home.load1 = Label("load1", scene1.transform, "Загрузка...").gameObject;
        // Ten HomeConcert buttons, each carrying a RawImage and a Place label, fill
        // FivePanelScroll's img and PlaceTxt fields in order.
        var images = new RawImage[10];
        var places = new Text[10];
        // Panel2 and its Concert are made before the home buttons because their lambdas capture
        // concert, which C# requires to be assigned at that point.
        GameObject panel2 = Go("Panel2", canvas, false);
        Concert concert = panel2.AddComponent<Concert>();
        for (int i = 0; i < 10; i++)
        {
            // Each pass gets its own copy of the index; otherwise every lambda would share i and
            // pass 10 after the loop. "tap HomeConcert 3" calls OpenConcerteFromMainPage(2).
            int n = i;
            Button b = Btn("HomeConcert", scene1.transform, () => concert.OpenConcerteFromMainPage(n));
            images[i] = b.gameObject.AddComponent<RawImage>();
            places[i] = Label("Place", b.transform);
        }
        (home.img1, home.img2, home.img3, home.img4, home.img5, home.img6, home.img7, home.img8, home.img9, home.img10) =
            (images[0], images[1], images[2], images[3], images[4], images[5], images[6], images[7], images[8], images[9]);
        (home.PlaceTxt1, home.PlaceTxt2, home.PlaceTxt3, home.PlaceTxt4, home.PlaceTxt5, home.PlaceTxt6, home.PlaceTxt7, home.PlaceTxt8, home.PlaceTxt9, home.PlaceTxt10) =
            (places[0], places[1], places[2], places[3], places[4], places[5], places[6], places[7], places[8], places[9]);

        GameObject info = Go("InfoPanel", scene1.transform, false);
        info.AddComponent<EscapeBtn>();
        Label("Text", info.transform, "Концертные залы филармонии");
        GameObject map = Go("Map", info.transform);
        map.AddComponent<RawImage>();
        GoogleApi google = map.AddComponent<GoogleApi>();
        (google.lat, google.lon, google.scale) = (55.0000001f, 61.0000001f, 1);

        // Inactive under Scene1 like InfoPanel. The moda template from Prefabs is handed to
        // ModnayaClassica as its prefab, with Content as its container.
        GameObject modaPanel = Go("ModnayaClassica", scene1.transform, false);
        modaPanel.AddComponent<EscapeBtn>();
        ModnayaClassica modnaya = modaPanel.AddComponent<ModnayaClassica>();
        Label("Head", modaPanel.transform, "Модная классика");
        modnaya.content = Rect("Content", modaPanel.transform);
        modnaya.prefab = (RectTransform)moda.transform;

        // 2: playbill.
        Transform p2 = panel2.transform;
        // Head switches between HeadDefault and HeadSearch through HeadCalendare. The search field
        // is held by both the header and Concert, and every change of its text reaches
        // Concert.Search through onValueChanged.
        GameObject head = Go("Head", p2);
        HeadCalendare header = head.AddComponent<HeadCalendare>();
        header.HeadDefault = Go("HeadDefault", head.transform);
        Label("Title", header.HeadDefault.transform, "Афиша");
        Btn("SearchOpen", header.HeadDefault.transform, header.Search);
        header.HeadSearch = Go("HeadSearch", head.transform, false);
        header.input = concert.SearchInput = Go("SearchInput", header.HeadSearch.transform).AddComponent<InputField>();
        concert.SearchInput.onValueChanged.AddListener(concert.Search);
        Btn("SearchClose", header.HeadSearch.transform, header.Default);
        Transform months = Rect("Months", p2);
        Btn("AllMonths", months, concert.ResetMonth);
        var monthTexts = new Text[12];
        // Twelve month buttons are labelled with the current month and the next eleven, named in
        // the current culture, which Program sets to ru-RU. n keeps each lambda's own index, so
        // the first button passes 0. The fields run one above the index: btnMonth2 holds label 0
        // and btnMonth13 holds label 11.
        for (int i = 0; i < 12; i++)
        {
            int n = i;
            monthTexts[i] = Label("Label", Btn("Month", months, () => concert.MonthFilterChanged(n)).transform,
                DateTime.Now.AddMonths(i).ToString("MMMM", CultureInfo.CurrentCulture));
        }
        (concert.btnMonth2, concert.btnMonth3, concert.btnMonth4, concert.btnMonth5, concert.btnMonth6, concert.btnMonth7) =
            (monthTexts[0], monthTexts[1], monthTexts[2], monthTexts[3], monthTexts[4], monthTexts[5]);
        (concert.btnMonth8, concert.btnMonth9, concert.btnMonth10, concert.btnMonth11, concert.btnMonth12, concert.btnMonth13) =
            (monthTexts[6], monthTexts[7], monthTexts[8], monthTexts[9], monthTexts[10], monthTexts[11]);
        // "choose HallFilter N" sets this dropdown's value, which is wired to
        // Concert.FilterChanged through onValueChanged.
        concert.SearchFilter = Go("HallFilter", p2).AddComponent<Dropdown>();
        concert.SearchFilter.onValueChanged.AddListener(concert.FilterChanged);
        concert.mainScroll = Go("Scroll", p2).AddComponent<Scrollbar>();
        concert.content = Rect("Content", p2);
        concert.concerteNotFoundPanel = Label("NotFound", p2, "Концерты не найдены", false).gameObject;
        // Both fields hold ConcertItem, the same template with its DeleteWishList button.
        concert.prefab = concert.prefabWish = (RectTransform)item.transform;
        concert.ImgPrefab = photoImage;
        concert.VideoPrefab = video;
        concert.Panel1 = scene1;
        concert.Panel2 = panel2;
        // The playbill's own concert window, under Panel2, with an EscapeBtn on the window.
        Page page = ConcertPage(p2);
        page.Window.AddComponent<EscapeBtn>();
        (concert.ConcerteWindow, concert.cpImage, concert.cpDate, concert.cpTime, concert.cpName, concert.cpLocation, concert.cpDescription) =
            (page.Window, page.Image, page.Date, page.Time, page.Name, page.Location, page.Description);
        (concert.cpBuyTikket, concert.cpAddWishList, concert.PhotoPanel, concert.VideoPanel) = (page.Buy, page.AddWish, page.Photos, page.Videos);
        GameObject wish = Go("WishPanel", p2, false);
        Label("Head", wish.transform, "Избранное");
        // contentWish and RectWishPanel are the same WishList rect. GenrePanel later gets this
        // same contentWish, so both lists share one wish container.
        concert.contentWish = concert.RectWishPanel = Rect("WishList", wish.transform);
        Btn("Delete", wish.transform, concert.Delete);
        concert.WishPanel = wish;

        // Bottom bar: the selected and plain look of each button.
        GameObject barObject = Go("BottomBar", canvas);
        BottomBar bar = barObject.AddComponent<BottomBar>();
        // Six tabs, Btn1 to Btn6, each with a None and a Selected child. All None children start
        // active, but only Btn1Selected does, which marks the first tab.
        var none = new GameObject[6];
        var selected = new GameObject[6];
        var tabs = new Button[6];
        for (int i = 0; i < 6; i++)
        {
            tabs[i] = Btn("Btn" + (i + 1), barObject.transform);
            none[i] = Go("Btn" + (i + 1) + "None", tabs[i].transform);
            selected[i] = Go("Btn" + (i + 1) + "Selected", tabs[i].transform, i == 0);
        }
        (bar.Btn1None, bar.Btn2None, bar.Btn3None, bar.Btn4None, bar.Btn5None, bar.Btn6None) = (none[0], none[1], none[2], none[3], none[4], none[5]);
        (bar.Btn1Selected, bar.Btn2Selected, bar.Btn3Selected, bar.Btn4Selected, bar.Btn5Selected, bar.Btn6Selected) =
            (selected[0], selected[1], selected[2], selected[3], selected[4], selected[5]);
        (bar.Scene1, bar.Scene2, bar.InfoPanel, bar.ModnayaClassica, bar.WishPanel) = (scene1, panel2, info, modaPanel, wish);

        // 3: genres.
        GameObject scene3 = Go("Scene3", canvas, false);
        // Set to null first because a lambda can't capture an unassigned local. The Genre lambdas
        // read genre when clicked, and by then it holds the GenrePanel added below.
        GenrePanel genre = null;
        foreach (var (id, name) in Genres)
        {
            Label("Label", Btn("Genre", scene3.transform, () => genre.Genre(id)).transform, name);
        }
        GameObject concerts = Go("ConcertsPanel", scene3.transform, false);
        genre = concerts.AddComponent<GenrePanel>();
        // GenreEscapeBtn gets the third tab's look, Btn3Selected and Btn3None.
        GenreEscapeBtn genreEscape = concerts.AddComponent<GenreEscapeBtn>();
        (genreEscape.Select1, genreEscape.None1) = (selected[2], none[2]);
        genre.ConcertsPanel = concerts;
        genre.HeadGenreText = Label("HeadGenre", concerts.transform);
        genre.mainScroll = Go("Scroll", concerts.transform).AddComponent<Scrollbar>();
        genre.content = Rect("Content", concerts.transform);
        genre.concerteNotFoundPanel = Label("NotFound", concerts.transform, "Концерты не найдены", false).gameObject;
        (genre.prefab, genre.contentWish, genre.ImgPrefab, genre.VideoPrefab) = ((RectTransform)item.transform, concert.contentWish, photoImage, video);
        page = ConcertPage(concerts.transform);
        // This window gets EscapeGenreConcert, which is given both the genre list panel and the
        // window. The other concert windows get an EscapeBtn instead.
        EscapeGenreConcert genreWindowEscape = page.Window.AddComponent<EscapeGenreConcert>();
        (genreWindowEscape.GenrePanel, genreWindowEscape.Concert) = (concerts, page.Window);
        (genre.ConcerteWindow, genre.cpImage, genre.cpDate, genre.cpTime, genre.cpName, genre.cpLocation, genre.cpDescription) =
            (page.Window, page.Image, page.Date, page.Time, page.Name, page.Location, page.Description);
        (genre.cpBuyTikket, genre.cpAddWishList, genre.PhotoPanel, genre.VideoPanel) = (page.Buy, page.AddWish, page.Photos, page.Videos);
        // The bar receives each section's panel only once that section is built.
        bar.Scene3 = scene3;

        // 4: season tickets.
        GameObject scene4 = Go("Scene4", canvas, false);
        AbonementPanel abonements = scene4.AddComponent<AbonementPanel>();
        abonements.content = Rect("Content", scene4.transform);
        abonements.prefab = (RectTransform)abonement.transform;
        // AbonementPage starts inactive. Its Close button hides the page directly rather than
        // through a script.
        abonements.AbonementPage = Go("AbonementPage", scene4.transform, false);
        abonements.AbonementPage.AddComponent<EscapeBtn>();
        abonements.ShowName = Label("Name", abonements.AbonementPage.transform);
        abonements.ShowLocation = Label("Location", abonements.AbonementPage.transform);
        abonements.ShowDesc = Label("Description", abonements.AbonementPage.transform);
        Btn("Close", abonements.AbonementPage.transform, () => abonements.AbonementPage.SetActive(false));
        bar.Scene4 = scene4;

        // 6: sign-in and the account page.
        GameObject scene6 = Go("Scene6", canvas, false);
        // Login and Password are the targets of "type Login …" and "type Password …". The error
        // label and AccountPage start hidden.
        EnterAccount account = scene6.AddComponent<EnterAccount>();
        account.inputLogin = Go("Login", scene6.transform).AddComponent<InputField>();
        account.InputPassword = Go("Password", scene6.transform).AddComponent<InputField>();
        Btn("Enter", scene6.transform, account.GetLogin);
        Btn("Forgot", scene6.transform, account.ForgotPswrd);
        Btn("Registration", scene6.transform, account.Registration);
        account.errorLogin = Label("ErrorLogin", scene6.transform, "Неверный e-mail или пароль", false).gameObject;
        account.AccountPage = Go("AccountPage", scene6.transform, false);
        account.AccountPage.AddComponent<EscapeBtn>();
        account.TextName = Label("Greeting", account.AccountPage.transform);
        bar.Scene6 = scene6;

        // Kids' concerts.
        GameObject kids = Go("KidPanel", canvas, false);
        // KidPanel has no tab; only the Kids entry of the home menu opens it. Its page's AddWish
        // button goes to the field btn.
        KidPanel kid = kids.AddComponent<KidPanel>();
        kid.mainScroll = Go("Scroll", kids.transform).AddComponent<Scrollbar>();
        kid.content = Rect("Content", kids.transform);
        kid.concerteNotFoundPanel = Label("NotFound", kids.transform, "Концерты не найдены", false).gameObject;
        (kid.prefab, kid.ImgPrefab, kid.VideoPrefab) = ((RectTransform)item.transform, photoImage, video);
        page = ConcertPage(kids.transform);
        page.Window.AddComponent<EscapeBtn>();
        (kid.ConcerteWindow, kid.cpImage, kid.cpDate, kid.cpTime, kid.cpName, kid.cpLocation, kid.cpDescription) =
            (page.Window, page.Image, page.Date, page.Time, page.Name, page.Location, page.Description);
        (kid.cpBuyTikket, kid.btn, kid.PhotoPanel, kid.VideoPanel) = (page.Buy, page.AddWish, page.Photos, page.Videos);

        // Playbill changes.
        GameObject changes = Go("IzmenenAfisha", canvas, false);
        changes.AddComponent<EscapeBtn>();
        IzmeneniaAfishaLoad izmen = changes.AddComponent<IzmeneniaAfishaLoad>();
        // thisWindow is the panel itself. Content already holds TopPanel, HeadText and Text, and
        // ChangeItem is its template.
        izmen.thisWindow = changes;
        izmen.content = Rect("Content", changes.transform);
        Go("TopPanel", izmen.content);
        Label("HeadText", izmen.content, "Изменения в афише");
        Label("Text", izmen.content);
        izmen.prefab = (RectTransform)change.transform;
        Btn("Close", changes.transform, izmen.CloseWindow);
        bar.IzmenenAfisha = changes;

        // Home page entries and the bottom bar's buttons.
        Transform menu = Rect("Menu", scene1.transform);
        // Built last because its listeners come from the bar, izmen, modnaya, concert and kid made
        // above. Entries with two actions add the bar's switch first and the list's FirstClick
        // second. Kids activates KidPanel itself before kid.FirstClick.
        Btn("Info", menu, bar.ClickBtnInfo);
        Btn("Changes", menu, bar.Izmenenia, izmen.FirstClick);
        Btn("Moda", menu, bar.Moda, modnaya.FirstClick);
        Btn("Genres", menu, bar.Genre);
        Btn("WishList", menu, bar.WishList, concert.ShowWishList);
        Btn("Kids", menu, () => kids.SetActive(true), kid.FirstClick);
        // Account shows Scene6 directly, not through the bar's sixth-tab handler.
        Btn("Account", menu, () => scene6.SetActive(true));
        // Tab i+1 calls bar.ClickBtn(i+1). Tabs 2 and 4 then also call FirstClick on Concert and
        // on AbonementPanel.
        tabs[0].onClick.AddListener(bar.ClickBtn1);
        tabs[1].onClick.AddListener(bar.ClickBtn2);
        tabs[1].onClick.AddListener(concert.FirstClick);
        tabs[2].onClick.AddListener(bar.ClickBtn3);
        tabs[3].onClick.AddListener(bar.ClickBtn4);
        tabs[3].onClick.AddListener(abonements.FirstClick);
        tabs[4].onClick.AddListener(bar.ClickBtn5);
        tabs[5].onClick.AddListener(bar.ClickBtn6);
    }
}
