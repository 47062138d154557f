/*
 * Holds references to the four texts and four buttons of one concert list item, which Scenes sets
 * on ConcertItem.
 */
using UnityEngine;
using UnityEngine.UI;

//Элементы префаба концерта в афише
public class ConcertDataPrefab : MonoBehaviour
{
    public Text PrefPlaceText;
    public Text PrefConcertName;
    public Text PrefArtists;
    public Text PrefDate;
    public Button PrefOpenConcerte;
    public Button PrefBuyTikket;
    public Button PrefAddWish;
    public Button DeleteWishBtn;
}
