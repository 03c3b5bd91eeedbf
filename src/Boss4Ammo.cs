/*
 * Gives each spawned projectile one push on creation, left or right by the left flag with the same
 * upward part, and removes it after five seconds.
 */
using UnityEngine;

public class Boss4Ammo : MonoBehaviour
{
    [SerializeField] private float xSpeed, ySpeed;
    private Rigidbody2D rb;
    [SerializeField] private bool left;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        if (left)
        {
            rb.AddForce(new Vector2(-xSpeed, ySpeed));
        }
        else
        {
            rb.AddForce(new Vector2(xSpeed, ySpeed));
        }
    }

    private void Update()
    {
        Destroy(gameObject, 5f);
    }
}
