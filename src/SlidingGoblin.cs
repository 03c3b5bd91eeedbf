/*
 * Runs a goblin that hops once when the player is near and not far below it, then slides
 * diagonally down after landing on a Platform. The hop is a physics push. On a platform the
 * rigidbody is frozen, and the slide moves the transform directly at the speed held in EnemyDeath.
 * A Hit pauses it for 0.5 s, and the death animation stops it for good.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class SlidingGoblin : MonoBehaviour
{
    private bool canSlide, changeSprite, canJump, playerFound;
    private Rigidbody2D rb;
    private Animator anim;
    private EnemyDeath enemyDeath;

    // Start is called before the first frame update
    void Start()
    {
        canSlide = false;
        changeSprite = false;
        canJump = true;
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        enemyDeath = GetComponent<EnemyDeath>();
        enemyDeath.speed = 3f;
    }

    // Update is called once per frame
    void Update()
    {
        // The radius check only runs while the player is no more than one unit below; otherwise
        // playerFound keeps its last value.
        if (GameObject.FindGameObjectWithTag("Player").transform.position.y >= transform.position.y-1f)
        {
            playerFound = Physics2D.OverlapCircle(transform.position, 3f, LayerMask.GetMask("Player"));
        }
        
        if (playerFound && canJump)
        {
            // The second assignment replaces the first, leaving only rotation frozen so gravity
            // and the jump force apply.
            rb.constraints = RigidbodyConstraints2D.None;
            rb.constraints = RigidbodyConstraints2D.FreezeRotation;
            if (transform.localScale.x == 1f)
            {
                rb.AddForce(new Vector2(50f, 150f));
            }
            else
            {
                rb.AddForce(new Vector2(-50f, 150f));
            }
            
            // canJump is never set back, so the hop happens once.
            canJump = false;
        }

        if (rb.velocity.y < 0)
        {
            anim.SetTrigger("slide");
        }

        if (canSlide)
        {
            if (transform.localScale.x == 1f)
            {
                // At speed 3 this covers 3 units sideways and 1.5 units down per second.
                transform.Translate(new Vector3(1f, -.5f) * enemyDeath.speed * Time.deltaTime);
            }
            else
            {
                transform.Translate(new Vector3(-1f, -.5f) * enemyDeath.speed * Time.deltaTime);
            }
        }
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            StopCoroutine("Pause");
            enemyDeath.speed = 0f;
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Platform")
        {
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            
            canSlide = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Hit")
        {
            if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
            {
                StartCoroutine("Pause");
            }
        }
    }

    IEnumerator Pause()
    {
        enemyDeath.speed = 0f;
        yield return new WaitForSeconds(.5f);
        enemyDeath.speed = 3f;
    }
}
