/*
 * Launches a walking enemy in an arc toward the side it faces, then lets physics carry it until it
 * touches something tagged Ground. On landing the body is frozen and made kinematic, its first
 * child is destroyed, and the walk animation starts. After that it moves steadily along that side
 * at EnemyDeath's speed.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class Cyclop : MonoBehaviour
{
    public bool left;

    private Rigidbody2D rb;
    private EnemyDeath enemyDeath;
    private bool move;

    private void Awake()
    {
        enemyDeath = GetComponent<EnemyDeath>();
        rb = GetComponent<Rigidbody2D>();
    }

    void Start()
    {
        move = false;
        if (left)
        {
            transform.localScale = new Vector3(1, 1, 1);
            // A single force of (-50, 100), or (50, 100) on the right side, gives the jump.
            rb.AddForce(new Vector2(-50, 100));
        }
        else
        {
            transform.localScale = new Vector3(-1, 1, 1);
            rb.AddForce(new Vector2(50, 100));
        }

        
    }


    void Update()
    {
        if (move)
        {
            if (left)
            {
                transform.Translate(Vector2.left * enemyDeath.speed * Time.deltaTime);
            }
            else
            {
                transform.Translate(Vector2.right * enemyDeath.speed * Time.deltaTime);
            }
        }

    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.tag == "Ground")
        {
            // With the body frozen and kinematic, physics no longer moves it, so only Translate in
            // Update does.
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            rb.isKinematic = true;

            if (transform.GetChild(0) != null)
            {
                Destroy(transform.GetChild(0).transform.gameObject);
            }
            
            GetComponent<Animator>().SetTrigger("walk");

            move = true;
        }
    }

}
