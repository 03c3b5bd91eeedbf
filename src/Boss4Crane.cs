/*
 * Moves the crane on a repeating 7.5 second cycle between a randomly chosen outer spot and a fixed
 * inner one. It sets the static canThrow flag only while sitting exactly on the inner spot, and
 * the boss reads that flag to time its throws. Update moves the crane and sets the flag each
 * frame. The Cycle coroutine switches direction, sound and locking, and clearing canMove at its
 * end lets Update restart it. The crane halts once the boss's shared life reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss4Crane : MonoBehaviour
{
    [SerializeField] private GameObject endCol;
    [SerializeField] private GameObject inCranePos;
    public GameObject[] outCranePos;
    private Vector3 outPos;
    private bool moveIn;
    private float speed;
    private bool canMove, locked;
    public static bool canThrow;

    private void Awake()
    {
        
    }

    void Start()
    {
        GetComponent<AudioSource>().enabled = false;
        speed = 5f;
        canMove = false;
        locked = true;
        canThrow = false;
        // With int bounds Random.Range returns 0, 1 or 2, so outCranePos needs at least three
        // entries.
        transform.localPosition = outCranePos[Random.Range(0, 3)].transform.localPosition;
    }

    void Update()
    {
        Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));
        // Pins endCol's x to the camera's right edge, taken from viewport corner (1, 1).
        endCol.transform.position = new Vector3(pos.x, endCol.transform.position.y);
        if (!locked)
        {
            if (moveIn)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, inCranePos.transform.localPosition, speed * Time.deltaTime);
            }
            else
            if (!moveIn)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, outPos, speed * Time.deltaTime);
            }
        }

        if (!canMove)
        {
            StartCoroutine("Cycle");
            canMove = true;
        }

        // MoveTowards lands exactly on its target, so this holds from arrival until the return leg
        // starts.
        if (transform.localPosition == inCranePos.transform.localPosition)
        {
            GetComponent<AudioSource>().enabled = false;
            canThrow = true;
            
        }
        else
        {
            canThrow = false;
        }

        //Stop movement when dead
        if (Boss4.life <= 0)
        {
            GetComponent<AudioSource>().enabled = false;
            speed = 0;
            GetComponent<EdgeCollider2D>().enabled = false;
            StopCoroutine("Cycle");
        }

    }

    IEnumerator Cycle()
    {
        // Timeline: 1 s idle, 4 s moving in, 1.5 s moving out with sound and 0.5 s silent. It then
        // locks, jumps to a fresh outer spot and waits 0.5 s.
        yield return new WaitForSeconds(1f);
        //release start
        locked = false;
        moveIn = true;
        GetComponent<AudioSource>().enabled = true;
        yield return new WaitForSeconds(4f);
        //return start 
        outPos = outCranePos[UnityEngine.Random.Range(0, 3)].transform.localPosition;
        moveIn = false;
        GetComponent<AudioSource>().enabled = true;
        yield return new WaitForSeconds(1.5f);
        //lock
        GetComponent<AudioSource>().enabled = false;
        yield return new WaitForSeconds(.5f);
        locked = true;

        //preparation
        transform.localPosition = outCranePos[UnityEngine.Random.Range(0, 3)].transform.localPosition;
        yield return new WaitForSeconds(.5f);
        canMove = false;
    }
}
