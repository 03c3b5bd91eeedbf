/*
 * Lets the player drag a control image and ties its transparency to a percentage: Start reads the
 * saved "value" preference and Update follows the ValueChanger slider, so 60 gives an alpha of
 * 0.6. Dragging stores the pointer's world point in the static position and marks PocketLogo's
 * options unsaved.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class JumpButtonPosition : MonoBehaviour, IDragHandler
{
    public static Vector3 position;
    // Start is called before the first frame update
    void Start()
    {
        Color c = GetComponent<Image>().color;
        c.a = PlayerPrefs.GetFloat("value") / 100;
        GetComponent<Image>().color = c;
    }

    // Update is called once per frame
    void Update()
    {
        Color c = GetComponent<Image>().color;
        c.a = GameObject.Find("ValueChanger").GetComponent<Slider>().value / 100;
        GetComponent<Image>().color = c;
    }

    public void OnDrag(PointerEventData eventData)
    {
        position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = new Vector3(position.x, position.y, 0);
        PocketLogo.saved = false;
    }
}
