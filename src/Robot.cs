/*
 * Moves an enemy sideways every frame by EnemyDeath.speed and sets its speed, facing and animation
 * rate from where the player is and the sign of the player's x scale. It always moves the way the
 * player's scale points: right for 1, left for -1. When that leads toward the player it moves at
 * 3.5 with full animation speed; when it leads away it moves at 2 with half animation speed. If
 * the player's x equals its own, or the scale is not exactly 1 or -1, the previous values stay.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class Robot : MonoBehaviour
{
    private Animator anim;
    private GameObject player;
    private EnemyDeath enemyDeath;

    void Start()
    {
        enemyDeath = GetComponent<EnemyDeath>();
        anim = GetComponent<Animator>();
    }


    void Update()
    {
        player = GameObject.FindGameObjectWithTag("Player");

        // Translate runs before the checks, so each frame uses the speed chosen in the previous
        // frame.
        transform.Translate(Vector3.right * enemyDeath.speed * Time.deltaTime);

        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            if (player.transform.position.x > transform.position.x)
            {

                if (player.transform.localScale.x == 1)
                {
                    anim.speed = 1;
                    transform.localScale = new Vector3(1, 1, 1);
                    enemyDeath.speed = 3.5f;
                }
                else if (player.transform.localScale.x == -1)
                {
                    anim.speed = .5f;
                    transform.localScale = new Vector3(-1, 1, 1);
                    enemyDeath.speed = -2;
                }
            }
            else if (player.transform.position.x < transform.position.x)
            {
                if (player.transform.localScale.x == 1)
                {
                    anim.speed = .5f;
                    transform.localScale = new Vector3(1, 1, 1);
                    enemyDeath.speed = 2;
                }
                else if (player.transform.localScale.x == -1)
                {
                   
                    anim.speed = 1;
                    transform.localScale = new Vector3(-1, 1, 1);
                    enemyDeath.speed = -3.5f;

                }
            }
        }
        else
        {
            // In the death state the robot stops and its body freezes, and the animation speed
            // returns to 1 so the death animation plays at normal rate.
            anim.speed = 1;
            enemyDeath.speed = 0;
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;

        }
        
    }
}
