/*
 * Runs the fourth boss. Whenever the crane's shared canThrow flag turns on, it plays one throw
 * that faces the player and launches a set of projectiles from its first child. Each "Hit" trigger
 * costs one of 15 static life points and flashes a mask overlay, whose sprite is matched to the
 * body sprite every frame. At zero life it stops throwing and is flung away from the player.
 * Landing on Ground then freezes it, blinks it out and sets the static isDead flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss4 : MonoBehaviour
{
    [SerializeField] private GameObject[] leftAmmo;
    [SerializeField] private GameObject[] rightAmmo;
    private Animator anim;
    private bool isCreated;
    private Rigidbody2D rb;

    [SerializeField] private Sprite[] playerSprite;
    [SerializeField] private Sprite[] maskSprite;
    private SpriteRenderer sRenderer;
    private SpriteMask mask;
    [SerializeField] private GameObject maskElement;
    /// <summary>
    /// Static so the crane can read it; the crane halts once this reaches zero.
    /// </summary>
    public static int life;
    public static bool isDead;
    public AudioClip throwClip, hitClip, deathClip;
    public bool resetMusic;
    public GameObject musicManager;
    public GameObject healthPot;

    private void Start()
    {
        life = 15;
        isCreated = false;
        isDead = false;
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        sRenderer = GetComponent<SpriteRenderer>();
        mask = GetComponent<SpriteMask>();
    }

    private void Update()
    {
        if (Boss4Crane.canThrow)
        {
            // isCreated limits this to one throw per crane arrival. It stays true while canThrow
            // holds and is cleared once the crane leaves.
            if (!isCreated)
            {
                StartCoroutine("Throw");
                isCreated = true;
            }
        }
        else
        if (!Boss4Crane.canThrow)
        {
            isCreated = false;
        }

        MaskSettings();
       
    }

    /// <summary>
    /// Pairs the arrays by index: when the body shows playerSprite[i], the mask uses maskSprite[i].
    /// So maskSprite needs at least as many entries as playerSprite.
    /// </summary>
    private void MaskSettings()
    {
        for (int i =0; i < playerSprite.Length; i++)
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
            GetComponent<AudioSource>().PlayOneShot(hitClip);
            life--;
           
            StartCoroutine("Mask");
            // Starting from 15, this first runs on the fifteenth hit.
            if (life <= 0)
            {
                
                StopCoroutine("Throw");
                anim.SetTrigger("death");
                BossTheme.disableTheme = true;
                GetComponent<AudioSource>().PlayOneShot(deathClip);
                GetComponent<BoxCollider2D>().enabled = false;
                // A parented boss first removes any object tagged SoundManager2, then detaches so
                // it falls in world space.
                if (transform.parent != null)
                {
                    if(GameObject.FindGameObjectWithTag("SoundManager2") != null)
                    {
                        Destroy(GameObject.FindGameObjectWithTag("SoundManager2"));
                    }

                    transform.parent = null;
                }
                // Handing the body to physics lets the push below throw it up and away from the
                // player. For example, with the player on the left it faces scale 1 and gets (100,
                // 300).
                rb.isKinematic = false;
                if (GameObject.FindGameObjectWithTag("Player").transform.position.x < transform.position.x)
                {
                    transform.localScale = new Vector3(1f, 1f, 1f);
                    rb.AddForce(new Vector2(100f, 300f));
                }
                else
                {
                    transform.localScale = new Vector3(-1f, 1f, 1f);
                    rb.AddForce(new Vector2(-100f, 300f));
                }
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            StartCoroutine(DoBlinks(.5f, .02f));
        }
    }

    /// <summary>
    /// Shows the mask element twice for 0.1 s with a 0.1 s gap, ending hidden after 0.3 s.
    /// </summary>
    IEnumerator Mask()
    {
        maskElement.SetActive(true);
        yield return new WaitForSeconds(.1f);
        maskElement.SetActive(false);
        yield return new WaitForSeconds(.1f);
        maskElement.SetActive(true);
        yield return new WaitForSeconds(.1f);
        maskElement.SetActive(false);
    }

    /// <summary>
    /// Timeline: 0.5 s wind-up, turn to face the player, 0.2 s, then sound and spawn. After another
    /// 0.2 s the scale resets to 1 and the throwing flag clears, 0.9 s in all.
    /// </summary>
    IEnumerator Throw()
    {
        yield return new WaitForSeconds(.5f);
        anim.SetBool("throwing", true);
        if (GameObject.FindGameObjectWithTag("Player").transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        yield return new WaitForSeconds(.2f);
        GetComponent<AudioSource>().PlayOneShot(throwClip);
        // The side is checked again here, so a player who crossed during the 0.2 s wait gets the
        // other ammo set.
        if (GameObject.FindGameObjectWithTag("Player").transform.position.x < transform.position.x)
        {
            for (int i = 0; i < leftAmmo.Length; i++)
            {
                Instantiate(leftAmmo[i], transform.GetChild(0).transform.position, Quaternion.identity);
            }
        }
        else
        {
            for (int i = 0; i < rightAmmo.Length; i++)
            {
                Instantiate(rightAmmo[i], transform.GetChild(0).transform.position, Quaternion.identity);
            }
        }
        yield return new WaitForSeconds(.2f);
        transform.localScale = new Vector3(1f, 1f, 1f);
        anim.SetBool("throwing", false);
    }

    /// <summary>
    /// Each loop flips visibility and waits blinkTime, which is taken from duration.
    /// </summary>
    IEnumerator DoBlinks(float duration, float blinkTime)
    {
        // With 0.5 and 0.02 this toggles about 25 times over half a second.
        while (duration > 0f)
        {
            duration -= blinkTime;
            sRenderer.enabled = !sRenderer.enabled;
            yield return new WaitForSeconds(blinkTime);
        }
        if (resetMusic)
        {
            Instantiate(musicManager);
            healthPot.SetActive(true);
        }
        sRenderer.enabled = false;
        isDead = true;
    }
}
