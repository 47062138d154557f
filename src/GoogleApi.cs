/*
 * Shows a static map from the Google Static Maps API, centered on lat and lon with a red marker,
 * in the RawImage on the same object, and turns a two-finger pinch into zoom changes. OnEnable
 * requests the map once; Update changes zoom and starts a new request on every frame in which the
 * distance between the two fingers changes. Each successful response destroys the old texture
 * before assigning the new one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Globalization;

public class GoogleApi : MonoBehaviour {

    public RawImage img;
    string url;
    public float lat = 0;
    public float lon = 0;
    LocationInfo li;
    public float zoom = 14f;
    public int mapWidth = 1000;
    public int mapHeight = 1000;
    float touchesPrevPosDifference, touchesCurPosDifference, zoomModifier;
    Vector2 firstTouchPrevPos, secondTouchPrevPos;
    [SerializeField]
    float zoomModifierSpeed = 0.1f;
    public enum mapType { roadmap, satellite, hybrid, terrain }
    public mapType mapSelected;
    public int scale = 0;

    IEnumerator Map()

    {
        //числа в адресе всегда с точкой, при любом языке телефона
        string la = lat.ToString(CultureInfo.InvariantCulture), lo = lon.ToString(CultureInfo.InvariantCulture);
        // zoom, size, scale and the map type's enum name are all placed in the query; zoom uses
        // invariant culture for the same decimal-point reason as the coordinates.
        url = "https://maps.googleapis.com/maps/api/staticmap?center=" + la + "," + lo + "&zoom=" + zoom.ToString(CultureInfo.InvariantCulture) + "&size=" + mapWidth + "x" + mapHeight + "&scale=" + scale + "&maptype=" + mapSelected
            + "&markers=color:red%7C" + la + "," + lo + "&key=YOUR_GOOGLE_MAPS_API_KEY";
        WWW www = new WWW(url);

        yield return www;


        // On an error the current map stays and the request is only disposed.
        if (string.IsNullOrEmpty(www.error))
        {
            Destroy(img.texture); // прежняя карта больше не нужна
            img.texture = www.texture; // назначаем картинку, предусмотренную по ссылке, к объекту на сцене
        }
        www.Dispose();
    }

    private void OnEnable()
    {
        img = gameObject.GetComponent<RawImage>();
        StartCoroutine(Map()); // запускаем корутину

    }

    void Update()
    {
        if (Input.touchCount == 2)
        {
            var firstTouch = Input.GetTouch(0);
            var secondTouch = Input.GetTouch(1);

            // Subtracting this frame's movement gives each finger's position in the previous
            // frame.
            firstTouchPrevPos = firstTouch.position - firstTouch.deltaPosition;
            secondTouchPrevPos = secondTouch.position - secondTouch.deltaPosition;

            touchesPrevPosDifference = (firstTouchPrevPos - secondTouchPrevPos).magnitude;
            touchesCurPosDifference = (firstTouch.position - secondTouch.position).magnitude;

            // The zoom step grows with how far the fingers moved relative to each other: opposite
            // moves of 10 px each give magnitude 20, times 0.1, a step of 2.
            zoomModifier = (firstTouch.deltaPosition - secondTouch.deltaPosition).magnitude * zoomModifierSpeed;

            // Fingers moving closer lower the zoom and moving apart raise it; equal distance
            // changes nothing and sends no request.
            if (touchesPrevPosDifference > touchesCurPosDifference)
            {
                zoom -= zoomModifier;
                StartCoroutine(Map());
            }
            if (touchesPrevPosDifference < touchesCurPosDifference)
            {
                zoom += zoomModifier;
                StartCoroutine(Map());
            }
        }
    }
}
