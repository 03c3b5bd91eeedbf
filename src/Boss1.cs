/*
 * Drives a jumping boss that hops toward the player, throws every knife prefab once on each
 * descent, and flashes when hit. Start hands off to StartThrow, which allows throws to begin. Each
 * landing on Ground picks the next jump through jumpCount, and Hit triggers count life down from
 * 10. Once life is spent, the next ground contact starts DoBlinks, which plays the death sequence
 * and finally sets the static isDead flag for other scripts to read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss1 : MonoBehaviour {

	private Animator anim;
	private Rigidbody2D rb;
    private int jumpCount;
	private bool isCreated;
	[SerializeField]
	private float xMin, xMax, yMin, yMax;
	[SerializeField]
	private GameObject[] knives;
	[SerializeField]
	private Sprite[] playerSprite;
	[SerializeField]
	private Sprite[] maskSprite;
	private SpriteRenderer sRenderer;
	private SpriteMask mask;
	[SerializeField]
	private GameObject endWall;
	[SerializeField]
	private GameObject maskElement;
	private int life;
	private bool canStart;
	public static bool isDead;
	public AudioClip throwClip, damageClip, deathClip;
	public bool resetMusic;
	public GameObject musicManager, healthPot;

	void Start () {

		canStart = false;

        // Top-right corner of the camera view in world space, where endWall is placed.
        Vector3 screenPos = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, Camera.main.nearClipPlane));
        endWall.transform.position = new Vector3(screenPos.x, screenPos.y);

		isDead = false;
		jumpCount = 2;
		rb = GetComponent<Rigidbody2D>();
		anim = GetComponent<Animator>();
		sRenderer = GetComponent<SpriteRenderer>();
		mask = GetComponent<SpriteMask>();
		anim.enabled = false;
		isCreated = false;
		maskElement.SetActive(false);
		life = 10;
		StartCoroutine("StartThrow");
	}

	void Update () {

		// Throws begin only after StartThrow sets canStart. isCreated limits them to one volley
		// per descent until the next ground landing clears it.
		if((rb.velocity.y < 0) && canStart){
			if(!isCreated){
				GetComponent<AudioSource>().PlayOneShot(throwClip);
				ThrowKnife();
				isCreated = true;
			}
		}

		// At life 0 or below the facing is left as it was, so the dying boss stops turning.
		if(life > 0){
			if(GameObject.FindGameObjectWithTag("Player").transform.position.x < transform.position.x){
				transform.localScale = new Vector3(1f, 1f, 1f);
			}
			else{
				transform.localScale = new Vector3(-1f, 1f, 1f);
			}
		}

		MaskSettings();
	}

	void ThrowKnife(){
		// Every prefab is spawned at the boss's position in the same frame.
		for (int i = 0; i < knives.Length; i++) {
			anim.SetTrigger("throw");
			Instantiate(knives[i], transform.position, Quaternion.identity);
		}
	}

	void MaskSettings(){
		// Takes the mask sprite at the same index as the renderer's current sprite, so maskSprite
		// needs at least as many entries as playerSprite. With no match the mask keeps its last
		// sprite.
		for (int i = 0; i < playerSprite.Length; i++) { 
			if(sRenderer.sprite == playerSprite[i]){
				mask.sprite = maskSprite[i];
			}
		}
	}

	void OnCollisionEnter2D(Collision2D other) {
		if(other.gameObject.tag == "Ground"){
			anim.SetBool("grounded", true);
            if(life > 0){
                isCreated = false;
                // Jump cycle: JumpDelay waits 2 s and then sets jumpCount to 0. The next two
                // landings raise it to 1 and 2, each followed by a 0.5 s JumpDelayLow. The landing
                // at 2 starts JumpDelay again, so one slow jump is followed by two quick ones.
                if(jumpCount != 2){
                    jumpCount += 1;
                    StartCoroutine("JumpDelayLow");
                }
                else if(jumpCount == 2){
                    StartCoroutine("JumpDelay");
                }
                
            }
            else{
                GetComponent<BoxCollider2D>().enabled = false;
                StartCoroutine(DoBlinks(0.3f, 0.05f));
            }
		}
	}
	void OnTriggerEnter2D(Collider2D other) {
		if(other.gameObject.tag == "Hit"){
			GetComponent<AudioSource>().PlayOneShot(damageClip);
			// life is not clamped, so extra hits push it below zero; every check here uses life >
			// 0.
			life -= 1;
			StartCoroutine("Mask");
		}
	}

	IEnumerator JumpDelay(){
		yield return new WaitForSeconds(2);
		anim.SetBool("grounded", false);
        if(GameObject.FindGameObjectWithTag("Player").transform.position.x < transform.position.x){
            rb.AddForce(new Vector2(Random.Range(-xMin, -xMax), Random.Range(yMin, yMax)));
        }
        else{
            rb.AddForce(new Vector2(Random.Range(xMin, xMax), Random.Range(yMin, yMax)));
        }
		// For 0.2 s after the push jumpCount is still 2, so a landing in that window starts
		// JumpDelay again.
		yield return new WaitForSeconds(0.2f);
		jumpCount = 0;
	}

    IEnumerator JumpDelayLow(){
        yield return new WaitForSeconds(0.5f);
		anim.SetBool("grounded", false);
        if(GameObject.FindGameObjectWithTag("Player").transform.position.x < transform.position.x){
            rb.AddForce(new Vector2(Random.Range(-xMin, -xMax), Random.Range(yMin, yMax)));
        }
        else{
            rb.AddForce(new Vector2(Random.Range(xMin, xMax), Random.Range(yMin, yMax)));
        }
    }

	IEnumerator Mask(){
		maskElement.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		maskElement.SetActive(false);
		yield return new WaitForSeconds(0.1f);
		maskElement.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		maskElement.SetActive(false);
	}

	IEnumerator DoBlinks (float duration, float blinkTime) {
		yield return new WaitForSeconds(1f);
		BossTheme.disableTheme = true;
		anim.SetTrigger("death");
		GetComponent<AudioSource>().PlayOneShot(deathClip);
		if(GameObject.FindGameObjectWithTag("SoundManager2") != null){
			Destroy(GameObject.FindGameObjectWithTag("SoundManager2"));
		}
		yield return new WaitForSeconds(1f);
		// Blinks every 0.05 s for the 0.3 s given.
		while (duration > 0f) {
			duration -= blinkTime;
			sRenderer.enabled = !sRenderer.enabled;
			yield return new WaitForSeconds(blinkTime);
		}
		if(resetMusic){
			healthPot.SetActive(true);
			Instantiate(musicManager);
		}
		// The toggle loop can end with the renderer on or off, so it is hidden here before isDead
		// is raised.
		sRenderer.enabled = false;
		isDead = true;
	}

	/// <summary>
	/// The animator turns on after 0.1 s, and throws are allowed 0.5 s after Start.
	/// </summary>
	IEnumerator StartThrow(){
		yield return new WaitForSeconds(0.1f);
		anim.enabled = true;
		yield return new WaitForSeconds(0.4f);
		canStart = true;
	}
}
