/*
 * Hides a marker sprite until the player moves far enough right, then swaps it for a fish prefab.
 * Update checks the player's x against a threshold each frame, reveals the sprite and starts one
 * timed coroutine that spawns the left or right fish and removes this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishWater : MonoBehaviour
{
    /// <summary>
    /// Guards against starting the spawn coroutine again on later frames while the player stays
    /// past the threshold.
    /// </summary>
    bool isCreated;
    public bool createLeft;
    public float distance;

    [SerializeField]
    GameObject leftFish;

    [SerializeField]
    GameObject rightFish;

    void Start()
    {
        isCreated = false;
        GetComponent<SpriteRenderer>().enabled = false;
    }

    void Update()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        // Left spawns trigger before reaching this object, right ones after it: with x = 10 and
        // distance = 3, left fires at player x >= 7, right at x >= 13.
        if (createLeft)
        {
            if (player.transform.position.x >= transform.position.x - distance)
            {
                GetComponent<SpriteRenderer>().enabled = true;
                if (!isCreated)
                {
                    StartCoroutine("FishLeft");
                    isCreated = true;
                }
            }
        }
        else
        {
            if (player.transform.position.x >= transform.position.x + distance)
            {
                GetComponent<SpriteRenderer>().enabled = true;
                if (!isCreated)
                {
                    StartCoroutine("FishRight");
                    isCreated = true;
                }
            }
        }
    }

    IEnumerator FishLeft()
    {
        yield return new WaitForSeconds(0.5f);
        // Spawns at this object's position half a second after the sprite appears, then removes
        // the marker so the fish is created only once.
        Instantiate(leftFish, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    IEnumerator FishRight()
    {
        yield return new WaitForSeconds(0.5f);
        Instantiate(rightFish, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
