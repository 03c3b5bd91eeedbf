using UnityEngine;

/// <summary>
/// On the boss music object: the music stops once a boss sets disableTheme on dying.
/// </summary>
public class BossTheme : MonoBehaviour
{
    public static bool disableTheme;

    void Start()
    {
        disableTheme = false;
    }

    void Update()
    {
        if (disableTheme)
        {
            GetComponent<AudioSource>().Stop();
        }
    }
}
