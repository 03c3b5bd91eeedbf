/*
 * Drives the camera through four phases held in public static flags. It scrolls right to
 * firstRefObj, then descends with a moving platform at a fixed x, then slides right to the player,
 * then follows right and downward up to secondRefObj. Leaving the first phase also releases
 * Level6Platform and raises the left wall.
 */
using UnityEngine;

public class Level6Cam : MonoBehaviour
{
    [SerializeField]
    private GameObject player,platform,leftWall,rightWall,firstRefObj,secondRefObj,backCol;
    private Vector3 pos;
    private float xMax, yMin, yMax;
    /// <summary>
    /// Static fields keep their values across scene loads, so Start resets all four.
    /// </summary>
    public static bool firstFollow, secondFollow, thirdFollow, fourthFollow;

    void Start()
    {
        fourthFollow = false;
        thirdFollow = false;
        secondFollow = false;
        firstFollow = true;
        yMax = 0;
        yMin = -10.83f;
        leftWall.SetActive(false);
        rightWall.SetActive(true);
      
    }


    void Update()
    {
        pos = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));
        Vector3 backPos = Camera.main.ScreenToWorldPoint(Vector3.zero);
        backCol.transform.position = new Vector3(backPos.x, transform.position.y, 0);
        if (firstFollow)
        {
            xMax = firstRefObj.GetComponent<BoxCollider2D>().bounds.max.x - (pos.x - transform.position.x);
            transform.position = new Vector3(Mathf.Clamp(player.transform.position.x, transform.position.x, xMax), Mathf.Clamp(player.transform.position.y, yMin,yMax), transform.position.z);
            if (player.transform.position.y < -12)
            {
                // This equals yMin, so the camera's height is locked from here on.
                yMax = -10.83f;
            }
            // The player passing the view's right bound ends the first phase.
            if (player.transform.position.x > xMax)
            {
                firstFollow = false;
                secondFollow = true;
                Level6Platform.canMove = true;
                leftWall.SetActive(true);
            }
        }
        if(secondFollow)
        {
            // Setting xMax to the current x makes the clamp return that x, which freezes
            // horizontal motion.
            xMax = transform.position.x;
            yMin = -48.36f;
         // The platform's y is clamped between -48.36 and the current y, so the camera only
         // follows it downward.
         transform.position= new Vector3(Mathf.Clamp(player.transform.position.x,transform.position.x,xMax), Mathf.Clamp(platform.transform.position.y, yMin, transform.position.y),transform.position.z);
        }
        // Nothing in this class sets thirdFollow; it is cleared here and raised only through its
        // public static access.
        if(thirdFollow)
        {
            rightWall.SetActive(false);
            if (transform.position.x < player.transform.position.x)
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(player.transform.position.x, transform.position.y, transform.position.z), 6 * Time.deltaTime);
            }
            else
            {
                // The slide ends once the camera catches up with the player's x.
                thirdFollow=false;
                fourthFollow = true;
            }
        }
        if(fourthFollow)
        {
            // The view's right edge now stops at secondRefObj's right side.
            xMax = secondRefObj.GetComponent<BoxCollider2D>().bounds.max.x - (pos.x - transform.position.x);
            transform.position = new Vector3(Mathf.Clamp(player.transform.position.x, transform.position.x, xMax), Mathf.Clamp(platform.transform.position.y, yMin, transform.position.y), transform.position.z);

        }

        
    }
}
