/*
 * Moves a projectile left at the EnemyDeath speed, playing a sound on spawn. After one second it
 * stops and becomes harmless, then plays its pop animation and removes itself 0.2 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class PurpleDrakeFlame : MonoBehaviour
{
    EnemyDeath enemyDeath;

    public AudioClip clip;

    void Start()
    {
        enemyDeath = GetComponent<EnemyDeath>();
        GetComponent<AudioSource>().PlayOneShot(clip);
        StartCoroutine("Destroy");
    }

    void Update()
    {
        transform.Translate(Vector2.left * enemyDeath.speed * Time.deltaTime);
    }

    IEnumerator Destroy()
    {
        yield return new WaitForSeconds(1);
        GetComponent<CircleCollider2D>().enabled = false;
        // Zeroing the shared speed freezes the Update translation during the pop animation.
        enemyDeath.speed = 0;
        GetComponent<Animator>().SetTrigger("pop");
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
    }
}
