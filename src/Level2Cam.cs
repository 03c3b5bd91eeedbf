/*
 * Keeps the camera on a target inside fixed bounds. The right bound is worked out once at start so
 * that the view's right edge stops at xMaxRef's collider.
 */
using UnityEngine;

public class Level2Cam : MonoBehaviour
{
    [SerializeField]
    private GameObject target;

    [SerializeField]
    private float xMin, xMax, yMin, yMax;

    [SerializeField]
    private GameObject xMaxRef;

    private void Start()
    {
        Vector3 posMax = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, Camera.main.nearClipPlane));
        float right = xMaxRef.GetComponent<BoxCollider2D>().bounds.max.x;

        // posMax.x minus the camera x is half the view width; with a collider edge at 50 and a
        // half width of 8, xMax is 42.
        xMax = right - (posMax.x - transform.position.x);
    }

    private void Update()
    {
        transform.position = new Vector3(Mathf.Clamp(target.transform.position.x, xMin, xMax), Mathf.Clamp(target.transform.position.y, yMin, yMax), transform.position.z);
    }
}
