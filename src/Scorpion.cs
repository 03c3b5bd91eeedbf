/*
 * Keeps a hopping enemy hanging with zero gravity until the player comes within 6 units or
 * startAwake is set, then turns gravity on. From then on, each touch of Ground pushes it 100 up
 * and 100 sideways, left when its x scale is 1 and right otherwise, so it keeps hopping. A Hit
 * trigger freezes the body for half a second through Pause, and the death animation freezes it for
 * good.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class Scorpion : MonoBehaviour
{
    private Rigidbody2D rb;
    public bool startAwake;
    private bool canStart;

    void Start()
    {
        canStart = false;
        rb = GetComponent<Rigidbody2D>();
        rb.gravityScale = 0;
    }

    void Update()
    {
        Collider2D playerFound = Physics2D.OverlapCircle(transform.position, 6f, LayerMask.GetMask("Player"));
        if (playerFound || startAwake)
        {
            canStart = true;
            rb.gravityScale = 1;
        }

        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            // Stopping Pause keeps it from unfreezing the body during the death animation.
            StopCoroutine("Pause");
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground" && canStart)
        {
            if (transform.localScale.x == 1)
            {
                rb.AddForce(new Vector2(-100, 100));
            }
            else
            {
                rb.AddForce(new Vector2(100, 100));
            }
        }
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Hit")
        {
            StartCoroutine("Pause");
        }
    }

    IEnumerator Pause()
    {
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        yield return new WaitForSeconds(.5f);
        rb.constraints = RigidbodyConstraints2D.None;
        // This assignment replaces the one before it, so the body ends up with only rotation
        // locked.
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
    }
}
