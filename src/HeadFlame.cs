/*
 * Moves a flame along a shallow diagonal, left and slightly up or right and slightly down, at the
 * EnemyDeath speed, and removes it five seconds later.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class HeadFlame : MonoBehaviour
{
    EnemyDeath enemyDeath;

    [SerializeField]
    bool left;

    private void Start()
    {
        enemyDeath = GetComponent<EnemyDeath>();
    }

    void Update()
    {
        if (left)
        {
            // Translate moves in local space, scaled by speed and frame time.
            transform.Translate(new Vector3(-1, 0.12f) * enemyDeath.speed * Time.deltaTime);
        }
        else
        {
            transform.Translate(new Vector3(1, -0.12f) * enemyDeath.speed * Time.deltaTime);
        }

        Destroy(gameObject, 5);
    }
}
