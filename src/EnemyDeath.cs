using UnityEngine;

/// <summary>
/// Shared by every enemy and enemy projectile: holds its speed, and kills it on the first hit from a
/// collider tagged "Hit" (the player's attack box).
/// </summary>
[RequireComponent(typeof(Animator))]
public class EnemyDeath : MonoBehaviour
{
    /// <summary>Set in the scene where the enemy's own script does not set it.</summary>
    public float speed;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Hit")
        {
            // The enemy scripts test for this state to stop moving and attacking.
            GetComponent<Animator>().Play("EnemyDeath");
            // Its colliders go off so the dying enemy no longer hurts the player.
            foreach (Collider2D col in GetComponents<Collider2D>())
            {
                col.enabled = false;
            }
            // Removed once the death animation has had time to show.
            Destroy(gameObject, 0.5f);
        }
    }
}
