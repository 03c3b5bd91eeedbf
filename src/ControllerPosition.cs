/*
 * Lets the player drag an on-screen control and keeps its transparency, and that of its child
 * images, matched to a slider. Each drag stores the world point in a shared static and clears
 * PocketLogo.saved so the layout counts as unsaved.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ControllerPosition : MonoBehaviour, IDragHandler
{

    public static Vector3 position;
    public GameObject[] child;
    void Start()
    {
       Color c = GetComponent<Image>().color;
        // PlayerPrefs gives 0 for a missing key, so with no saved value the images start fully
        // transparent; a stored 50 gives alpha 0.5.
        c.a = PlayerPrefs.GetFloat("value")/100;
        GetComponent<Image>().color = c;
        foreach (var item in child)
        {
            item.GetComponent<Image>().color = c;
        }
    }


    void Update()
    {
        Color c = GetComponent<Image>().color;
        c.a =  GameObject.Find("ValueChanger").GetComponent<Slider>().value / 100; 
        GetComponent<Image>().color = c;
        foreach (var item in child)
        {
            item.GetComponent<Image>().color = c;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // z is forced to 0 so the control stays on the 2D plane.
        transform.position = new Vector3(position.x,position.y,0);
        PocketLogo.saved = false;
    }

 
}
