/*
 * Spawns one enemy prefab when the player passes a trigger x, showing the hole sprite and playing
 * a sound at the same moment; isCreated limits it to a single spawn. With addDelay the trigger is
 * 2.5 units right of the hole and cyclopRight spawns; without it the trigger is 2.5 units left and
 * cyclopLeft spawns.
 */
using UnityEngine;

public class CyclopHole : MonoBehaviour
{
    [SerializeField]
    private GameObject cyclopLeft, cyclopRight;

    public bool addDelay;
    private bool isCreated;
    public AudioClip clip;

    void Start()
    {
        isCreated = false;
        // The hole stays hidden until the spawn.
        GetComponent<SpriteRenderer>().enabled = false;

    }


    void Update()
    {
        if (addDelay)
        {
            if (GameObject.FindGameObjectWithTag("Player").transform.position.x > transform.position.x + 2.5f && !isCreated)
            {
                GetComponent<AudioSource>().PlayOneShot(clip);
                GetComponent<SpriteRenderer>().enabled = true;
                Instantiate(cyclopRight, transform.position, Quaternion.identity);
                isCreated = true;
            }
        }
        else if(!addDelay)
        {
            if (GameObject.FindGameObjectWithTag("Player").transform.position.x > transform.position.x - 2.5f && !isCreated)
            {
                GetComponent<AudioSource>().PlayOneShot(clip);
                GetComponent<SpriteRenderer>().enabled = true;
                Instantiate(cyclopLeft, transform.position, Quaternion.identity);
                isCreated = true;
            }
        }


    }
}
