/*
 * Drives a flying enemy that starts patrolling sideways once the player comes within 4 units. It
 * turns around half a unit past the left or right camera edge. While the player is in range and
 * below it, Update starts Shoot, which fires a diagonal beam and clears isCreated two seconds
 * later, so only one Shoot runs at a time. Speed is kept on the shared EnemyDeath component, and
 * Pause sets it to zero for half a second after each hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class BeamDragon : MonoBehaviour
{
    private EnemyDeath enemyDeath;
    private bool canMove;
    private bool moveLeft;

    [SerializeField]
    private GameObject beamLeft, beamRight;
    /// <summary>
    /// Set when Shoot starts and cleared at the end of Shoot, so shots are at least two seconds
    /// apart.
    /// </summary>
    private bool isCreated;
    public AudioClip beamClip;

    void Start()
    {
        canMove = false;
        isCreated = false;
        enemyDeath = GetComponent<EnemyDeath>();
        enemyDeath.speed = 1.5f;
    }


    void Update()
    {
        Collider2D playerFound = Physics2D.OverlapCircle(transform.position, 4f, LayerMask.GetMask("Player"));

        if (playerFound)
        {
            if (GameObject.FindGameObjectWithTag("Player").transform.position.y < transform.position.y && !isCreated)
            {
                StartCoroutine("Shoot");
                isCreated = true;
            }
            
            // canMove is never reset, so after the first sighting the dragon keeps patrolling even
            // when the player leaves range.
            canMove = true;
        }

        Vector3 posMin = Camera.main.ScreenToWorldPoint(Vector3.zero);
        Vector3 posMax = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));

        // The half-unit margin lets the dragon fly just off screen before it turns; between the
        // two bounds moveLeft keeps its last value.
        if (transform.position.x >= posMax.x + 0.5f)
        {
            moveLeft = true;
        }
        else if (transform.position.x <= posMin.x - 0.5f)
        {
            moveLeft = false;
        }

        if (canMove)
        {
            if (moveLeft)
            {
                // A positive x scale goes with moving left and a negative one with moving right.
                transform.localScale = new Vector3(1, 1, 1);
                transform.Translate(Vector3.left * enemyDeath.speed * Time.deltaTime);
            }
            else if(!moveLeft)
            {
                transform.localScale = new Vector3(-1, 1, 1);
                transform.Translate(Vector3.right * enemyDeath.speed * Time.deltaTime);
            }
        }

        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            // Stopping Pause here keeps a pending resume from setting speed back to 1.5 during the
            // death animation.
            StopCoroutine("Pause");
            enemyDeath.speed = 0;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Hit")
        {
            StartCoroutine("Pause");
        }
    }

    IEnumerator Pause()
    {
        enemyDeath.speed = 0;
        yield return new WaitForSeconds(.5f);
        enemyDeath.speed = 1.5f;
    }

    IEnumerator Shoot()
    {
        GetComponent<AudioSource>().PlayOneShot(beamClip);
        // A beam spawns only when the player is on the side the dragon is heading toward;
        // otherwise only the sound plays. Child 0 gives the spawn point.
        if (GameObject.FindGameObjectWithTag("Player").transform.position.x < transform.position.x && moveLeft)
        {
            Instantiate(beamLeft, transform.GetChild(0).transform.position, Quaternion.identity);
        }
        else if (GameObject.FindGameObjectWithTag("Player").transform.position.x > transform.position.x && !moveLeft)
        {
            Instantiate(beamRight, transform.GetChild(0).transform.position, Quaternion.identity);
        }
        yield return new WaitForSeconds(2);

        isCreated = false;
    }
}
