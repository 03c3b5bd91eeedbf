// Stand-in for the on-screen Joystick asset: a stick whose Horizontal and Vertical (-1..1) follow a
// drag away from its centre, within its handle range in UI pixels, and go back to 0 on release.
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IDragHandler, IPointerUpHandler
{
    public float handleRange = 50;
    Vector2 input;

    public float Horizontal => input.x;
    public float Vertical => input.y;

    public void OnDrag(PointerEventData eventData)
    {
        input = (eventData.position - (Vector2)transform.position) / handleRange;
        if (input.magnitude > 1) input = input.normalized;
    }

    public void OnPointerUp(PointerEventData eventData) => input = Vector2.zero;
}
