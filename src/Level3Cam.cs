/*
 * Follows the player rightward only, like the level two camera, and adds a vertical lock. yMax
 * starts at 0 and drops to yMin once the camera reaches yMin.
 */
using UnityEngine;

public class Level3Cam : MonoBehaviour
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
        yMax = 0f;
    }


    private void Update()
    {
        // Clamp returns yMin exactly when the player is low enough, so this equality does hold.
        // From then on yMin equals yMax and the camera's height stays fixed.
        if (transform.position.y == yMin)
        {
            yMax = yMin;
        }
        Vector3 backPos = Camera.main.ScreenToWorldPoint(Vector3.zero);
        backCol.transform.position = new Vector3(backPos.x, transform.position.y, 0);
        pos= Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));
        // Within 0.1 of clampRef's right edge, xMax freezes at the current x.
        if (pos.x >= clampRef.GetComponent<BoxCollider2D>().bounds.max.x-0.1f)
        {
            xMax = transform.position.x;
        }
        transform.position = new Vector3(Mathf.Clamp(player.transform.position.x, transform.position.x, xMax), Mathf.Clamp(player.transform.position.y + 0.6422958f, yMin, yMax), transform.position.z);
    }
}
