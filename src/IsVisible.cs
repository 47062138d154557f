using UnityEngine;

//Объект с рендерером остаётся активным (иначе OnBecameVisible больше не придёт), показывается и скрывается модель под ним
public class IsVisible : MonoBehaviour
{


    void OnBecameVisible()
    {
        Debug.Log("visible");
        foreach (Transform child in transform) child.gameObject.SetActive(true);
    }

    void OnBecameInvisible()
    {
        Debug.Log("invisible");
        foreach (Transform child in transform) child.gameObject.SetActive(false);
    }
}
