/*
 * Flies a spell in a straight line toward where the player stood when it spawned, at the shared
 * speed, and removes it about 4 seconds later.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class WitchSpell : MonoBehaviour
{
    Vector3 normalizeDir;
    GameObject target;
    EnemyDeath enemyDeath;

    void Start()
    {
        enemyDeath = GetComponent<EnemyDeath>();

        target = GameObject.FindGameObjectWithTag("Player");
        // The direction is fixed here and never updated, so the spell does not follow the player.
        normalizeDir = (target.transform.position - transform.position).normalized;
    }

    void Update()
    {
        transform.position += normalizeDir * enemyDeath.speed * Time.deltaTime;
        Destroy(gameObject, 4);
    }
}
