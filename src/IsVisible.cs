using UnityEngine;

public class IsVisible : MonoBehaviour
{


    void OnBecameVisible()
    {
        Debug.Log("visible");
        gameObject.SetActive(true);
    }

    void OnBecameInvisible()
    {
        Debug.Log("invisible");
        gameObject.SetActive(false);
    }
}
