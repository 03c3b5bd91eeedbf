/*
 * Makes an enemy swoop once when the player comes within 4 units: it moves to a point 2 units
 * right of the player's x at a fixed height, drops a projectile there, then after half a second
 * climbs up and to the left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class PurpleDrake : MonoBehaviour
{
    EnemyDeath enemyDeath;

    bool dive;
    bool rise;

    /// <summary>
    /// Latches the first trigger so the dive target is chosen only once.
    /// </summary>
    bool canDive;

    float divePosX;
    [SerializeField]
    float divePosY;

    [SerializeField]
    GameObject projectile;

    void Start()
    {
        dive = false;
        rise = false;
        canDive = false;
        enemyDeath = GetComponent<EnemyDeath>();
    }

    void Update()
    {
        bool instaDive = Physics2D.OverlapCircle(transform.position, 4, LayerMask.GetMask("Player"));

        if (instaDive && !canDive)
        {
            // The target x is fixed at trigger time; with the player at x = 5 the drake heads for
            // x = 7.
            divePosX = GameObject.FindGameObjectWithTag("Player").transform.position.x + 2;
            dive = true;
            canDive = true;
        }

        if (dive)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(divePosX, divePosY), enemyDeath.speed * Time.deltaTime);
        }
        else if (rise)
        {
            // The goal is always one unit up-left of the current position, so the drake keeps
            // rising diagonally at speed without stopping.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x - 1, transform.position.y + 1), enemyDeath.speed * Time.deltaTime);
        }


        // MoveTowards lands exactly on the target when within one step, so this fires on arrival
        // and clearing dive stops the spawn from repeating.
        if (transform.position == new Vector3(divePosX, divePosY) && dive)
        {
            Instantiate(projectile, transform.position, Quaternion.identity);
            StartCoroutine("RiseDelay");
            dive = false;
        }
    }

    IEnumerator RiseDelay()
    {
        yield return new WaitForSeconds(0.5f);
        rise = true;
    }
}
