using System.Collections;
using UnityEngine;

public class EscapeGenreConcert : MonoBehaviour
{
    public GameObject GenrePanel;
    public GameObject Concert;
    // Update is called once per frame
    void Update()
    {
        if (GenrePanel.activeSelf && Concert.activeSelf)
        {
            //Выключение скрипта сверху + закрытие одного и реактивация другого,
            //Т.к. одновременная работа скриптов двух объектов
            GenrePanel.GetComponent<GenreEscapeBtn>().enabled = false;
            if (Input.GetKey(KeyCode.Escape))
            {
                gameObject.SetActive(false);
                //Скрипт жанров включается в следующих кадрах, когда кнопку отпустили, чтобы то же нажатие не закрыло и жанр
                GenreEscapeBtn genreEscape = GenrePanel.GetComponent<GenreEscapeBtn>();
                genreEscape.StartCoroutine(EnableWhenReleased(genreEscape));
            }
        }
        else
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                gameObject.SetActive(false);
            }
        }
    }

    static IEnumerator EnableWhenReleased(GenreEscapeBtn genreEscape)
    {
        do yield return null;
        while (Input.GetKey(KeyCode.Escape));
        genreEscape.enabled = true;
    }
}
