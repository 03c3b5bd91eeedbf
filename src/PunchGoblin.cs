/*
 * Runs an enemy that, once the player comes within 4 units, walks left at speed 1 until the player
 * is within 2.5 units. Then it records the player's x and swoops down toward it at speed 5. When
 * it reaches ground, Punch plays a short punch and sets exitScene, and the enemy flies up and left
 * and is destroyed 3 s later. The punch hitbox on child 0 is on only while the animator is in the
 * PunchGoblinPunch state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class PunchGoblin : MonoBehaviour
{
    private EnemyDeath enemyDeath;
    private bool canStart, canDive;
    private float playerXPos;
    private bool exitScene;
    private bool punched;
    private Animator anim;


    void Start()
    {
        canStart = false;
        canDive = false;
        exitScene = false;
        punched = false;
        anim = GetComponent<Animator>();
        enemyDeath = GetComponent<EnemyDeath>();
        enemyDeath.speed = 1;
    }


    void Update()
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("PunchGoblinPunch"))
        {
            transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
        }
        else if(!anim.GetCurrentAnimatorStateInfo(0).IsName("PunchGoblinPunch"))
        {
            transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;

        }

        Collider2D playerFound = Physics2D.OverlapCircle(transform.position, 4f, LayerMask.GetMask("Player"));
        Collider2D playerClose = Physics2D.OverlapCircle(transform.position, 2.5f, LayerMask.GetMask("Player"));
        bool grounded = Physics2D.Raycast(transform.position, Vector3.down, .5f, LayerMask.GetMask("Ground"));

        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (playerFound)
        {
            // canStart is never reset, so the goblin keeps going after the player leaves range.
            canStart = true;
        }

        if (canStart)
        {
            if(!exitScene)
            {
                if (!canDive)
                {
                    transform.Translate(Vector3.left * enemyDeath.speed * Time.deltaTime);
                    if (playerClose)
                    {
                        enemyDeath.speed = 5;
                        // The player's x is sampled once, so the dive aims at where the player
                        // stood, not where the player moves.
                        playerXPos = player.transform.position.x;
                        canDive = true;
                    }
                }
                else if (canDive)
                {
                    if (!grounded)
                    {
                        // The target is always 2 units below the current y, so the goblin keeps
                        // descending toward the recorded x until the 0.5-unit ground ray hits.
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(playerXPos, transform.position.y - 2), enemyDeath.speed * Time.deltaTime);
                    }
                    else if (grounded && !punched)
                    {
                        StartCoroutine("Punch");
                        // punched limits Punch to a single run.
                        punched = true;
                    }
                }
            }
            else if(exitScene)
            {
                // Moves diagonally up-left at about 7.07 units per second, since speed is still 5
                // from the dive.
                transform.Translate(new Vector3(-1, 1) * enemyDeath.speed * Time.deltaTime);
                Destroy(gameObject, 3);
            }
        }
    }

    IEnumerator Punch()
    {
        anim.SetBool("punching", true);
        yield return new WaitForSeconds(.2f);
        anim.SetBool("punching", false);
        yield return new WaitForSeconds(.2f);
        exitScene = true;
    }
}
