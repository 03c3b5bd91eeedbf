/*
 * Once the player comes within 3.5 units, or at once if startAwake is set, the mosquito dives and
 * then climbs. It moves 5 units per second sideways toward its facing. The shared EnemyDeath speed
 * serves as its falling speed, starting at 7 and dropping by 10 per second. It stops while the
 * death animation plays.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class Mosquito : MonoBehaviour
{
    private bool dive;
    private EnemyDeath enemyDeath;
    private GameObject player;
    private bool canStart;
    public bool startAwake;

    private void Start()
    {
        dive = true;
        canStart = false;
        enemyDeath = GetComponent<EnemyDeath>();
        enemyDeath.speed = 7f;
    }

    private void Update()
    {
        bool playerFound = Physics2D.OverlapCircle(transform.position, 3.5f, LayerMask.GetMask("Player"));
        if (playerFound)
        {
            canStart = true;
        }

        if (canStart || startAwake)
        {
            if (dive)
            {
                if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
                {
                    if (transform.localScale.x == 1f)
                    {
                        transform.Translate(new Vector3(5f, -enemyDeath.speed) * Time.deltaTime);
                    }
                    else
                    {
                        transform.Translate(new Vector3(-5f, -enemyDeath.speed) * Time.deltaTime);
                    }
                    // Example: speed reaches 0 after 0.7 s, the lowest point. It reaches the -8
                    // limit near 1.5 s, after which the mosquito rises at about 8 per second.
                    if (enemyDeath.speed > -8f)
                    {
                        enemyDeath.speed -= 10f * Time.deltaTime;
                    }
                }
            }
        }
    }
}
