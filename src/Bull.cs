/*
 * Drives a ground enemy that stays still until the player is within 5 units or startAwake is set.
 * From then on it walks forever in the direction its x scale faces, climbs diagonally up at walls
 * and moves diagonally down while airborne. Its speed lives in the required EnemyDeath component,
 * which lets the Rage coroutine retune it. The first time the player comes within 2.5 units, the
 * bull freezes for 0.3 seconds and then moves at 4 instead of 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof(EnemyDeath))]
public class Bull : MonoBehaviour
{
    private EnemyDeath enemyDeath;
    /// <summary>
    /// canMove and rage only ever change from false to true, so a woken bull never stops and it
    /// rages only once.
    /// </summary>
    private bool canMove, rage;
    public bool startAwake;

    // Start is called before the first frame update
    void Start()
    {
        canMove = false;
        rage = false;
        enemyDeath = GetComponent<EnemyDeath>();
        enemyDeath.speed = 2.0f;
    }

    // Update is called once per frame
    void Update()
    {
        bool overlap = Physics2D.OverlapCircle(transform.position, 5, LayerMask.GetMask("Player"));
        bool rageCheck = Physics2D.OverlapCircle(transform.position, 2.5f, LayerMask.GetMask("Player"));

        if (overlap || startAwake)
            canMove = true;

        Movement();

        // Setting rage right after starting the coroutine keeps later frames within 2.5 units from
        // starting it again.
        if (rageCheck && !rage)
        {
            StartCoroutine("Rage");
            rage = true;
        }
    }

    void Movement()
    {
        bool grounded = Physics2D.Raycast(transform.position, Vector2.down, 0.72f, LayerMask.GetMask("Ground"));

        if (canMove)
        {
            // An x scale of 1 means facing left, and any other value is treated as facing right.
            if (transform.localScale.x == 1)
            {
                // The ray starts 0.1 above the collider's bottom edge, so raised ground ahead
                // counts as a wall rather than the floor underneath.
                bool wallAhead = Physics2D.Raycast(new Vector2(transform.position.x,GetComponent<BoxCollider2D>().bounds.min.y+0.1f), Vector2.left, 0.5f, LayerMask.GetMask("Ground"));

                if (!wallAhead)
                {
                    if (grounded)
                        transform.Translate(Vector2.left * enemyDeath.speed * Time.deltaTime);
                    else if (!grounded)
                        transform.Translate(new Vector2(-1f, -1f) * enemyDeath.speed * Time.deltaTime);
                }
                else if (wallAhead)
                {
                    transform.Translate(new Vector2(-1f, 1f) * enemyDeath.speed * Time.deltaTime);
                }
            }
            else
            {
                // Once past x 99.5, a right-facing bull turns to face left from the next frame on.
                if (transform.position.x > 99.5f)
                    transform.localScale = new Vector3(1, 1, 1);

                bool wallAhead = Physics2D.Raycast(new Vector2(transform.position.x, GetComponent<BoxCollider2D>().bounds.min.y+0.1f), Vector2.right, 0.5f, LayerMask.GetMask("Ground"));

                if (!wallAhead)
                {
                    if (grounded)
                        transform.Translate(Vector2.right * enemyDeath.speed * Time.deltaTime);
                    else if (!grounded)
                        transform.Translate(new Vector2(1f, -1f) * enemyDeath.speed * Time.deltaTime);
                }
                else if(wallAhead)
                {
                    transform.Translate(new Vector2(1, 1) * enemyDeath.speed * Time.deltaTime);
                    
                }
            }
        }
    }

    IEnumerator Rage()
    {
        enemyDeath.speed = 0;
        GetComponent<Animator>().speed = 0;
        // Both the animator and movement halt for this pause, which makes the charge read as a
        // wind-up.
        yield return new WaitForSeconds(0.3f);
        GetComponent<Animator>().speed = 1;
        enemyDeath.speed = 4;
    }
}
