/*
 * Patrols an enemy left and right at 1.5 units per second once the player comes within 4 units or
 * startAwake is set. It turns around half a unit past either camera edge, or when a 0.5-unit ray
 * to either side hits Ground. Hits set speed to zero for half a second through Pause, and the
 * death animation stops it for good.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class WalkingDog : MonoBehaviour
{
    private EnemyDeath enemyDeath;
    private bool canMove;
    private bool moveLeft;
    public bool startAwake;

    void Start()
    {
        canMove = false;
        enemyDeath = GetComponent<EnemyDeath>();
        enemyDeath.speed = 1.5f;
    }


    void Update()
    {
        Collider2D playerFound = Physics2D.OverlapCircle(transform.position, 4f, LayerMask.GetMask("Player"));

        if(playerFound || startAwake)
        {
            // canMove is never reset, so patrolling continues after the player leaves range.
            canMove = true;
        }

        Vector3 posMin = Camera.main.ScreenToWorldPoint(Vector3.zero);
        Vector3 posMax = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));

        // Both rays start at the center, so they find Ground colliders within 0.5 units to the
        // right or left.
        bool forwardRay = Physics2D.Raycast(transform.position, Vector2.right, 0.5f, LayerMask.GetMask("Ground"));
        bool backRay = Physics2D.Raycast(transform.position, -Vector2.right, 0.5f, LayerMask.GetMask("Ground"));

        // When both rays hit, as in a gap narrower than one unit, this first branch wins and the
        // dog heads left.
        if (transform.position.x >= posMax.x + 0.5f || forwardRay)
        {
            moveLeft = true;
        }
        else if (transform.position.x <= posMin.x - 0.5f || backRay)
        {
            moveLeft = false;
        }

        if (canMove)
        {
            if (moveLeft)
            {
                // A positive x scale goes with moving left and a negative one with moving right.
                transform.localScale = new Vector3(1, 1, 1);
                transform.Translate(Vector3.left * enemyDeath.speed * Time.deltaTime);
            }
            else if (!moveLeft)
            {
                transform.localScale = new Vector3(-1, 1, 1);
                transform.Translate(Vector3.right * enemyDeath.speed * Time.deltaTime);
            }
        }

        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            // Stopping Pause keeps its resume from setting speed back to 1.5 while the death
            // animation plays.
            StopCoroutine("Pause");
            enemyDeath.speed = 0;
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
        enemyDeath.speed = 0;
        yield return new WaitForSeconds(.5f);
        enemyDeath.speed = 1.5f;
    }
}
