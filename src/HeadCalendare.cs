/*
 * Switches a header between its default and search views, showing the default at Start; returning
 * to default also clears the search input.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class HeadCalendare : MonoBehaviour
{
    public GameObject HeadDefault;
    public GameObject HeadSearch;
    public InputField input;
    private void Start()
    {
        Default();
    }
    /// <summary>
    /// Hides both views first so that only one stays active after Default or Search.
    /// </summary>
    public void AllOff()
    {
        HeadDefault.SetActive(false);
        HeadSearch.SetActive(false);
    }
    public void Default()
    {
        AllOff();
        HeadDefault.SetActive(true);
        input.text = "";
    }
    public void Search()
    {
        AllOff();
        HeadSearch.SetActive(true);
    }

}
