/*
 * Follows the player rightward only, between heights 0 and 5. The right bound is recomputed every
 * frame from refObj, and a collider is kept on the view's left edge.
 */
using UnityEngine;

public class Level5Cam : MonoBehaviour
{
    [SerializeField]
    private GameObject player,refObj,backCol;

    private float xMin, xMax, yMin, yMax;

    void Start()
    {
        yMax = 5;
        xMin = 0;
        yMin = 0;
    }


    void Update()
    {
        Vector3 backPos = Camera.main.ScreenToWorldPoint(Vector3.zero);
        Vector3 vecCam= Camera.main.ViewportToWorldPoint(new Vector3(1f,1f, Camera.main.nearClipPlane));
        // The two-argument Vector3 leaves z at 0.
        backCol.transform.position = new Vector3(backPos.x, transform.position.y);
        xMax = refObj.GetComponent<BoxCollider2D>().bounds.max.x- (vecCam.x - transform.position.x);
        transform.position = new Vector3(Mathf.Clamp(player.transform.position.x,transform.position.x,xMax), Mathf.Clamp(player.transform.position.y, yMin, yMax), transform.position.z);
        // Past x 30, a player below -0.5 lowers yMax to 0. Nothing raises it again, so the camera
        // then stays at height 0.
        if (player.transform.position.x > 30)
        {
            if (player.transform.position.y < -0.5f)
            {
                yMax = 0;
            }
        }
    }
}
