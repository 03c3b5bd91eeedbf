/*
 * Plays its clip on spawn, travels left at 4 units per second and is removed after five seconds.
 */
using UnityEngine;

public class LionFlame : MonoBehaviour
{
    public AudioClip flame;

    private void Start()
    {
        GetComponent<AudioSource>().PlayOneShot(flame);
    }

    private void Update()
    {
        transform.Translate(Vector3.left * 4f * Time.deltaTime);
        Destroy(gameObject, 5f);
    }
}
