/*
 * Drives a bottom tab bar: most tab handlers first call AllOff to hide every panel and reset every
 * button to its unselected image, then show their own panel and selected image, while some tabs
 * switch to another scene instead. ClickBtn2 and ClickBtn6 also set static values,
 * calendarFirstclick and SampleWebView.Url, that outlive a scene change and can be read by code
 * elsewhere.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BottomBar : MonoBehaviour
{
    public GameObject Scene1;
    public GameObject Scene2;
    public GameObject Scene3;
    public GameObject Scene4;
    public GameObject Scene6;
    public GameObject Btn1None;
    public GameObject Btn1Selected;
    public GameObject Btn2None;
    public GameObject Btn2Selected;
    public GameObject Btn3None;
    public GameObject Btn3Selected;
    public GameObject Btn4None;
    public GameObject Btn4Selected;
    public GameObject Btn5None;
    public GameObject Btn5Selected;
    public GameObject Btn6None;
    public GameObject Btn6Selected;

    /// <summary>
    /// Static, so it is shared by every BottomBar and survives scene loads; only ClickBtn2 sets it
    /// here.
    /// </summary>
    public static bool calendarFirstclick;

    public GameObject InfoPanel;
    public GameObject IzmenenAfisha;
    public GameObject ModnayaClassica;

    public GameObject WishPanel;

    void OnEnable()
    {
       
    }

    /// <summary>
    /// IzmenenAfisha is not touched here, so that overlay keeps its state when tabs change.
    /// </summary>
    public void AllOff()
    {
        Scene1.SetActive(false);
        Scene2.SetActive(false);
        Scene3.SetActive(false);
        Scene4.SetActive(false);
        Scene6.SetActive(false);
        InfoPanel.SetActive(false);
        Btn1Selected.SetActive(false);
        Btn2Selected.SetActive(false);
        Btn3Selected.SetActive(false);
        Btn4Selected.SetActive(false);
        Btn5Selected.SetActive(false);
        Btn6Selected.SetActive(false);
        Btn1None.SetActive(true);
        Btn2None.SetActive(true);
        Btn3None.SetActive(true);
        Btn4None.SetActive(true);
        Btn5None.SetActive(true);
        Btn6None.SetActive(true);
        ModnayaClassica.SetActive(false);
        WishPanel.SetActive(false);        

}

    public void ClickBtn1()
    {
        AllOff();
        // LoadScene takes effect at the end of the frame, so setting the highlight after it still
        // reaches this scene's button before it unloads.
        SceneManager.LoadScene(1);
        Btn1Selected.SetActive(true);
    }
    public void ClickBtn2()
    {
        AllOff();
        Btn2Selected.SetActive(true);
        calendarFirstclick = true;
        Scene2.SetActive(true);
    }

    public void ClickBtn3()
    {
        AllOff();
       
        Btn3Selected.SetActive(true);
        Scene3.SetActive(true);
    }

    public void ClickBtn4()
    {
        AllOff();
        Btn4Selected.SetActive(true);
        Scene4.SetActive(true);
    }
    public void ClickBtn5()
    {
        // Switches scene without calling AllOff, so no panel or button state is reset first.
        SceneManager.LoadScene(2);
    }
    public void ClickBtn6()
    {
        AllOff();
        Btn6Selected.SetActive(true);
        // The static URL is set before loading scene 6 so the web view there can read it.
        SampleWebView.Url = "https://concerthall.example/index.php?option=com_content&view=article&id=184&userid=&controlstr=YOUR_CONTROL_STRING";
        SceneManager.LoadScene(6);
    }

    public void ClickBtnInfo()
    {
        AllOff();
        Scene1.SetActive(true);
        InfoPanel.SetActive(true);
    }

    public void Izmenenia()
    {
        // Shows the overlay on top of the current tab without calling AllOff.
        IzmenenAfisha.SetActive(true);
    }

    public void Moda()
    {
        AllOff();
        Scene1.SetActive(true);
        ModnayaClassica.SetActive(true);
    }
    public void Genre()
    {
        AllOff();
        Scene1.SetActive(true);
    }

    public void WishList()
    {
        AllOff();
        WishPanel.SetActive(true);
    }

   
    void Update()
    {
        
    }
}
