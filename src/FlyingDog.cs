/*
 * Sends an enemy diving in a straight line toward the player once the player is within 4 units and
 * below it. The direction is captured on the first trigger and reused, so the dive does not home
 * in afterwards and never stops once started.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class FlyingDog : MonoBehaviour
{
    Vector3 normalizeDir;
    GameObject target;
    EnemyDeath enemyDeath;

    bool dive;
    bool getPos;

    void Start()
    {
        dive = false;
        getPos = false;
        enemyDeath = GetComponent<EnemyDeath>();
        target = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {
        bool instaDive = Physics2D.OverlapCircle(transform.position, 4, LayerMask.GetMask("Player"));

        if (target.transform.position.y < transform.position.y && instaDive)
        {
            if (!getPos)
            {
                // Normalized so the per-frame step depends only on the EnemyDeath speed, not on
                // the distance to the player.
                normalizeDir = (target.transform.position - transform.position).normalized;
                getPos = true;
            }
            dive = true;
        }

        if (dive)
        {
            transform.position += normalizeDir * enemyDeath.speed * Time.deltaTime;
        }
    }
}
