/*
 * Runs a witch that stays hidden and without collision until the player enters a 5-unit circle.
 * From then on, each time shuffle is true, it jumps to a random spot within 3 units of the player
 * and faces them. EnterBlinks then blinks it in, casts one spell, starts ExitBlinks to fade it
 * out, and re-arms shuffle. The whole object is destroyed about 7 seconds after the first
 * activation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class Witch : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    Animator anim;
    /// <summary>
    /// shuffle being true lets Update begin one new appearance; only the end of EnterBlinks sets it
    /// back, so appearances never overlap.
    /// </summary>
    bool shuffle = true, canStart;

    [SerializeField]
    GameObject spell;

    public AudioClip appearClip;

    private void Start()
    {
        canStart = false;
        anim = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;
    }

    private void Update()
    {
        bool playerFound = Physics2D.OverlapCircle(transform.position, 5f, LayerMask.GetMask("Player"));

        if (playerFound)
        {
            canStart = true;
        }

        // The player is looked up by tag every frame even before activation, so a Player-tagged
        // object must exist.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Vector2 playerPos = new Vector2(player.transform.position.x, player.transform.position.y);

        if (canStart)
        {
            // Called every frame once active; the first call fixes destruction at about 7 seconds,
            // which leaves room for roughly one full cycle.
            Destroy(gameObject, 7f);

            if (shuffle)
            {
                StartCoroutine(EnterBlinks(0.3f, 0.03f));

                // insideUnitCircle times 3 gives an offset of up to 3 units in any direction, and
                // assigning the Vector2 sets z to 0.
                transform.position = playerPos + Random.insideUnitCircle * 3;

                if (transform.position.x > player.transform.position.x)
                {
                    transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }

                shuffle = false;
            }
        }
    }

    IEnumerator EnterBlinks(float duration, float blinkTime)
    {
        GetComponent<AudioSource>().PlayOneShot(appearClip);

        // Toggles visibility every blinkTime until duration is used up; with 0.3 and 0.03 that is
        // about ten toggles over about 0.3 seconds.
        while (duration > 0)
        {
            duration -= blinkTime;

            spriteRenderer.enabled = !spriteRenderer.enabled;

            yield return new WaitForSeconds(blinkTime);

        }

        // Forces the witch visible and hittable whatever the toggle count left it as.
        spriteRenderer.enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;

        yield return new WaitForSeconds(0.5f);

        anim.SetBool("casting", true);

        Instantiate(spell, transform.position, Quaternion.identity);

        yield return new WaitForSeconds(0.5f);

        anim.SetBool("casting", false);

        yield return new WaitForSeconds(0.5f);

        // ExitBlinks runs separately, so the 2-second wait below counts from its start, and the
        // next appearance comes about 1.7 seconds after the witch is hidden.
        StartCoroutine(ExitBlinks(0.3f, 0.03f));

        yield return new WaitForSeconds(2);

        shuffle = true;
    }

    IEnumerator ExitBlinks(float duration, float blinkTime)
    {
        while (duration > 0)
        {
            duration -= blinkTime;

            spriteRenderer.enabled = !spriteRenderer.enabled;

            yield return new WaitForSeconds(blinkTime);

        }

        spriteRenderer.enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;
    }


}
