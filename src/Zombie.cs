/*
 * Walks a zombie in the direction it faces once the player has come within 7 units, or from the
 * start when startAwake is set. After each move, it turns around when the ground ahead ends, using
 * the same ledge probe as AxeMan. Facing comes from localScale.x, where 1 means facing left.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class Zombie : MonoBehaviour
{
    /// <summary>
    /// canMove latches true on first detection and is never cleared, so the zombie keeps walking
    /// after the player moves away.
    /// </summary>
    bool playerFound, canMove;
    EnemyDeath enemyDeath;
    bool grounded;

    [SerializeField]
    bool startAwake;

    void Start()
    {
        canMove = false;
        playerFound = false;
        enemyDeath = GetComponent<EnemyDeath>();
    }

    void Update()
    {
        playerFound = Physics2D.OverlapCircle(transform.position, 7f, LayerMask.GetMask("Player"));

        if (playerFound)
            canMove = true;

        
        if (canMove || startAwake)
        {
            if (transform.localScale.x == 1)
            {
                // The target one unit away only sets the direction; the actual step is speed times
                // frame time.
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x - 1, transform.position.y), enemyDeath.speed * Time.deltaTime);
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x + 1, transform.position.y), enemyDeath.speed * Time.deltaTime);
            }
        }

        // The edge check runs after the move, so a flip takes effect on the next frame's movement.
        GroundCheck();

    }

    private void GroundCheck()
    {
        BoxCollider2D col = GetComponent<BoxCollider2D>();

        if (transform.localScale.x == 1)
        {
            // Probes 0.7 units down from 0.3 units beyond the collider's leading edge; with the
            // left edge at x = 2, the ray starts at x = 1.7.
            grounded = Physics2D.Raycast(new Vector3(col.bounds.min.x - 0.3f, transform.position.y), Vector3.down, 0.7f, LayerMask.GetMask("Ground"));
        }
        else
        {
            grounded = Physics2D.Raycast(new Vector3(col.bounds.max.x + 0.3f, transform.position.y), Vector3.down, 0.7f, LayerMask.GetMask("Ground"));
        }

        // With no ground ahead, the facing flips, which reverses both the walk and the next probe.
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
