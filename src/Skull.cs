/*
 * Moves a skull left at its speed while ground lies within 0.15 units below it; otherwise it
 * drifts left at half that speed while falling 5 units per second.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class Skull : MonoBehaviour
{
    EnemyDeath enemyDeath;

    void Start()
    {
        enemyDeath = GetComponent<EnemyDeath>();    
    }

    void Update()
    {
        bool grounded = Physics2D.Raycast(transform.position, Vector3.down, 0.15f, LayerMask.GetMask("Ground"));

        if (grounded)
            transform.Translate(Vector3.left * enemyDeath.speed * Time.deltaTime);
        else
            transform.Translate(new Vector3(-enemyDeath.speed/2, -5) * Time.deltaTime);
    }
}
