/*
 * Drives the app's player with text commands and checks the rendered screen text, the console
 * output and saved preferences against concert data fetched straight from the site's API. Each
 * test opens its own Session, whose constructor starts the player on the main scene. It then sends
 * taps, typed text and keys through Do, and reads named parts of the screen with Block and the
 * concert names in them with Names. Expected lists come from All, fetched once for the class, so
 * they have the same content and order as the data the app loads.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Session;

// One test a job of the app, through the scenes as the player builds them, then the error paths.
public class AppTests
{
    /// <summary>
    /// Fetched once, when the class is first used, and always from Session.Web, even in tests whose
    /// Session talks to another address; every expectation is built from the site's unchanged
    /// answer, in its own order.
    /// </summary>
    static readonly List<Event> All = Concerts();
    /// <summary>
    /// Compares both the month and the year of the start with today shifted by months, so offset 1
    /// taken in the last month of a year means month 1 of the next year, not month 1 of this year.
    /// </summary>
    static bool InMonth(Event e, int months) => e.Start.Month == DateTime.Now.AddMonths(months).Month && e.Start.Year == DateTime.Now.AddMonths(months).Year;
    /// <summary>
    /// Keeps the API order, because the tests compare these lists to the screen with Assert.Equal,
    /// where order counts.
    /// </summary>
    static List<string> NamesWhere(Func<Event, bool> f) => All.Where(f).Select(e => e.Name).ToList();

    [Fact]
    public void LoadingScreenShowsProgressThenTheMainScene()
    {
        // The scene table and engine state are reset so the test starts from scene 0, the loading
        // scene, and not from wherever an earlier test left the player.
        Scenes.Register();
        Engine.Reset();
        Engine.LoadScene(0);
        // Looked up before any frame, so bar still points at the loading scene's slider after the
        // engine switches to MainScene.
        Slider bar = Find<Slider>();
        // The first frame must make the bar visible, and the second must leave it at 0.9 with
        // MainScene active, so loading takes exactly these two frames.
        Engine.Frame();
        Assert.True(bar.gameObject.activeInHierarchy);
        Engine.Frame();
        Assert.Equal(0.9f, bar.value);
        Assert.Equal("MainScene", Engine.SceneName);
    }

    [Fact]
    public void HomePageShowsTenComingConcertsAndOpensOne()
    {
        using var s = new Session();
        string home = s.Block("Scene1");
        // Each home entry renders as one line with its picture at 320x200, so counting those lines
        // counts the entries whose image has loaded.
        Assert.Equal(10, home.Split('\n').Count(l => l.Contains("[HomeConcert] (320x200)")));
        // The expected place text follows a two-way choice on the first concert's hall: hall 6
        // gets one name and any other hall gets the other.
        Assert.Contains("Place: " + (All[0].Hall == 6 ? "Концертный зал им. С. С. Прокофьева" : "Зал органной и камерной музыки «Родина»"), home);
        // Taps are 1-based, so the third home entry is All[2].
        s.Do("tap HomeConcert 3");
        Assert.Contains("Name: " + All[2].Name, s.Block("ConcerteWindow"));
        // The concert window opened from home must carry no Image entry.
        Assert.DoesNotContain("Image", s.Block("ConcerteWindow"));
    }

    [Fact]
    public void PlaybillShowsTheFirstMonthWithConcertsEachMonthAllMonthsAndAHall()
    {
        using var s = new Session();
        s.Do("tap Btn2");
        // The playbill opens on the first month, among offsets 0 to 11, that has any concert; if
        // none of those twelve months has a concert, First throws and the test fails.
        int first = Enumerable.Range(0, 12).First(m => All.Any(e => InMonth(e, m)));
        Assert.Equal(NamesWhere(e => InMonth(e, first)), Names(s.Block("Panel2/Content")));
        Assert.Contains("Btn2Selected", s.Block("BottomBar"));
        // Month buttons are 1-based from the current month, so Month 2 is offset 1.
        s.Do("tap Month 2");
        Assert.Equal(NamesWhere(e => InMonth(e, 1)), Names(s.Block("Panel2/Content")));
        s.Do("tap AllMonths");
        Assert.Equal(NamesWhere(e => true), Names(s.Block("Panel2/Content")));
        // HallFilter option 2 stands for hall 3 and option 1 for hall 6, as the expectations here
        // and below show.
        s.Do("choose HallFilter 2");
        Assert.Equal(NamesWhere(e => e.Hall == 3), Names(s.Block("Panel2/Content")));
        // The hall and month filters combine: here hall 6 in offset 2, which is chosen by Month 3.
        s.Do("choose HallFilter 1", "tap Month 3");
        Assert.Equal(NamesWhere(e => e.Hall == 6 && InMonth(e, 2)), Names(s.Block("Panel2/Content")));
    }

    [Fact]
    public void PlaybillGoesToTheNextMonthWhenThisOneHasNoConcertOfTheHall()
    {
        using var s = new Session();
        s.Do("tap Btn2", "choose HallFilter 2");
        // Holds only while the site has no hall-3 concert this month: the list then moves to next
        // month, and the Months block marks that month's name with double asterisks.
        Assert.Equal(NamesWhere(e => e.Hall == 3 && InMonth(e, 1)), Names(s.Block("Panel2/Content")));
        // ToString formats the month name with the ru-RU culture set by the Session constructor.
        Assert.Contains("**" + DateTime.Now.AddMonths(1).ToString("MMMM") + "**", s.Block("Months"));
    }

    [Fact]
    public void SearchModeFiltersByNameAndDefaultClearsTheSearchText()
    {
        using var s = new Session();
        // The search is typed in capitals, while the expected list lowercases the names, so the
        // matching must ignore case.
        s.Do("tap Btn2", "tap AllMonths", "tap SearchOpen", "type SearchInput ОРГАН");
        Assert.Contains("HeadSearch", s.Screen);
        Assert.Equal(NamesWhere(e => e.Name.ToLower().Contains("орган")), Names(s.Block("Panel2/Content")));
        s.Do("tap SearchClose");
        // Closing the search must also empty the input field, not only swap the header back.
        Assert.Equal("", Find<HeadCalendare>().input.text);
        Assert.Contains("HeadDefault", s.Screen);
        Assert.Equal(NamesWhere(e => true), Names(s.Block("Panel2/Content")));
        // A text that matches nothing gives an empty list and shows the not-found message instead.
        s.Do("tap SearchOpen", "type SearchInput нет такого концерта");
        Assert.Empty(Names(s.Block("Panel2/Content")));
        Assert.Contains("NotFound: Концерты не найдены", s.Screen);
    }

    [Fact]
    public void ConcertPageShowsTheConcertAndOpensTicketsVideoAndMap()
    {
        using var s = new Session();
        s.Do("tap Btn2", "tap AllMonths", "tap OpenConcerte 1");
        string page = s.Block("ConcerteWindow");
        Event e = All[0];
        Assert.Contains("Name: " + e.Name, page);
        // Date holds the two-digit day followed by a space; whatever follows the space is not
        // checked.
        Assert.Contains("Date: " + e.Start.ToString("dd") + " ", page);
        Assert.Contains("Time: " + e.Start.ToString("HH:mm"), page);
        Assert.Contains("Location: Концертный зал им. С. С. Прокофьева", page);
        // The two parts of the description are expected run together, with no separator between
        // the orchestra and the conductor.
        Assert.Contains("Description: Академический симфонический оркестрДирижёр Иван Петров", page);
        Assert.Contains("Photo (320x200)", page);
        // Buying switches to the WebView scene and prints the ticket address built from the
        // concert's Id.
        s.Do("tap ConcerteWindow/BuyTikket");
        Assert.Equal("WebView", Engine.SceneName);
        Assert.Contains("OpenURL: https://concerthall.example/component/rseventspro/event/" + e.Id + ".html", s.Printed);
        // Back from each opened link returns to the main scene, so the playbill, all months and
        // the first concert are opened again before each link.
        s.Do("tap Back", "tap Btn2", "tap AllMonths", "tap OpenConcerte 1", "tap Video");
        Assert.Contains("OpenURL: https://www.youtube.com/embed/v1001", s.Printed);
        s.Do("tap Back", "tap Btn2", "tap AllMonths", "tap OpenConcerte 1", "tap Map");
        Assert.Contains("OpenURL: https://www.google.ru/maps/place/ул.+Примерная,+2/", s.Printed);
        s.Do("tap Back", "tap Btn2", "tap AllMonths", "tap OpenConcerte 1", "tap Close");
        // After Close the window no longer appears on the screen, so Block finds nothing and
        // returns an empty string.
        Assert.Equal("", s.Block("ConcerteWindow"));
    }

    [Fact]
    public void WishListAddsFromListsAndPageShowsDeletesAndClears()
    {
        using var s = new Session();
        // The first entry is tapped by path and the second entry twice; the repeated tap adds
        // nothing, so the saved key holds two entries, each followed by a comma.
        s.Do("tap Btn2", "tap AllMonths", "tap Panel2/Content/ConcertItem/AddWishList", "tap AddWishList 2", "tap AddWishList 2");
        Assert.Equal("0,1,", PlayerPrefs.GetString("IDS"));
        // Adds the third concert from its own page and the first concert of genre 8 from the genre
        // list, so the wish list gathers concerts from three places.
        s.Do("tap OpenConcerte 3", "tap ConcerteWindow/AddWishList", "tap Btn3", "tap Genre 8", "tap AddWishList 1");
        s.Do("tap Btn1", "tap WishList");
        // Genre 8 lists the concerts of the /Genre answer for GenreId 125, as the genre test also
        // assumes; the first of them is the fourth wish.
        List<string> ids = Concerts("/Genre", "GenreId", "125").Select(g => g.Id).ToList();
        // The wish list keeps the order in which the concerts were added.
        Assert.Equal(new[] { All[0].Name, All[1].Name, All[2].Name, All.First(e => e.Id == ids[0]).Name }, Names(s.Block("WishList")));
        // Building the list again from the component must not duplicate entries; the "screen"
        // command reads the rebuilt screen into Screen once the engine is idle.
        Find<Concert>().ShowWishList();
        Engine.RunUntilIdle();
        s.Do("screen");
        Assert.Equal(new[] { All[0].Name, All[1].Name, All[2].Name, All.First(e => e.Id == ids[0]).Name }, Names(s.Block("WishList")));
        s.Do("tap WishList/WishContent/DeleteWishList");
        // Deleting the first wish may reorder the rest, so both sides are sorted before they are
        // compared.
        Assert.Equal(new[] { All[1].Name, All[2].Name, All.First(e => e.Id == ids[0]).Name }.Order(), Names(s.Block("WishList")).Order());
        // Delete clears the whole list, which is still empty when it is opened again from the home
        // page.
        s.Do("tap Delete", "tap Btn1", "tap WishList");
        Assert.Empty(Names(s.Block("WishList")));
    }

    [Fact]
    public void ReminderIsSentOnlyForAConcertThreeDaysOrMoreAway()
    {
        using var s = new Session();
        s.Do("tap Btn2", "tap AllMonths");
        // near is the first concert less than 72 hours away and far the first more than 80 hours
        // away; a concert between 72 and 80 hours away is picked as neither.
        int near = All.FindIndex(e => e.Start < DateTime.Now.AddHours(72)), far = All.FindIndex(e => e.Start > DateTime.Now.AddHours(80));
        s.Do("tap AddWishList " + (near + 1));
        Assert.DoesNotContain("Notification", s.Printed);
        s.Do("tap AddWishList " + (far + 1));
        // The notification is scheduled 72 hours before the start and shown as a ru-RU short date,
        // in the form dd.MM.yyyy.
        Assert.Contains("Notification [Default Channel] " + All[far].Start.AddHours(-72).ToString("dd.MM.yyyy"), s.Printed);
        Assert.Contains("Просили напомнить. " + All[far].Start.ToString("dd") + " ", s.Printed);
        Assert.Contains("состоится концерт " + All[far].Name, s.Printed);

        // A second session is opened while the first is still alive; the using statements dispose
        // the later one first, so each session restores the console writer it captured.
        using var english = new Session();
        // Set after the constructor, which forces ru-RU, so the player runs in en-US and the date
        // appears in that culture's short form "d".
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
        english.Do("tap Btn2", "tap AllMonths", "tap AddWishList " + (far + 1));
        Assert.Contains("Notification [Default Channel] " + All[far].Start.AddHours(-72).ToString("d"), english.Printed);
    }

    [Fact]
    public void GenresShowTheirConcertsOnlyNotFoundWhenEmptyAndTheBackKey()
    {
        using var s = new Session();
        s.Do("tap Btn3");
        // Scene 3 shows eighteen genre tiles.
        Assert.Equal(18, s.Block("Scene3").Split('\n').Count(l => l.Contains("[Genre]")));
        s.Do("tap Genre 8");
        List<string> ids = Concerts("/Genre", "GenreId", "125").Select(g => g.Id).ToList();
        Assert.Contains("HeadGenre: ОРГАН", s.Screen);
        // Only the concerts whose Id appears in the /Genre answer are listed, in the API order.
        Assert.Equal(NamesWhere(e => ids.Contains(e.Id)), Names(s.Block("ConcertsPanel/Content")));
        s.Do("tap OpenConcerte 1");
        // Two raw Escape presses with a frame between them, then RunUntilIdle and "screen" to read
        // the result: the concert window is gone while ConcertsPanel stays on screen.
        Input.Press(KeyCode.Escape);
        Engine.Frame();
        Input.Press(KeyCode.Escape);
        Engine.RunUntilIdle();
        s.Do("screen");
        Assert.Equal("", s.Block("ConcertsPanel/ConcerteWindow"));
        Assert.Contains("ConcertsPanel", s.Screen);
        // One more escape closes the genre panel itself.
        s.Do("key escape");
        Assert.Equal("", s.Block("ConcertsPanel"));
        // Genre 9 has no concerts, so its panel shows only the not-found message.
        s.Do("tap Genre 9");
        Assert.Contains("HeadGenre: ХУДОЖЕСТВЕННОЕ СЛОВО", s.Screen);
        Assert.Empty(Names(s.Block("ConcertsPanel")));
        Assert.Contains("NotFound: Концерты не найдены", s.Block("ConcertsPanel"));
    }

    [Fact]
    public void KidsConcertsAreTheOnesTheKidsPageLinks()
    {
        using var s = new Session();
        s.Do("tap Kids");
        // Only the two concerts that the kids page links are listed, in this order.
        Assert.Equal(new[] { "Сказка о царе Салтане", "Щелкунчик для детей" }, Names(s.Block("KidPanel/Content")));
        s.Do("tap OpenConcerte 2");
        Assert.Contains("Name: Щелкунчик для детей", s.Block("KidPanel/ConcerteWindow"));
        // The same concert is added from its window and again from the list; two escapes then
        // close the window and the kids panel before the wish list is opened.
        s.Do("tap KidPanel/ConcerteWindow/AddWishList", "tap AddWishList 2", "key escape", "key escape", "tap WishList");
        // The double add leaves a single wish, and its reminder is printed.
        Assert.Equal(new[] { "Щелкунчик для детей" }, Names(s.Block("WishList")));
        Assert.Contains("состоится концерт Щелкунчик для детей", s.Printed);
    }

    [Fact]
    public void SeasonTicketsAndATicketsPage()
    {
        using var s = new Session();
        s.Do("tap Btn4");
        // The newline after the name shows that it is the whole value.
        Assert.Contains("Name: Абонемент №1\n", s.Block("Scene4/Content"));
        s.Do("tap MainButton 2");
        string page = s.Block("AbonementPage");
        // The location keeps its italic rich-text tags.
        Assert.Contains("Location: <i>Зал органной и камерной музыки «Родина»</i>", page);
        Assert.Contains("Description: Бах и его современники", page);
    }

    [Fact]
    public void PlaybillChangesListDateAndTextAndClose()
    {
        using var s = new Session();
        s.Do("tap Changes");
        string changes = s.Block("IzmenenAfisha");
        // The date is written as the day and the month in words, and the time is shown in italics.
        Assert.Contains("DateText: 20 декабря\n", changes);
        Assert.Contains("<i>19:00</i>", changes);
        Assert.Contains("Comment: <b>Вечер романса</b>", changes);
        Assert.Contains("Comment: Замена солиста", changes);
        Assert.Contains("HeadText: Изменения в афише", changes);
        // Close is tapped by path, so the Close inside IzmenenAfisha is the one used and not any
        // other.
        s.Do("tap IzmenenAfisha/Close");
        Assert.Equal("", s.Block("IzmenenAfisha"));
    }

    [Fact]
    public void ModnayaClassicaOpensThePdfOfEachArticle()
    {
        using var s = new Session();
        s.Do("tap Moda");
        // Three article entries are shown; the first and the third are opened.
        Assert.Equal(3, s.Block("ModnayaClassica").Split('\n').Count(l => l.Contains("[OpenModClassica]")));
        s.Do("tap OpenModClassica 1", "tap OpenModClassica 3");
        Assert.Contains("OpenURL: https://concerthall.example/images/content/Modnaya-classica/molodaya-classica-9.pdf", s.Printed);
        Assert.Contains("OpenURL: https://concerthall.example/images/content/Modnaya-classica/modnaya-classica-11.pdf", s.Printed);
    }

    [Fact]
    public void SignInWithTheSampleUserAndAnUnknownEmail()
    {
        using var s = new Session();
        // An unknown email, even with a password, gives the login error.
        s.Do("tap Account", "type Login nobody@example.com", "type Password concert2026", "tap Enter");
        Assert.Contains("ErrorLogin", s.Block("Scene6"));
        // Only the email is typed again; the password stays in its field.
        s.Do("type Login anna@example.com", "tap Enter");
        Assert.DoesNotContain("ErrorLogin", s.Block("Scene6"));
        // The greeting uses the user's first name.
        Assert.Contains("Greeting: Салам, Анна", s.Block("Scene6/AccountPage"));
        s.Do("tap Forgot", "tap Registration");
        Assert.Contains("OpenURL: https://concerts.example/login.html?view=reset", s.Printed);
        Assert.Contains("OpenURL: https://concerts.example/component/users/?view=registration", s.Printed);
    }

    [Fact]
    public void BottomBarButtonsAndEntriesShowTheirPanels()
    {
        using var s = new Session();
        // Each button must leave its panel with some content, and each tap acts on the screen the
        // previous tap left.
        foreach (var (tap, shown) in new[] { ("Info", "InfoPanel"), ("Btn3", "Scene3"), ("Btn4", "Scene4"), ("Btn1", "Scene1") })
        {
            s.Do("tap " + tap);
            Assert.NotEqual("", s.Block(shown));
        }
        s.Do("tap Moda");
        Assert.NotEqual("", s.Block("ModnayaClassica"));
        // Genres, tapped from the articles panel, closes that panel and brings back the home
        // scene.
        s.Do("tap Genres");
        Assert.Equal("", s.Block("ModnayaClassica"));
        Assert.NotEqual("", s.Block("Scene1"));
        // Btn6 leaves the main scene for the WebView scene and prints its page address.
        s.Do("tap Btn6");
        Assert.Equal("WebView", Engine.SceneName);
        Assert.Contains("OpenURL: https://concerthall.example/index.php?option=com_content&view=article&id=184", s.Printed);
    }

    [Fact]
    public void HallInfoLoadsTheMapAndPinchZoomLoadsItAgain()
    {
        // The Site forwards requests to the API and records every path asked, so the map request
        // can be checked.
        using var site = new Site();
        using var s = new Session(site.Address);
        s.Do("tap Info");
        Assert.Contains("Map (320x200)", s.Block("InfoPanel"));
        GoogleApi map = Find<GoogleApi>();
        // The texture is cleared so that a texture present after the pinch proves the map was
        // loaded again.
        map.img.texture = null;
        s.Do("pinch out");
        // Pinching out raises the zoom above 14.
        Assert.True(map.zoom > 14f);
        Assert.NotNull(map.img.texture);
        // The expected zoom is formatted with the invariant culture because the session's ru-RU
        // culture would write a comma; the last staticmap request must carry the new zoom.
        Assert.Contains("center=55,61&zoom=" + map.zoom.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&", site.Asked.Last(a => a.Contains("staticmap")));
        s.Do("pinch in");
        // Pinching in brings the zoom back below 14.1.
        Assert.True(map.zoom < 14.1f);
    }

    [Fact]
    public void BackKeyClosesWindowsAndPanelsReturnToTheMainScene()
    {
        using var s = new Session();
        // Escape on a panel opened from home closes it and leaves Scene1 shown.
        s.Do("tap Info", "key escape");
        Assert.Equal("", s.Block("InfoPanel"));
        Assert.NotEqual("", s.Block("Scene1"));
        // Escape from Scene4 returns to a home page whose entries show their loaded pictures
        // again.
        s.Do("tap Btn4", "key escape");
        Assert.Equal("", s.Block("Scene4"));
        Assert.Contains("[HomeConcert] (320x200)", s.Block("Scene1"));
    }

    [Fact]
    public void WebPageOpensItsUrlAndBackLoadsTheHomePageAgain()
    {
        using var s = new Session();
        // Back from the web page reloads MainScene, after which TestAfterLoading.IsLoad is false
        // and the home entries are rebuilt.
        s.Do("tap Btn6", "tap Back");
        Assert.Equal("MainScene", Engine.SceneName);
        Assert.False(TestAfterLoading.IsLoad);
        Assert.Contains("[HomeConcert] (320x200)", s.Block("Scene1"));
        // Escape on the web page also returns to MainScene.
        s.Do("tap Btn6", "key escape");
        Assert.Equal("MainScene", Engine.SceneName);
    }

    [Fact]
    public void AnAddressThatFailsLeavesTheListsEmpty()
    {
        // Nothing answers on this loopback port, so every request the app makes fails.
        using var s = new Session("http://127.0.0.1:9");
        // No picture loads, so no line carries a 320x200 image.
        Assert.DoesNotContain("(320x200)", s.Screen);
        s.Do("tap Btn2");
        Assert.Empty(Names(s.Block("Panel2/Content")));
        Assert.Contains("NotFound: Концерты не найдены", s.Block("Panel2"));
        s.Do("tap Btn3", "tap Genre 8");
        Assert.Contains("NotFound: Концерты не найдены", s.Block("ConcertsPanel"));
        s.Do("tap Btn1", "tap Moda");
        // An exception thrown inside ModnayaClassica.Upload would put that name in the log, so
        // opening the panel must not log it.
        Assert.DoesNotContain("ModnayaClassica.Upload", s.Logged);
    }

    [Fact]
    public void ConcertsWithNoHallOrNoHeaderMarkerStillShowEverywhere()
    {
        // The Site passes the API's answers through, changing only the answers for the addresses
        // listed below.
        using var site = new Site();
        Func<JArray, JArray> change = a =>
        {
            // Only the first element of each answer loses its hall.
            a[0]["location"] = "";
            // Elements without a description are skipped; every other description loses its spacer
            // div.
            foreach (JToken e in a.Where(e => e["description"] != null)) e["description"] = ((string)e["description"]).Replace("<div class=\"sp\">&nbsp;</div>", "");
            return a;
        };
        // Keys are compared with the request's path without its query, so these four answers are
        // changed however they are asked for.
        foreach (string address in new[] { "/Main", "/Concert", "/Genre1", "/DetyamInfo" }) site.Change[address] = change;
        using var s = new Session(site.Address);
        Assert.Equal(10, s.Block("Scene1").Split('\n').Count(l => l.Contains("[HomeConcert] (320x200)")));
        s.Do("tap Btn2", "tap AllMonths");
        // All comes from the unchanged API, so the names must match the original list.
        Assert.Equal(NamesWhere(e => true), Names(s.Block("Panel2/Content")));
        // The Artists line of a list entry holds the description text, run together.
        Assert.Contains("Artists: Академический симфонический оркестрДирижёр Иван Петров", s.Block("Panel2/Content"));
        s.Do("tap Btn3", "tap Genre 8");
        // The changed genre answer still lists these two concerts.
        Assert.Equal(new[] { "Органные вечера. Бах", "Органная мозаика" }, Names(s.Block("ConcertsPanel/Content")));
        Assert.Contains("Artists: Орган: Мария Смирнова", s.Block("ConcertsPanel/Content"));
        s.Do("tap Btn1", "tap Kids");
        Assert.Contains("Artists: Музыкальная сказка для детей", s.Block("KidPanel/Content"));
    }
}
