/*
 * Drives an axe-throwing enemy that walks in the direction it faces. It starts walking once the
 * player comes within 4 units, and throws when the player is within 2 units and ahead of it. Each
 * frame, Update flips the enemy at ledges, checks both circles, may start a throw, and then moves
 * unless a throw is under way. ThrowDelay owns the throwing and canThrow flags. Facing comes from
 * localScale.x, where 1 means facing left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class AxeMan : MonoBehaviour
{
    Animator anim;
    EnemyDeath enemyDeath;

    /// <summary>
    /// True for the 0.3 seconds after an axe spawns; it stops walking and drives the animator's
    /// throwing state.
    /// </summary>
    bool throwing;

    /// <summary>
    /// Latches true the first time the player is detected and is never reset, so the enemy keeps
    /// walking after the player leaves.
    /// </summary>
    bool canMove;

    bool playerFound, playerClose;
    bool canThrow;

    bool grounded;

    [SerializeField]
    bool startAwake;

    [SerializeField]
    GameObject axeLeft, axeRight;

    void Start()
    {
        throwing = false;
        canMove = false;
        canThrow = true;

        enemyDeath = GetComponent<EnemyDeath>();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        anim.SetBool("throwing", throwing);

        GroundCheck();
        
        //Oyuncu düþman algýlama yarýçapýna girdiðinde true döner.
        playerFound = Physics2D.OverlapCircle(transform.position, 4, LayerMask.GetMask("Player"));

        //Oyuncu algýlama yarýçapýndan daha yakýna girdiðinde true döner.
        playerClose = Physics2D.OverlapCircle(transform.position, 2, LayerMask.GetMask("Player"));

        if (playerFound)
        {
            canMove = true;
        }

        if (playerClose)
        {
            // Throws only if the player is more than 1 unit ahead in the facing direction: facing
            // left at x = 5, the player must be below x = 4.
            if ((transform.localScale.x == 1 && transform.position.x > GameObject.FindGameObjectWithTag("Player").transform.position.x + 1) ||
               (transform.localScale.x == -1 && transform.position.x < GameObject.FindGameObjectWithTag("Player").transform.position.x - 1))
            {
                if (canThrow)
                {
                    StartCoroutine("ThrowDelay");
                    // The coroutine has already spawned the axe up to its first yield; clearing
                    // canThrow stops the next frames from starting another throw until ThrowDelay
                    // sets it back.
                    canThrow = false;
                }
            }
        }

        if (!throwing)
        {
            if (canMove || startAwake)
            {
                // The target one unit away only gives the direction; the step is speed times frame
                // time, so scale 1 moves toward negative x.
                if (transform.localScale.x == 1)
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x - 1, transform.position.y), enemyDeath.speed * Time.deltaTime);
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x + 1, transform.position.y), enemyDeath.speed * Time.deltaTime);
                }
            }
        }
    }

    IEnumerator ThrowDelay()
    {
        throwing = true;

        if (transform.localScale.x == 1)
        {
            Instantiate(axeLeft, transform.position, Quaternion.identity);
        }
        else
        {
            Instantiate(axeRight, transform.position, Quaternion.identity);
        }

        // Walking resumes after 0.3 seconds, but the next throw is allowed only 0.3 + 0.8 = 1.1
        // seconds after this axe spawned.
        yield return new WaitForSeconds(0.3f);

        throwing = false;

        yield return new WaitForSeconds(0.8f);

        canThrow = true;


    }

    private void GroundCheck()
    {
        BoxCollider2D col = GetComponent<BoxCollider2D>();

        if (transform.localScale.x == 1)
        {
            // Casts 0.7 units down from a point 0.3 units past the collider's leading edge; if
            // that finds no ground, the scale flips and the enemy walks back the other way.
            grounded = Physics2D.Raycast(new Vector3(col.bounds.min.x - 0.3f, transform.position.y), Vector3.down, 0.7f, LayerMask.GetMask("Ground"));
        }
        else
        {
            grounded = Physics2D.Raycast(new Vector3(col.bounds.max.x + 0.3f, transform.position.y), Vector3.down, 0.7f, LayerMask.GetMask("Ground"));
        }

        if (!grounded)
        {
            if (transform.localScale.x == 1)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }
}
