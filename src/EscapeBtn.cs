/*
 * Deactivates its own object while the Escape key is held.
 */
using UnityEngine;

public class EscapeBtn : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            gameObject.SetActive(false);
        }
    }
}
