/*
 * Runs a boss that blinks into view, rises to local y 2.45 and then bobs. Cycle repeats an attack
 * loop: pause, shoot a spark from the first child, resume, then blink out with the collider off,
 * jump to a random point from pos and blink back in. The static life and isDead are shared with
 * the spark scripts. Each Hit trigger costs one life and flashes maskElement; at zero, every
 * routine is stopped and the Death sequence plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Warlock : MonoBehaviour
{
    [SerializeField] private GameObject spark;
    [SerializeField] private GameObject[] pos;
    [SerializeField] private Sprite[] playerSprite, maskSprite;
    private SpriteMask mask;
    [SerializeField] private GameObject maskElement;
    private SpriteRenderer sRenderer;
    private BoxCollider2D boxCollider;
    private Animator anim;
    private bool moveUp, canMove, cycled;
    private float speed;
    /// <summary>
    /// Because life is static, Start resets it to 15 for each new boss instance.
    /// </summary>
    public static int life;
    public static bool isDead;
    public AudioClip hitClip, shotClip, deathclip;
    public AudioSource clipSource, themeSource;

    // Start is called before the first frame update
    void Start()
    {
        moveUp = true;
        canMove = true;
        cycled = false;
        life = 15;
        isDead = false;
        speed = 1.2f;
        anim = GetComponent<Animator>();
        sRenderer = GetComponent<SpriteRenderer>();
        boxCollider = GetComponent<BoxCollider2D>();
        mask = GetComponent<SpriteMask>();
        StartCoroutine(FadeIn(0.5f, 0.05f));
        // The collider is disabled here and turned back on at the end of FadeIn, so the boss
        // cannot be hit while blinking in.
        boxCollider.enabled = false;
        maskElement.SetActive(false);
        if (GameObject.FindGameObjectWithTag("SoundManager2") != null)
        {
            Destroy(GameObject.FindGameObjectWithTag("SoundManager2"));
        }
    }

    // Update is called once per frame
    void Update()
    {
        MaskSettings();
       
        if (canMove)
        {
            if (moveUp)
            {
                // Rises to local y 2.45, then bobs between it and 2 at the slower speed of 0.5.
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x, 2.45f), speed * Time.deltaTime);
            }
            else if (!moveUp)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x, 2f), speed * Time.deltaTime);
            }

            // Exact comparison works because MoveTowards returns the target itself once it is
            // within one step.
            if (transform.localPosition.y == 2.45f)
            {
                speed = 0.5f;
                moveUp = false;
            }
            else if (transform.localPosition.y == 2f)
                moveUp = true;
        }

        // Cycle begins on the first frame the boss starts moving down. It starts again whenever
        // cycled has been cleared, which Cycle does after about 6 seconds.
        if (!moveUp && !cycled)
        {
            StartCoroutine("Cycle");
            cycled = true;
        }

        if (life <= 0)
            themeSource.enabled = false;
    }

    void MaskSettings()
    {
        // playerSprite and maskSprite are parallel arrays. The mask takes the entry with the same
        // index as the current sprite, and keeps its old sprite when none matches.
        for (int i = 0; i < playerSprite.Length; i++)
        {
            if (sRenderer.sprite == playerSprite[i])
            {
                mask.sprite = maskSprite[i];
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Hit")
        {
            clipSource.PlayOneShot(hitClip);
            life--;
            // life is decremented before this test, so the fifteenth hit goes to the death branch.
            if (life > 0)
            {
                StartCoroutine("Mask");
            }
            else if (life <= 0)
            {
                canMove = false;
                StopCoroutine("Mask");
                StopCoroutine("Cycle");
                StopCoroutine("FadeIn");
                StopCoroutine("FadeOut");
                // Forces the sprite visible and the collider off in case death interrupted a
                // blink.
                sRenderer.enabled = true;
                boxCollider.enabled = false;
                StartCoroutine("Death");
                
            }
        }
    }

    IEnumerator Cycle()
    {
        yield return new WaitForSeconds(1f);
        canMove = false;
        anim.SetBool("shooting", true);
        yield return new WaitForSeconds(0.5f);
        clipSource.PlayOneShot(shotClip);
        Instantiate(spark, transform.GetChild(0).transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1.5f);
        anim.SetBool("shooting", false);
        canMove = true;
        yield return new WaitForSeconds(1f);
        boxCollider.enabled = false;
        StartCoroutine(FadeOut(0.2f, 0.05f));
        yield return new WaitForSeconds(2f);
        StartCoroutine(FadeIn(0.2f, 0.05f));
        cycled = false;
       
    }

    IEnumerator FadeIn(float duration, float blinkTime)
    {
        // Each pass toggles visibility once per blinkTime, so a duration of 0.5 with a blinkTime
        // of 0.05 gives about ten toggles before the sprite is forced visible.
        while (duration > 0f)
        {
            duration -= blinkTime;
            sRenderer.enabled = !sRenderer.enabled;
            yield return new WaitForSeconds(blinkTime);
        }
        sRenderer.enabled = true;
        boxCollider.enabled = true;
    }

    IEnumerator FadeOut(float duration, float blinkTime)
    {
        while (duration > 0f)
        {
            duration -= blinkTime;
            sRenderer.enabled = !sRenderer.enabled;
            yield return new WaitForSeconds(blinkTime);
        }
        sRenderer.enabled = false;
        // Random.Range with ints excludes the upper bound, so only pos entries 0 to 4 are used.
        transform.position = pos[Random.Range(0, 5)].transform.position;
    }

    IEnumerator Mask()
    {
        maskElement.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        maskElement.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        maskElement.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        maskElement.SetActive(false);

    }

    IEnumerator Death()
    {
        clipSource.PlayOneShot(deathclip);
        anim.SetTrigger("death1");
        yield return new WaitForSeconds(1f);
        anim.SetTrigger("death2");
        yield return new WaitForSeconds(1.75f);
        anim.SetTrigger("death3");
        yield return new WaitForSeconds(1f);
        // isDead is set 3.75 seconds after the killing hit, following the three death triggers at
        // 0, 1 and 2.75 seconds.
        isDead = true;
        
    }
}
