/*
 * Patrols a skeleton between two marker objects and keeps it turned toward the player. Each time
 * it reaches an end point, it throws a skull if a 3-unit ray in its facing direction touched the
 * player that frame. ThrowSkull stops it by setting the shared speed to 0, and IncreaseSpeed
 * restores movement after half a second. isCreated allows only one throw per arrival.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class Skeleton : MonoBehaviour
{
    [SerializeField]
    GameObject leftPos, rightPos;
    float startPosX;
    bool moveLeft;
    EnemyDeath enemyDeath;

    bool playerFound;

    [SerializeField]
    GameObject skullLeft, skullRight;
    /// <summary>
    /// Starts true, so a skeleton placed exactly on an end point does not throw until it has moved
    /// off it; Movement clears it whenever the skeleton is between the points.
    /// </summary>
    bool isCreated;

    private void Start()
    {
        isCreated = true;
        moveLeft = true;
        startPosX = transform.position.x;
        enemyDeath = GetComponent<EnemyDeath>();
    }

    private void Update()
    {
        // A scale of 1 gives Vector3.left and -1 gives right, so the ray follows the facing that
        // Movement set on the previous frame.
        Vector3 direction = transform.localScale.x * Vector3.left;

        playerFound = Physics2D.Raycast(transform.position, direction, 3, LayerMask.GetMask("Player"));

        Movement();
    }

    private void Movement()
    {
        if (moveLeft)
        {
            // MoveTowards lands exactly on the target once it is within one step, which lets the
            // equality checks below detect arrival.
            transform.position = Vector3.MoveTowards(transform.position, leftPos.transform.position, enemyDeath.speed * Time.deltaTime);
        }
        else if (!moveLeft)
        {
            transform.position = Vector3.MoveTowards(transform.position, rightPos.transform.position, enemyDeath.speed * Time.deltaTime);
        }

        // While speed is 0 after a throw, the skeleton stays on the point and this branch repeats
        // every frame; isCreated blocks a second throw.
        if (transform.position == leftPos.transform.position)
        {
            moveLeft = false;
            
            ThrowSkull();
        }
        else if (transform.position == rightPos.transform.position)
        {
            moveLeft = true;
            
            ThrowSkull();
        }
        else
        {
            isCreated = false;
        }

        // The skeleton faces the player whether or not it is throwing, so the ray and the skull's
        // side always point at the player's side.
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");

            if (player.transform.position.x < transform.position.x)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        
    }

    private void ThrowSkull()
    {
        if (playerFound && !isCreated)
        {
            GetComponent<Animator>().SetBool("throwing", true);

            enemyDeath.speed = 0;
            // IncreaseSpeed always sets speed back to 1, not to whatever value it had before.
            StartCoroutine("IncreaseSpeed");

            if (transform.localScale.x == 1)
            {
                // Skulls spawn at the first child's position, so the prefab needs at least one
                // child.
                Instantiate(skullLeft, transform.GetChild(0).transform.position, Quaternion.identity);
            }
            else
            {
                Instantiate(skullRight, transform.GetChild(0).transform.position, Quaternion.identity);
            }
            isCreated = true;
        }
    }

    IEnumerator IncreaseSpeed()
    {
        yield return new WaitForSeconds(0.5f);

        enemyDeath.speed = 1;
        GetComponent<Animator>().SetBool("throwing", false);
    }
}
