/*
 * Launches a thrown axe once in an arc, up and to the left or right, and removes it about five
 * seconds later.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class Axe : MonoBehaviour
{
    EnemyDeath enemyDeath;

    Rigidbody2D rb;

    [SerializeField]
    bool left;

    void Start()
    {
        enemyDeath = GetComponent<EnemyDeath>();
        rb = GetComponent<Rigidbody2D>();

        if (left)
        {
            // The left flag picks the sign of the sideways push; the upward part is the same
            // either way.
            rb.AddForce(new Vector2(-100, 250));
        }
        else
        {
            rb.AddForce(new Vector2(100, 250));
        }
    }

    void Update()
    {
        // This runs every frame and schedules destruction each time, so the earliest call, made on
        // the first frame, decides when the axe goes.
        Destroy(gameObject, 5);
    }
}
