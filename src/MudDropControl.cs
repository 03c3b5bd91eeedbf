/*
 * Controls one spawned mud drop. Its sound is at full volume while the player is within 5 units
 * and fades by 1 per second otherwise. When it hits Ground, it plays the pop sound and animation,
 * stops moving, and is destroyed 0.2 s later.
 */
using UnityEngine;

public class MudDropControl : MonoBehaviour
{
	public AudioClip clip;
	private float vol;

	// Start is called before the first frame update
	void Start()
	{
		vol = 0f;
	}

	// Update is called once per frame
	void Update()
	{
		GetComponent<AudioSource>().volume = vol;
		bool playerInRange = Physics2D.OverlapCircle(transform.position, 5f, LayerMask.GetMask("Player"));
		if (playerInRange)
		{
			vol = 1f;
		}
		else
		{
			vol -= Time.deltaTime;
		}
	}

	private void OnCollisionEnter2D(Collision2D other)
	{
		if (other.gameObject.tag == "Ground")
		{
			GetComponent<AudioSource>().PlayOneShot(clip);
			GetComponent<Animator>().SetTrigger("pop");
			GetComponent<BoxCollider2D>().enabled = false;
			GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
			Destroy(gameObject, 0.2f);
		}
	}
}
