using UnityEngine;

/// <summary>
/// The warlock of the final fight: while alive it casts a copy of its spell at its own position
/// each time castTime passes; see SimpleBoss for its hits and death.
/// </summary>
public class FinalBoss : SimpleBoss<FinalBoss>
{
    public GameObject spell;
    public float castTime;
    private float castTimer;

    void Update()
    {
        castTimer += Time.deltaTime;
        if (!isDead && castTimer >= castTime)
        {
            castTimer = 0;
            Instantiate(spell, transform.position, Quaternion.identity);
        }
    }
}
