/*
 * Runs a boss-gated scroll for the final level. The camera moves right only, stage by stage, and
 * each stage's right bound comes from a reference collider until its boss falls. After that the
 * camera slides to the player, the reference collider is switched off and the next follow flag is
 * set. The last stage reveals the warlock and a left wall at its end, and two colliders ride the
 * view's edges every frame.
 */
using UnityEngine;

public class Level6Cam2 : MonoBehaviour
{

    [SerializeField]
    private GameObject player,finalLeftCol,firstRef,secondRef,thirdRef,fourthRef,fifthRef,sixthRef,camColLeft,camColRight, warlock;
    private Vector3 pos;
    private float xMax;
    /// <summary>
    /// Start sets only follow1, and each stage clears its own flag and sets the next one, so the
    /// stages run in order. follow6 starts false by default.
    /// </summary>
    bool follow1, follow2, follow3, follow4, follow5, follow6;
    [SerializeField]
    PlayerMaskFreeze[] freeze;
    public GameObject[] pot;

    void Start()
    {
        for (int i = 0; i < pot.Length; i++)
        {
            pot[i].SetActive(false);
        }
        follow1 = true;
        follow2 = false;
        follow3 = false;
        follow4 = false;
        follow5 = false;
        finalLeftCol.SetActive(false);
        warlock.SetActive(false);
        // The boss flags are static, so they are reset here in case an earlier run left them set.
        Boss5.isDead = false;
        Boss4.isDead = false;
        Boss3.isDead = false;
        Boss2.isDead = false;
        Boss1.isDead = false;
        freeze[0].enabled = true;
        freeze[1].enabled = false;

        // Removes any SoundManager object carried into the scene.
        if(GameObject.Find("SoundManager")!=null)
        {
            Destroy(GameObject.Find("SoundManager"));
        }

    }


    void Update()
    {
        pos =Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, Camera.main.nearClipPlane));
        // Viewport (1,1) gives the right edge and screen point zero the left edge; the
        // two-argument Vector3 leaves z at 0.
        camColRight.transform.position = new Vector3(pos.x, transform.position.y);
        Vector3 backPos = Camera.main.ScreenToWorldPoint(Vector3.zero);
        camColLeft.transform.position = new Vector3(backPos.x,transform.position.y) ;

        if(follow1)
        {
            if(!Boss1.isDead)
            {
                // While the boss lives, xMax stops the view's right edge at firstRef's right side.
                // With that edge at 40, the view edge at 25 and the camera at 17, the half width
                // is 8 and xMax is 32.
                xMax = firstRef.GetComponent<BoxCollider2D>().bounds.max.x- (pos.x - transform.position.x);
                // The current x as clamp minimum blocks backward motion, and y is left unchanged.
                transform.position = new Vector3(Mathf.Clamp(player.transform.position.x, transform.position.x, xMax), transform.position.y, transform.position.z);
            }
            else if(Boss1.isDead)
            {
                // After the death, the camera slides right at 4 units per second until it reaches
                // the player.
                if(player.transform.position.x>transform.position.x)
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(player.transform.position.x, transform.position.y, transform.position.z), 4 * Time.deltaTime);
                }
                if(transform.position.x>=player.transform.position.x)
                {
                    // The stage blocks are plain ifs, not else-ifs, so the next stage already runs
                    // in this same frame.
                    firstRef.GetComponent<BoxCollider2D>().enabled = false;
                    follow1 = false;
                    follow2 = true;
                }
            }
        }
        // Stages two to four repeat the first, each with its own reference collider and boss.
        if (follow2)
        {
            if (!Boss2.isDead)
            {
                xMax = secondRef.GetComponent<BoxCollider2D>().bounds.max.x - (pos.x - transform.position.x);
                transform.position = new Vector3(Mathf.Clamp(player.transform.position.x, transform.position.x, xMax), transform.position.y, transform.position.z);
            }
            else if (Boss2.isDead)
            {
                if (player.transform.position.x > transform.position.x)
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(player.transform.position.x, transform.position.y, transform.position.z), 4 * Time.deltaTime);
                }
                if (transform.position.x >= player.transform.position.x)
                {
                   secondRef.GetComponent<BoxCollider2D>().enabled = false;
                    follow2 = false;
                    follow3 = true;
                }
            }
        }
        if (follow3)
        {
            if (!Boss3.isDead)
            {
                xMax = thirdRef.GetComponent<BoxCollider2D>().bounds.max.x - (pos.x - transform.position.x);
                transform.position = new Vector3(Mathf.Clamp(player.transform.position.x, transform.position.x, xMax), transform.position.y, transform.position.z);
            }
            else if (Boss3.isDead)
            {
                if (player.transform.position.x > transform.position.x)
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(player.transform.position.x, transform.position.y, transform.position.z), 4 * Time.deltaTime);
                }
                if (transform.position.x >= player.transform.position.x)
                {
                    thirdRef.GetComponent<BoxCollider2D>().enabled = false;
                    follow3 = false;
                    follow4 = true;
                }
            }
        }

        if (follow4)
        {
            if (!Boss4.isDead)
            {
                xMax = fourthRef.GetComponent<BoxCollider2D>().bounds.max.x - (pos.x - transform.position.x);
                transform.position = new Vector3(Mathf.Clamp(player.transform.position.x, transform.position.x, xMax), transform.position.y, transform.position.z);
            }
            else if (Boss4.isDead)
            {
                if (player.transform.position.x > transform.position.x)
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(player.transform.position.x, transform.position.y, transform.position.z), 4 * Time.deltaTime);
                }
                if (transform.position.x >= player.transform.position.x)
                {
                    fourthRef.GetComponent<BoxCollider2D>().enabled = false;
                    follow4 = false;
                    follow5 = true;
                    // Leaving stage four swaps which PlayerMaskFreeze component is active.
                    freeze[0].enabled = false;
                    freeze[1].enabled = true;
                }
            }
        }
        // Stage five bounds the view at fifthRef and hands over to follow6.
        if (follow5)
        {
            if (!Boss5.isDead)
            {
                xMax = fifthRef.GetComponent<BoxCollider2D>().bounds.max.x - (pos.x - transform.position.x);
                transform.position = new Vector3(Mathf.Clamp(player.transform.position.x, transform.position.x, xMax), transform.position.y, transform.position.z);
            }
            else if (Boss4.isDead)
            {
                if (player.transform.position.x > transform.position.x)
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(player.transform.position.x, transform.position.y, transform.position.z), 4 * Time.deltaTime);
                }
                if (transform.position.x >= player.transform.position.x)
                {
                    fifthRef.GetComponent<BoxCollider2D>().enabled = false;
                    follow5 = false;
                    follow6 = true;
                }
            }
        }

        // The last stage has no boss gate and follows the player up to sixthRef's bound.
        if (follow6)
        {
            xMax =sixthRef.GetComponent<BoxCollider2D>().bounds.max.x - (pos.x - transform.position.x);
            transform.position = new Vector3(Mathf.Clamp(player.transform.position.x, transform.position.x, xMax), transform.position.y, transform.position.z);
            // Clamp returns xMax exactly when the player is at or past it, so reaching the end
            // shows finalLeftCol and the warlock, and this repeats every frame afterwards.
            if(transform.position.x==xMax)
            {
                finalLeftCol.SetActive(true);
                warlock.SetActive(true);
            }
        }
    }
}
