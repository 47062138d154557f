/*
 * While Escape is held, hides its own object, shows Select1 and hides None1.
 */
using UnityEngine;

public class GenreEscapeBtn : MonoBehaviour
{
    public GameObject Select1;
    public GameObject None1;
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            gameObject.SetActive(false);
            Select1.SetActive(true);
            None1.SetActive(false);
        }
    }
}
