/*
 * Runs a looping pop-up attack: when the player first comes within 3 units, the hidden head
 * appears, faces the player and throws two flames, then hides and repeats. Update starts the first
 * cycle and restarts it whenever the coroutine sets startCycle at its end. It also keeps the
 * collider matched to sprite visibility and fades the audio volume while the player is away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class Head : MonoBehaviour
{
    Animator anim;
    SpriteRenderer spriteRenderer;
    /// <summary>
    /// Set by Update for the first trigger and by the end of Cycle for each repeat; Update consumes
    /// it and starts one coroutine.
    /// </summary>
    bool startCycle;
    GameObject player;
    /// <summary>
    /// Latches after the first proximity trigger, so later proximity never starts an extra
    /// overlapping cycle.
    /// </summary>
    bool allowCycle;

    [SerializeField]
    GameObject flameLeft, flameRight;

    public AudioClip throwClip;
    float vol;

    void Start()
    {
        vol = 0;
        anim = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        startCycle = false;
        allowCycle = false;
        spriteRenderer.enabled = false;
        anim.enabled = false;
    }

    void Update()
    {
        // Outside the death animation the head can be hit only while visible.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            GetComponent<BoxCollider2D>().enabled = spriteRenderer.enabled;
        }

        player = GameObject.FindGameObjectWithTag("Player");
        GetComponent<AudioSource>().volume = vol;

        bool instaActive = Physics2D.OverlapCircle(transform.position, 3, LayerMask.GetMask("Player"));
        
        if (instaActive)
        {
            vol = 1;
            if (!allowCycle)
            {
                startCycle = true;
                allowCycle = true;
            }
        }
        else
        {
            // Volume drops by one per second of absence and snaps back to 1 when the player
            // returns.
            vol -= Time.deltaTime;
        }

        if (startCycle)
        {
            StartCoroutine("Cycle");
            startCycle = false;
        }
    }

    IEnumerator Cycle()
    {
        // Scale x = 1 faces left toward a player on the left; the later throws read this scale to
        // pick the matching flame prefab.
        if (player.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }

        anim.SetBool("hide", false);
        spriteRenderer.enabled = true;
        anim.enabled = true;
        // One full cycle takes 3.9 seconds: 0.2 appear, two throw pairs of 0.5 + 0.5, 0.5 hold,
        // 0.2 hide, 1 hidden.
        yield return new WaitForSeconds(0.2f);
        anim.SetTrigger("hold");
        yield return new WaitForSeconds(0.5f);
        anim.SetTrigger("shoot");
        GetComponent<AudioSource>().PlayOneShot(throwClip);
        if (transform.localScale.x == 1)
        {
            Instantiate(flameLeft, transform.position, Quaternion.identity);
        }
        else
        {
            Instantiate(flameRight, transform.position, Quaternion.identity);
        }
        yield return new WaitForSeconds(0.5f);
        anim.SetTrigger("hold");
        yield return new WaitForSeconds(0.5f);
        anim.SetTrigger("shoot");
        GetComponent<AudioSource>().PlayOneShot(throwClip);
        if (transform.localScale.x == 1)
        {
            Instantiate(flameLeft, transform.position, Quaternion.identity);
        }
        else
        {
            Instantiate(flameRight, transform.position, Quaternion.identity);
        }
        yield return new WaitForSeconds(0.5f);
        anim.SetTrigger("hold");
        yield return new WaitForSeconds(0.5f);
        anim.SetBool("hide", true);
        yield return new WaitForSeconds(0.2f);
        spriteRenderer.enabled = false;
        yield return new WaitForSeconds(1);
        startCycle = true;
    }
}
