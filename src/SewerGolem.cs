/*
 * Keeps a golem idle until it touches Ground, where it starts walking toward the player at the
 * speed held in EnemyDeath. Each Hit stops it for 0.5 s and then sets its speed to 2; that restore
 * is cancelled while the death animation plays. Crossing the golemLimit object's x forces it to
 * face left, turning it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]

public class SewerGolem : MonoBehaviour
{
    private Rigidbody2D rb;
    private Animator anim;
    private EnemyDeath enemyDeath;
    private bool canMove;

    private void Start()
    {
        canMove = false ;
        enemyDeath = GetComponent<EnemyDeath>();
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    private void Update()
    {
        if (canMove)
        {
            // Scale x of 1 means facing and moving left; any other value moves right.
            if (transform.localScale.x == 1f)
            {
                transform.Translate(Vector2.left * enemyDeath.speed * Time.deltaTime);
            }
            else
            {
                transform.Translate(Vector2.right * enemyDeath.speed * Time.deltaTime);
            }
        }

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            StopCoroutine("ShortPause");
        }

        if (transform.position.x >= GameObject.Find("golemLimit").transform.position.x)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            anim.SetTrigger("walk");
            canMove = true;
            // Each Ground contact re-aims at the player's current side.
            if (GameObject.FindGameObjectWithTag("Player").transform.position.x < transform.position.x)
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                transform.localScale = new Vector3(-1f, 1f, 1f);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Hit")
        {
            StartCoroutine("ShortPause");
        }
    }

    IEnumerator ShortPause()
    {
        enemyDeath.speed = 0f;
        yield return new WaitForSeconds(.5f);
        enemyDeath.speed = 2f;
    }
}
