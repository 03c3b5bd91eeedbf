/*
 * Runs a ground enemy that walks left once the player first comes within 6 units. Every 2.5
 * seconds it stops for one second to breathe fire: Cycle freezes the animator, plays the clip and
 * shows the flame object, then resumes and clears cycled so the next Movement call starts it
 * again. A hit pauses it for 0.2 seconds. When the animator enters the EnemyDeath state, Update
 * cancels both coroutines, zeroes speed and hides the flame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof(EnemyDeath))]
public class Dino : MonoBehaviour
{
    private EnemyDeath enemyDeath;
    private bool checkPlayer, canMove;
    [SerializeField] private GameObject flame;
    private bool cycled;
    public AudioClip clip;
    private float vol;

    // Start is called before the first frame update
    void Start()
    {
        vol = 0;
        cycled = false;
        checkPlayer = true;
        canMove = false;
        enemyDeath = GetComponent<EnemyDeath>();
        flame.SetActive(false);
        enemyDeath.speed = 1.0f;
    }

    // Update is called once per frame
    void Update()
    {
        Movement();

        // This check runs every frame after Movement, so it also undoes a Cycle that was midway
        // through with the animator frozen.
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            StopCoroutine("Cycle");
            StopCoroutine("Pause");
            enemyDeath.speed = 0;
            flame.SetActive(false);
            GetComponent<Animator>().speed = 1;
        }
    }

    void Movement()
    {
        bool grounded = Physics2D.Raycast(transform.position, Vector2.down, 0.72f, LayerMask.GetMask("Ground"));

        bool wallAhead = Physics2D.Raycast(new Vector2(transform.position.x, GetComponent<BoxCollider2D>().bounds.min.y+0.1f), Vector2.left, 0.5f, LayerMask.GetMask("Ground"));

        bool overlap = Physics2D.OverlapCircle(transform.position, 6, LayerMask.GetMask("Player"));

        // vol is applied before this frame's update, so the volume lags by one frame. Out of range
        // it drops by deltaTime each frame, fading from 1 to 0 in about one second.
        GetComponent<AudioSource>().volume = vol;
                   
        if (overlap)
        {
            vol = 1;

            // checkPlayer makes the wake-up happen only once, so leaving range later does not stop
            // the dino.
            if(checkPlayer)
            {
                canMove = true;
                checkPlayer = false;
            }
        }
        else
            vol -= Time.deltaTime;
        

        if (canMove)
        {
            if (!wallAhead)
            {
                if (grounded)
                    transform.Translate(Vector2.left * enemyDeath.speed * Time.deltaTime);
                else if (!grounded)
                    transform.Translate(new Vector2(-1f, -1f) * enemyDeath.speed * Time.deltaTime);
            }
            else if (wallAhead)
            {
                transform.Translate(new Vector2(-1, 1) * enemyDeath.speed * Time.deltaTime);
            }

            // cycled blocks overlapping Cycle runs. Each run takes 3.5 seconds, and movement is
            // off for one of them.
            if (!cycled)
            {
                StartCoroutine("Cycle");
                cycled = true;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Hit")
        StartCoroutine("Pause");
    }

    IEnumerator Cycle()
    {
        yield return new WaitForSeconds(2.5f);
        canMove = false;
        GetComponent<Animator>().speed = 0;
        GetComponent<AudioSource>().PlayOneShot(clip);
        flame.SetActive(true);
        yield return new WaitForSeconds(1f);
        GetComponent<Animator>().speed = 1;
        flame.SetActive(false);
        canMove = true;
        cycled = false;
    }

    IEnumerator Pause()
    {
        enemyDeath.speed = 0;
        yield return new WaitForSeconds(0.2f);
        // This restores the 1.0 set in Start.
        enemyDeath.speed = 1.0f;
    }
}
