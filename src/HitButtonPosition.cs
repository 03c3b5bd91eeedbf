/*
 * Makes a control draggable like the joystick one, but without child images. Its alpha comes from
 * the saved "value" preference at start and then from the ValueChanger slider every frame, divided
 * by 100.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HitButtonPosition : MonoBehaviour, IDragHandler
{

    public static Vector3 position;
    void Start()
    {
       Color c = GetComponent<Image>().color;
        c.a = PlayerPrefs.GetFloat("value")/100;
        GetComponent<Image>().color = c;
    }
    void Update()
    {
        Color c = GetComponent<Image>().color;
        c.a =  GameObject.Find("ValueChanger").GetComponent<Slider>().value / 100; 
        GetComponent<Image>().color = c;
    }

    public void OnDrag(PointerEventData eventData)
    {
        position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // z is forced to 0 so the button stays on the 2D plane.
        transform.position = new Vector3(position.x,position.y,0);
        PocketLogo.saved = false;
    }
}
