using UnityEngine;

//Сцена веб-страницы: открывает Url
public class SampleWebView : MonoBehaviour
{
    public static string Url;

    void Start()
    {
        Application.OpenURL(Url);
    }
}
