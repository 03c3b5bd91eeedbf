/*
 * Follows the player rightward only and holds a collider at the screen's left edge. Scrolling
 * stops once the view's right edge nears clampRef.
 */
using UnityEngine;

public class Level2Cam2 : MonoBehaviour
{
    [SerializeField]
    private float xMax;
    [SerializeField]
    private float yMin, yMax;
    [SerializeField]
    private GameObject player,clampRef;
    private Vector3 pos;
    [SerializeField]
    private GameObject backCol;

    private void Start()
    {
        
    }


    private void Update()
    {
        // Screen point zero is the bottom-left corner, so backCol tracks the view's left edge at
        // camera height.
        Vector3 backPos= Camera.main.ScreenToWorldPoint(Vector3.zero);
        backCol.transform.position = new Vector3(backPos.x, transform.position.y, 0);
        pos= Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));
        // Within 0.1 of the collider's right edge, xMax freezes at the current x.
        if (pos.x >= clampRef.GetComponent<BoxCollider2D>().bounds.max.x-0.1f)
        {
            xMax = transform.position.x;
        }
        // Using the current x as the clamp minimum keeps the camera from moving back left.
        transform.position = new Vector3(Mathf.Clamp(player.transform.position.x, transform.position.x, xMax), Mathf.Clamp(player.transform.position.y + 0.6422958f, yMin, yMax), transform.position.z);
    }
}
