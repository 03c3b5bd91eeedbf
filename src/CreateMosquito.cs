/*
 * Spawns waves of three objects at this spawner's x and the camera's top edge while the background
 * scrolls and is not sliding. Each wave waits delay, spawns three objects 0.5 s apart, then waits
 * delay again before clearing isCreated. With delay 2, waves start 5 s apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreateMosquito : MonoBehaviour
{
    private Vector3 pos;
    [SerializeField] private GameObject obj;
    private bool isCreated;
    [SerializeField] private float delay;

    void Start()
    {
        isCreated = false;
    }

    private void Update()
    {
        pos = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));
        if (ScrollableBackground.canMove && !ScrollableBackground.slideCam && !isCreated)
        {
            StartCoroutine("Create");
            isCreated = true;
        }
    }

    IEnumerator Create()
    {
        yield return new WaitForSeconds(delay);
        Instantiate(obj, new Vector3(transform.position.x, pos.y, 0f), Quaternion.identity);
        yield return new WaitForSeconds(.5f);
        Instantiate(obj, new Vector3(transform.position.x, pos.y, 0f), Quaternion.identity);
        yield return new WaitForSeconds(.5f);
        Instantiate(obj, new Vector3(transform.position.x, pos.y, 0f), Quaternion.identity);
        yield return new WaitForSeconds(delay);
        isCreated = false;
    }
}
