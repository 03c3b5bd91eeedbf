/*
 * Runs a spike trap from two downward player raycasts: the enter marker starts a looping shake,
 * fall and idle cycle with sound, and the exit marker stops it. Update turns that flag into one
 * running coroutine at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level6Spike : MonoBehaviour
{
	[SerializeField]
	private GameObject spikeEnter, spikeExit;
	private bool canShake;
	private Animator anim;
	private bool spikeMoved;
	private float vol;

	// Start is called before the first frame update
	private void Start()
	{
		vol = 1f;
		canShake = false;
		spikeMoved = false;
		anim = GetComponent<Animator>();
		GetComponent<AudioSource>().enabled = false;
	}

	// Update is called once per frame
	private void Update()
	{
		GetComponent<AudioSource>().volume = vol;
		if (anim.GetCurrentAnimatorStateInfo(0).IsName("SpikeTopDown"))
		{
			// The volume drops by 0.2 per second while the spike is in SpikeTopDown, so full
			// volume reaches zero after 5 seconds. Any other state resets it to full.
			vol -= 0.2f * Time.deltaTime;
		} 
		else
		{
			vol = 1f;
		}
		RayControl();
		if (canShake)
		{
			GetComponent<AudioSource>().enabled = true;
			if (!spikeMoved)
			{
				// The cycle is started by name so that StopCoroutine("Cycle") below can stop it.
				StartCoroutine("Cycle");
				spikeMoved = true;
			}
		} 
		else if (!canShake)
		{
			GetComponent<AudioSource>().enabled = false;
			StopCoroutine("Cycle");
			spikeMoved = false;
		}
	}

	private void RayControl()
	{
		RaycastHit2D enterCheck = Physics2D.Raycast(spikeEnter.transform.position, Vector2.down,
			20f, LayerMask.GetMask("Player"));
		if (enterCheck.collider != null && enterCheck.collider.tag == "Player")
		{
			canShake = true;
		}

		// This check runs after the enter ray. If both markers see the player in the same frame,
		// the exit wins and the spike stops.
		RaycastHit2D exitCheck = Physics2D.Raycast(spikeExit.transform.position, Vector2.down,
			20f, LayerMask.GetMask("Player"));
		if (exitCheck.collider != null && exitCheck.collider.tag == "Player")
		{
			canShake = false;
			anim.SetTrigger("stop");
		}
	}

	IEnumerator Cycle()
	{
		anim.SetTrigger("shake");
		yield return new WaitForSeconds(2f);
		anim.SetTrigger("fall");
		yield return new WaitForSeconds(2.5f);
		anim.SetTrigger("idle");
		// Clearing the guard lets the next Update start the cycle again while the player is still
		// in the zone.
		spikeMoved = false;
	}
}
