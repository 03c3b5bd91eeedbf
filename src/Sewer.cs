/*
 * Spawns golems from a sewer opening. The first spawn cycle waits until the player is within 5
 * units, and cycles then repeat for the object's life. Its collider is on except while the child
 * animator plays SewerMaskIdle. Its sound goes to full volume while the player is in range and
 * fades by one per second after. It is destroyed once it lies more than one unit left of the
 * object named backCol.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sewer : MonoBehaviour
{
    private Animator anim;
    private bool isCreated;
    private bool canStart;

    [SerializeField] private GameObject golem;
    public AudioClip clip;
    private float vol;

    private void Start()
    {
        // Starting true blocks cycles until the first detection below clears it, and that happens
        // only once.
        isCreated = true;
        canStart = false;
        vol = 0;
        anim = transform.GetChild(0).GetComponent<Animator>();
    }

    private void Update()
    {
        bool playerFound = Physics2D.OverlapCircle(transform.position, 5f, LayerMask.GetMask("Player"));
        GetComponent<AudioSource>().volume = vol;
        if (playerFound)
        {
            vol = 1;
            if (!canStart)
            {
                isCreated = false;
                canStart = true;
            }
        }
        else
        {
            vol -= Time.deltaTime;
        }
            

        GetComponent<BoxCollider2D>().enabled = !anim.GetCurrentAnimatorStateInfo(0).IsName("SewerMaskIdle");
        if (!isCreated)
        {
            StartCoroutine("Cycle");
            isCreated = true;
        }

        // The backCol lookup runs every frame and needs that object to exist in the scene.
        if (transform.position.x < GameObject.Find("backCol").transform.position.x - 1f)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// One spawn cycle: drop, two golems from child 1, hide, restart, then clearing isCreated lets
    /// Update start the next cycle about 5.6 seconds after this one began.
    /// </summary>
    IEnumerator Cycle()
    {
        yield return new WaitForSeconds(1f);
        anim.SetTrigger("fall");
        GetComponent<AudioSource>().PlayOneShot(clip);
        yield return new WaitForSeconds(.5f);
        Instantiate(golem, transform.GetChild(1).transform.position, Quaternion.identity);
        yield return new WaitForSeconds(.7f);
        Instantiate(golem, transform.GetChild(1).transform.position, Quaternion.identity);
        yield return new WaitForSeconds(.4f);
        anim.SetTrigger("hide");
        yield return new WaitForSeconds(.5f);
        anim.SetTrigger("restart");
        yield return new WaitForSeconds(2.5f);
        isCreated = false;
    }
}
