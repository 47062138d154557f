/*
 * Closes a given window object, and for a venue label strips italic tags, matches one of two venue
 * names, stores that venue's map location in SampleWebView.Url and loads scene 6.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ConcertWindow : MonoBehaviour
{
    private void OnEnable()
    {
    }

    //Закрытие окна
    public void CloseWindow(GameObject window)
    {
        window.SetActive(false);
    }

    // /Код для кнопок карты и перехода в приложение/
    public void GeoClick(Text location)
    {
        // Removes the <i> and </i> tags so the plain venue text can be matched, e.g. "<i>Зал
        // «Родина»</i>" becomes "Зал «Родина»".
        string Loc = Regex.Replace(location.text, "</i>|<i>", string.Empty);
        Loc.Trim();
        Debug.Log(Loc);
        // The two checks run independently, and the Url is set before each scene load; if neither
        // name occurs, nothing happens.
        if (Loc.IndexOf("«Родина»") != -1)
        {
            SampleWebView.Url = "https://www.google.ru/maps/place/ул.+Примерная,+1/@55.0000001,61.0000001,19z";
            SceneManager.LoadScene(6);
        }
        if (Loc.IndexOf("Прокофьева") != -1)
        {
            SampleWebView.Url = "https://www.google.ru/maps/place/ул.+Примерная,+2/@55.0000002,61.0000002,19z";
            SceneManager.LoadScene(6);
        }
    }
}
