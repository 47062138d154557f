/*
 * Pairs of show and hide handlers that toggle four assigned panels, plus ShowAr, which switches to
 * scene index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Buttons : MonoBehaviour
{
    public GameObject Photos;

    public GameObject Contacts;

    public GameObject Info;

    public GameObject solist;



    /// <summary>
    /// Show and hide only change the active state, so a panel keeps its content between them.
    /// </summary>
    public void ShowPhotos()
    {
        Photos.SetActive(true);
    }
    public void HidePhotos()
    {
        Photos.SetActive(false);
    }

    public void ShowContacts()
    {
        Contacts.SetActive(true);
    }

    public void HideContacts()
    {
        Contacts.SetActive(false);
    }

    public void ShowAr()
    {
        SceneManager.LoadScene(1);
    }


    public void ShowInfo()
    {

        Info.SetActive(true);

    }
    
    public void HideInfo()
    {
        Info.SetActive(false);
    }

    public void ShowSolist()
    {

        solist.SetActive(true);

    }

    public void Hidesolist()
    {
        solist.SetActive(false);
    }
}
