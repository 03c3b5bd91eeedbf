/*
 * Runs a two-level camera. While the target is left of x 16, the camera follows it with the view's
 * right edge held at rightCol. After the target climbs above 37, it follows on an upper band whose
 * bounds are driven by static flags in ScrollableBackground. camSlided marks the end of an
 * automatic slide, after which the final right bound applies.
 */
using UnityEngine;

public class Level4Cam2 : MonoBehaviour
{
    [SerializeField]
    private GameObject target, firstRefObj, tagChange, finalRefObj;


    [SerializeField]
    private BoxCollider2D rightCol, leftCol,leftleftCol;
    /// <summary>
    /// These bounds are not assigned at first and start at 0, so the first phase clamps x and y
    /// from 0 upward.
    /// </summary>
    float xMin, xMax, yMin, yMax;
    bool camSlided,firstFollow=true;
    void Start()
    {
        yMax = 36.5f;
    }


    void Update()
    {
        // Once the target passes x 16 while firstFollow is still set, this block is skipped and
        // the camera holds still.
        if (target.transform.position.x < 16 && firstFollow )
        {
            Vector3 posMax = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));
            xMax = rightCol.bounds.min.x - (posMax.x - transform.position.x);
            transform.position = new Vector3(Mathf.Clamp(target.transform.position.x, xMin, xMax), Mathf.Clamp(target.transform.position.y, yMin, yMax), transform.position.z);
        }
        if (!firstFollow)
        {
            // The upper band runs from 35.98 to yMax, which Start sets to 36.5.
            yMin = 35.98f;
            Vector3 posMax = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));
            if (!camSlided)
            {
                // Until the slide finishes, the view's right edge stops at firstRefObj's right
                // side.
                xMax=firstRefObj.GetComponent<BoxCollider2D>().bounds.max.x - (posMax.x - transform.position.x);
            }
            if (!ScrollableBackground.canMove)
            {
                // Until canMove is set, xMin tracks the current x, so the camera cannot move left.
                xMin = transform.position.x;
            }
            else if (ScrollableBackground.canMove)
            {
                
                // Here the half width is added, so the view's left edge sits on leftleftCol's left
                // side; every BoxCollider2D on tagChange is switched off.
                xMin = leftleftCol.bounds.min.x + (posMax.x - transform.position.x);
                foreach (var item in tagChange.GetComponents<BoxCollider2D>())
                {
                    item.enabled = false;
                }
            }
            if (!ScrollableBackground.slideCam)
            {
                transform.position = new Vector3(Mathf.Clamp(target.transform.position.x, xMin, xMax), Mathf.Clamp(target.transform.position.y, yMin, yMax), transform.position.z);

            }
            else if (ScrollableBackground.slideCam)
            {
                if (!camSlided)
                {
                    // Before the slide ends, the camera moves right toward the target at 6 units
                    // per second without clamping.
                    if (target.transform.position.x > transform.position.x)
                    {
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(target.transform.position.x, transform.position.y, transform.position.z), 6 * Time.deltaTime);
                    }
                }
                // When the target is level with or behind the camera, the slide counts as done and
                // the right bound moves to finalRefObj.
                if (target.transform.position.x <= transform.position.x)
                {
                    camSlided = true;
                    xMax = finalRefObj.GetComponent<BoxCollider2D>().bounds.max.x - (posMax.x - transform.position.x);
                }
                if (camSlided)
                {
                    transform.position = new Vector3(Mathf.Clamp(target.transform.position.x, xMin, xMax), Mathf.Clamp(target.transform.position.y, yMin, yMax), transform.position.z);

                }
            }
        }
        // This check runs after the upper block, so the switch takes effect on the next frame.
        if (target.transform.position.y > 37)
        {
            firstFollow = false;
            tagChange.gameObject.tag = "Ground";
        }
        if (ScrollableBackground.changeYMax)
        {
            // yMax is pinned to the current height for as long as changeYMax stays set.
            yMax = transform.position.y;
        }
   
    }
}
