/*
 * Runs a boss through a repeating, timed attack cycle. It teleports to a random outer spot and
 * glides toward the matching inner spot while decoy clones glide in with it. Then the clones blink
 * away, the boss casts a three-part spell and dives at the player for three seconds. Update starts
 * Cycle whenever cycled is false and Cycle clears it at the end, so each cycle starts as soon as
 * the last one ends. Boss5Clone reads the static moveIn flag to move in step. Hits lower life from
 * 13 and flash a mask overlay; at zero the boss sinks, blinks out and sets isDead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss5 : MonoBehaviour
{
    private SpriteRenderer sRenderer;
    private SpriteMask mask;

    [SerializeField]
    private GameObject[] inPos, outPos, clones, bossSpell;
    /// <summary>
    /// One flag per outer spot, set by PositionStatus when the boss sits exactly on that spot and
    /// cleared by Cycle before each teleport. MoveIn and PositionStatus read entries 0 to 4 of
    /// outPos and inPos, so both arrays need at least five entries.
    /// </summary>
    private bool[] onPos = new bool[5];
    /// <summary>
    /// Static, so clone scripts read it without a reference, and every Boss5 instance shares the
    /// one value.
    /// </summary>
    public static bool moveIn;

    private Animator anim;
    private bool cycled;

    private Vector3 normalizeDir;
    private GameObject target;
    private bool dive;
    private float speed;

    [SerializeField]
    private Sprite[] playerSprite;

    [SerializeField]
    private Sprite[] maskSprite;

    [SerializeField]
    private GameObject maskElement;

    private int life;
    private bool instantDeath, deathBlink;
    /// <summary>
    /// Set true only at the end of DoBlinks, after the death blink finishes.
    /// </summary>
    public static bool isDead;

    /// <summary>
    /// Local y above which the defeated boss keeps sinking; at or below it the boss is snapped to y
    /// -1.67.
    /// </summary>
    public float deathPos;

    public GameObject colLeft, colRight;

    public AudioClip spellClip, damageClip, deathClip;
    private bool playDead;

    public bool resetMusic;

    public GameObject musicManager, healthPot;

    void Start()
    {
        playDead = false;
        moveIn = false;
        cycled = false;
        speed = 3.5f;
        life = 13;
        instantDeath = false;
        deathBlink = false;
        anim = GetComponent<Animator>();
        transform.localPosition = outPos[Random.Range(0, outPos.Length)].transform.localPosition;
        sRenderer = GetComponent<SpriteRenderer>();
        mask = GetComponent<SpriteMask>();
        isDead = false;

        maskElement.SetActive(false);
    }


    void Update()
    {
        Vector3 posMax = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));

        // The left collider is placed at the negated right edge, which matches the left camera
        // edge only when the camera is centered on x 0.
        colLeft.transform.position = new Vector3(-posMax.x, colLeft.transform.position.y, 0);
        colRight.transform.position = new Vector3(posMax.x, colRight.transform.position.y, 0);

        if (!cycled)
        {
            StartCoroutine("Cycle");
            cycled = true;
        }

        if (moveIn)
        {
            MoveIn();
        }

        if (dive)
        {
            // normalizeDir is fixed when the dive starts, so the dive is a straight line; Pause
            // setting speed to 0 also halts it.
            transform.localPosition += normalizeDir * speed * Time.deltaTime;
        }

        MaskSettings();
        PositionStatus();
    }

    #region FUNCTIONS
    void PositionStatus()
    {
        // Vector3 equality only holds when the boss sits on a spot, as right after Cycle's
        // teleport. Spots 0 and 2 use the side animation at normal scale, spots 1 and 3 the
        // mirrored scale, and spot 4 turns the side animation off.
        if(transform.localPosition == outPos[0].transform.localPosition || transform.localPosition == outPos[2].transform.localPosition)
        {
            anim.SetBool("side", true);
            transform.localScale = new Vector3(1, 1, 1);
        }
        else if(transform.localPosition == outPos[1].transform.localPosition || transform.localPosition == outPos[3].transform.localPosition)
        {
            anim.SetBool("side", true);
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else if(transform.localPosition == outPos[4].transform.localPosition)
        {
            anim.SetBool("side", false);
            transform.localScale = new Vector3(1, 1, 1);
        }

        // Flags are only set here, never cleared, so the flag for the current spot stays true
        // until Cycle resets all five.
        for (int i = 0; i < outPos.Length; i++)
        {
            if(transform.localPosition == outPos[i].transform.localPosition)
            {
                onPos[i] = true;
            }
        }

        // A 0.6-unit ray straight down tells whether the sinking boss has landed.
        bool grounded = Physics2D.Raycast(transform.localPosition, Vector2.down, 0.6f, LayerMask.GetMask("Ground"));

        if(life <= 0)
        {
            // This branch runs every frame once life reaches 0; playDead, instantDeath and
            // deathBlink make the sound, the snap animation and the blink happen once each.
            BossTheme.disableTheme = true;

            if (!playDead)
            {
                if(GameObject.FindGameObjectWithTag("SoundManager2") != null)
                {
                    Destroy(GameObject.FindGameObjectWithTag("SoundManager2"));
                }
                GetComponent<AudioSource>().PlayOneShot(deathClip);
                playDead = true;
            }

            // Above deathPos the boss sinks 2 units per second with the death trigger while
            // airborne, and switches to death2 once the ray finds ground.
            if(transform.localPosition.y > deathPos)
            {
                
                if(!grounded)
                {
                    transform.Translate(Vector2.down * 2 * Time.deltaTime);
                    anim.SetTrigger("death");
                }
                else if(grounded)
                {
                    anim.SetTrigger("death2");
                }
            }
            else
            {
                // The two-argument constructor also sets z to 0.
                transform.localPosition = new Vector3(transform.localPosition.x, -1.67f);
                if (!instantDeath)
                {
                    StartCoroutine("InstantDeathAnim");
                    instantDeath = true;
                }
            }
            if (!deathBlink)
            {
                // DoBlinks waits 2 s, then toggles the renderer every 0.05 s for 0.3 s (six
                // toggles) before hiding the boss for good.
                StartCoroutine(DoBlinks(.3f, .05f));
                deathBlink = true;
            }
        }
    }

    void MoveIn()
    {
        // Each flag pulls the boss toward its own inner spot; if several were set, each matching
        // MoveTowards would run in turn in the same frame.
        if (onPos[0])
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, inPos[0].transform.localPosition, speed * Time.deltaTime);
        }
        if (onPos[1])
        {
            transform.localPosition= Vector3.MoveTowards(transform.localPosition, inPos[1].transform.localPosition, speed * Time.deltaTime);
        }
        if (onPos[2])
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, inPos[2].transform.localPosition, speed * Time.deltaTime);
        }
        if (onPos[3])
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, inPos[3].transform.localPosition, speed * Time.deltaTime);
        }
        if (onPos[4])
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, inPos[4].transform.localPosition, speed * Time.deltaTime);
        }
    }

    void MaskSettings()
    {
        // Uses the mask sprite at the same index as the current body sprite, so maskSprite must
        // line up with playerSprite and be at least as long; with no match the mask keeps its last
        // sprite.
        for (int i = 0; i < playerSprite.Length; i++)
        {
            if(sRenderer.sprite == playerSprite[i])
            {
                mask.sprite = maskSprite[i];
            }
        }
    }
    #endregion

    #region COROUTINE
    /// <summary>
    /// Timeline: wait 1 s, teleport, wait 2 s, glide in for about 4.06 s (clones blink after 2 s,
    /// spells 0.5 s later), dive for 3 s. Then the clones are shown again and cycled is cleared.
    /// One cycle takes about 10.06 s.
    /// </summary>
    IEnumerator Cycle()
    {
        yield return new WaitForSeconds(1f);
        transform.localPosition = outPos[Random.Range(0, outPos.Length)].transform.localPosition;
        // Clearing every flag lets the next PositionStatus mark only the new spot.
        for (int i = 0; i < onPos.Length; i++)
        {
            onPos[i] = false;
        }
        yield return new WaitForSeconds(2f);
        moveIn = true;
        yield return new WaitForSeconds(2f);

        StartCoroutine(DoBlinksClone(.3f, .05f));
        yield return new WaitForSeconds(.5f);

        GetComponent<AudioSource>().PlayOneShot(spellClip);

        // The two follow-up spells spawn 0.03 s apart and are parented to the first.
        GameObject mainSpell = Instantiate(bossSpell[0], transform.position, Quaternion.identity);
        yield return new WaitForSeconds(.03f);
        GameObject spell = Instantiate(bossSpell[1], transform.position, Quaternion.identity);
        spell.transform.parent = mainSpell.transform;
        yield return new WaitForSeconds(.03f);
        GameObject spell2 = Instantiate(bossSpell[2], transform.position, Quaternion.identity);
        spell2.transform.parent = mainSpell.transform;

        yield return new WaitForSeconds(1.5f);
        moveIn = false;

        // The direction to the player is taken once, right before the dive.
        target = GameObject.FindGameObjectWithTag("Player");

        normalizeDir = (target.transform.position - transform.position).normalized;

        dive = true;

        yield return new WaitForSeconds(3);
        dive = false;

        // Re-enables the clones hidden by DoBlinksClone or on reaching the boss; with moveIn now
        // false, Boss5Clone keeps them at their outer spots for the next cycle.
        for (int i = 0; i < clones.Length; i++)
        {
            clones[i].GetComponent<SpriteRenderer>().enabled = true;
        }

        cycled = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Hit")
        {
            // Each Hit trigger costs one point, so 13 hits defeat the boss.
            life--;
            GetComponent<AudioSource>().PlayOneShot(damageClip);
            StartCoroutine("Mask");
            StartCoroutine("Pause");
            if (life <= 0)
            {
                // Stopping the cycle and hiding the clones, the mask and the collider leaves
                // PositionStatus's death branch in control; the disabled BoxCollider2D gets no
                // more Hit triggers.
                StopCoroutine("Mask");
                StopCoroutine("Pause");
                StopCoroutine("Cycle");

                for (int i = 0; i < clones.Length; i++)
                {
                    clones[i].SetActive(false);

                }

                maskElement.SetActive(false);
                GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }

    IEnumerator DoBlinksClone(float duration, float blinkTime)
    {
        // Flips each clone renderer every 0.05 seconds for 0.3 seconds, then leaves them hidden.
        while (duration > 0f)
        {
            duration -= blinkTime;
            foreach (GameObject go in clones)
            {
                var sR = go.GetComponent<SpriteRenderer>();
                sR.enabled = !sR.enabled;
            }
            yield return new WaitForSeconds(blinkTime);
        }

        foreach (GameObject go in clones)
        {
            go.GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    IEnumerator DoBlinks(float duration, float blinkTime)
    {
        yield return new WaitForSeconds(2);
        while (duration > 0f)
        {
            duration -= blinkTime;
            sRenderer.enabled = !sRenderer.enabled;
            yield return new WaitForSeconds(blinkTime);
        }

        // With resetMusic set, a new music manager is spawned and the health potion shown once the
        // boss has blinked out.
        if (resetMusic)
        {
            Instantiate(musicManager);
            healthPot.SetActive(true);

        }
        sRenderer.enabled = false;
        isDead = true;
    }

    IEnumerator Mask()
    {
        // Two on-off flashes of the mask overlay over 0.3 s.
        maskElement.SetActive(true);
        yield return new WaitForSeconds(.1f);
        maskElement.SetActive(false);
        yield return new WaitForSeconds(.1f);
        maskElement.SetActive(true);
        yield return new WaitForSeconds(.1f);
        maskElement.SetActive(false);
    }

    IEnumerator Pause()
    {
        // Freezes gliding and diving for 0.2 s after a hit.
        speed = 0;
        yield return new WaitForSeconds(.2f);
        speed = 3.5f;
    }

    IEnumerator InstantDeathAnim()
    {
        // Used when the boss dies at or below deathPos: since there is no fall, death and death2
        // are fired 0.2 s apart.
        anim.SetTrigger("death");
        yield return new WaitForSeconds(.2f);
        anim.SetTrigger("death2");
    }
    #endregion
}
