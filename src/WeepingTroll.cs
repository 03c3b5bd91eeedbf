/*
 * Moves a troll around an ellipse centred on the center object, shifted up by centerOffset, once
 * the player first comes within 4 units. It flips its sprite by which side of the centre it is on.
 * Motion pauses while the death animation plays.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class WeepingTroll : MonoBehaviour
{
    
    private EnemyDeath enemyDeath;

    [SerializeField] private float radius1, radius2;
    private float currentAngle, speed;
    [SerializeField] private float timeToCompleteCircle;
    [SerializeField] private GameObject center;
    private bool canStart;
    public float centerOffset;

    private void Start()
    {
        canStart = false;
    }

    private void Awake()
    {
        speed = 2* Mathf.PI / timeToCompleteCircle;
    }

    private void Update()
    {
        bool playerFound = Physics2D.OverlapCircle(transform.position, 4f, LayerMask.GetMask("Player"));
        if (playerFound)
        {
            canStart = true;
        }

        if (canStart)
        {
            if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
            {
                // Angular speed is 2π over timeToCompleteCircle, recomputed every frame; with 4
                // seconds it is about 1.571 radians per second.
                speed = 2 * Mathf.PI / timeToCompleteCircle;
                currentAngle += Time.deltaTime * speed;

                if (center != null)
                {
                    // radius1 is the horizontal half-axis and radius2 the vertical one; angle 0 is
                    // the right-most point.
                    float x = center.transform.position.x + radius1 * Mathf.Cos(currentAngle);
                    float y = center.transform.position.y + centerOffset + radius2 * Mathf.Sin(currentAngle);
                    transform.position = new Vector3(x, y, transform.position.z);

                    // Update the sprite direction based on the circular movement angle
                    if (transform.position.x > center.transform.position.x + Mathf.Abs((radius1 / 2f) - 0.1f))
                    {

                        // Example with radius1 2: the troll faces -1 past center + 0.9 and 1 below
                        // center - 1.1. Between the two it keeps its last facing.
                        transform.localScale = new Vector3(-1, 1, 1);
                    }
                    else if (transform.position.x < center.transform.position.x - Mathf.Abs((radius1 / 2f) + 0.1f))
                    {
                        transform.localScale = new Vector3(1, 1, 1);
                    }
                }
            }
        }
    }
}
