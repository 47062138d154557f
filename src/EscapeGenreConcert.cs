using System.Threading;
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
                //Скрипт не успевает выключиться, тайминг для того, чтобы продуман.
                Thread.Sleep(110);
                GenrePanel.GetComponent<GenreEscapeBtn>().enabled = true;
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
}
