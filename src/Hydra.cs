/*
 * Moves a flying enemy back and forth across the visible camera width once the player has come
 * within 5 units, flipping its x scale to match its direction. While the player is in range and
 * below it, Shoot plays a clip and fires a beam from the first child, at most once every 3
 * seconds. A beam is fired only when the hydra already faces the player. Hits pause it for 0.2
 * seconds, and the EnemyDeath animator state stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class Hydra : MonoBehaviour
{
    private EnemyDeath enemyDeath;
    private bool canMove, moveLeft;
    [SerializeField] private GameObject beamLeft, beamRight;
    private bool isCreated;
    public AudioClip clip;

    // Start is called before the first frame update
    void Start()
    {
        canMove = false;
        isCreated = false;
        enemyDeath = GetComponent<EnemyDeath>();
        enemyDeath.speed = 1.5f;
    }

    // Update is called once per frame
    void Update()
    {
        bool playerFound = Physics2D.OverlapCircle(transform.position, 5, LayerMask.GetMask("Player"));
        // These are the world x positions of the left and right screen edges, read each frame so
        // they follow the camera.
        float left = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
        float right = Camera.main.ViewportToWorldPoint(new Vector3(1,1,Camera.main.nearClipPlane)).x;
            

        if (playerFound)
        {
            if (GameObject.FindGameObjectWithTag("Player").transform.position.y < transform.position.y && !isCreated)
            {
               
                    StartCoroutine("Shoot");
                    isCreated = true;
               
            }

            canMove = true;
        }

        // The 0.5 margin lets the hydra travel just off screen before turning. moveLeft starts
        // false, so it first heads right.
        if (transform.position.x >= right+0.5f)
            moveLeft = true;
        else if (transform.position.x <= left-0.5f)
            moveLeft = false;

        if(canMove)
        {
            if (moveLeft)
            {
                transform.localScale = new Vector3(1, 1, 1);
                transform.Translate(Vector3.left * enemyDeath.speed * Time.deltaTime);
            }
            else if (!moveLeft)
            {
                transform.localScale = new Vector3(-1, 1, 1);
                transform.Translate(Vector3.right * enemyDeath.speed * Time.deltaTime);
            }
        }

        // Stopping Pause here keeps its reset to 1.5 from setting a dying hydra moving again.
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            StopCoroutine("Pause");
            enemyDeath.speed = 0;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Hit")
            StartCoroutine("Pause");
    }

    IEnumerator Pause()
    {
        enemyDeath.speed = 0;
        yield return new WaitForSeconds(0.2f);
        enemyDeath.speed = 1.5f;
    }

    IEnumerator Shoot()
    {
        GetComponent<AudioSource>().PlayOneShot(clip);
        // If the hydra faces away from the player, or the player shares its x, no beam is made,
        // but the 3 second cooldown still runs.
        if (GameObject.FindGameObjectWithTag("Player").transform.position.x < transform.position.x && moveLeft==true)
        {

                Instantiate(beamLeft, transform.GetChild(0).transform.position, Quaternion.identity);
        }
        else if (GameObject.FindGameObjectWithTag("Player").transform.position.x > transform.position.x && moveLeft == false)
        {

                Instantiate(beamRight, transform.GetChild(0).transform.position, Quaternion.identity);
        }

        yield return new WaitForSeconds(3f);
        isCreated = false;
    }
}
