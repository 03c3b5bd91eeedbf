using UnityEngine;

/// <summary>
/// A boss that only takes hits: each hit from a collider tagged "Hit" lowers its life, and at zero
/// the boss music stops, its collider goes off and isDead turns true. Boss2, Boss3 and FinalBoss are
/// these; each has its own static isDead.
/// </summary>
public class SimpleBoss<T> : MonoBehaviour where T : SimpleBoss<T>
{
    public static bool isDead;
    public int life = 10;

    void Awake()
    {
        // Static, so it is cleared on each load, before any Start of the scene reads it.
        isDead = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Hit")
        {
            life--;
            if (life <= 0)
            {
                BossTheme.disableTheme = true;
                GetComponent<Collider2D>().enabled = false;
                isDead = true;
            }
        }
    }
}
