/*
 * The lion stays still, with its animator off, until the player comes within 3.5 units. It then
 * fires one projectile and, 0.2 s later, turns its animator on and hops left with a (-100, 150)
 * push. It repeats that hop on each Ground contact.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class Lion : MonoBehaviour
{
    private EnemyDeath enemyDeath;
    private bool canStart, isCreated;
    private Rigidbody2D rb;
    [SerializeField] private GameObject projectile;

    void Start()
    {
        canStart = false;
        isCreated = false;
        GetComponent<Animator>().enabled = false;
        enemyDeath = GetComponent<EnemyDeath>();
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        bool playerFound = Physics2D.OverlapCircle(transform.position, 3.5f, LayerMask.GetMask("Player"));
        // isCreated is never cleared, so this triggers once per lion.
        if (playerFound && !isCreated)
        {
            StartCoroutine("Move");
            isCreated = true;
        }

        if (canStart)
        {
            GetComponent<Animator>().enabled = true;
            // Schedules removal five seconds out.
            Destroy(gameObject, 5f);
        }
    }

    IEnumerator Move()
    {
        Instantiate(projectile, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(.2f);
        canStart = true;
        rb.AddForce(new Vector2(-100f, 150f));
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground" && canStart)
        {
            rb.AddForce(new Vector2(-100f, 150f));
        }
    }
}
