/*
 * Drives an enemy that shoots its chain, child 1, out and back every 2.8 seconds. The chain's
 * collider is on except when the chain is fully retracted. Its sound plays at full volume while
 * the player is within 5 units and fades by one per second after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class ChainMan : MonoBehaviour
{
    private Animator anim;
    private GameObject chain;
    private bool moveOut, cycle;
    public AudioClip clip;
    private float vol;

    private void Start()
    {
        vol = 0;
        moveOut = false;
        cycle = false;
        chain = transform.GetChild(1).transform.gameObject;
        anim = GetComponent<Animator>();
    }

    private void Update()
    {
        GetComponent<AudioSource>().volume = vol;
        bool playerFound = Physics2D.OverlapCircle(transform.position, 5f, LayerMask.GetMask("Player"));
        if (playerFound)
        {
            vol = 1;
                
        }
        else
        {
            vol -= Time.deltaTime;
        }

        if (moveOut)
        {
            // The chain moves at 4 units per second between x 0.053 and 1.71. The 1.657 unit trip
            // takes about 0.41 s, so the 0.5 s extend window reaches full reach.
            chain.transform.localPosition = Vector3.MoveTowards(chain.transform.localPosition, new Vector3(1.71f, 0.108f), 4f * Time.deltaTime);
        }
        else
        if (!moveOut)
        {
            chain.transform.localPosition = Vector3.MoveTowards(chain.transform.localPosition, new Vector3(0.053f, 0.108f), 4f * Time.deltaTime);
        }

        // This exact comparison holds because MoveTowards ends exactly on its target.
        if (chain.transform.localPosition.x == 0.053f)
        {
            chain.GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            chain.GetComponent<BoxCollider2D>().enabled = true;
        }

        if (!cycle)
        {
            StartCoroutine("Cycle");
            cycle = true;
        }
    }

    IEnumerator Cycle()
    {
        yield return new WaitForSeconds(1f);
        GetComponent<AudioSource>().PlayOneShot(clip);
        anim.SetBool("throwing", true);
        moveOut = true;
        yield return new WaitForSeconds(.5f);
        moveOut = false;
        yield return new WaitForSeconds(.3f);
        anim.SetBool("throwing", false);
        yield return new WaitForSeconds(1f);
        cycle = false;
    }
}
