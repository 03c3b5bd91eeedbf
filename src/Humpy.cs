/*
 * Controls a hopping enemy with its Animator off, so each frame the sprite is picked directly from
 * idle, jump and punch. The first sight of the player within 4 units gives a fixed leftward jump.
 * After that, every collision turns it toward the player and restarts JumpAgain, which flashes the
 * punch twice and then jumps toward the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class Humpy : MonoBehaviour {

	[SerializeField]
	private Sprite idle, jump, punch;
	private SpriteRenderer sRenderer;
	private Rigidbody2D rb;
	private bool punching;
	private bool canStart;
	private EnemyDeath enemyDeath;

	void Start () {
		punching = false;
		canStart = false;
		rb = GetComponent<Rigidbody2D>();
		sRenderer = GetComponent<SpriteRenderer>();
		sRenderer.sprite = idle;
		enemyDeath = GetComponent<EnemyDeath>();
		GetComponent<Animator>().enabled = false;
	}

	void Update () {

		// The punch hitbox on the first child is active only while punching is true.
		transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = punching;
		bool playerSee = Physics2D.OverlapCircle(transform.position, 4, LayerMask.GetMask("Player"));

		if(playerSee && !canStart){
			rb.AddForce(new Vector2(-80, 300));
			canStart = true;
		}
		
		// Only an exact zero vertical velocity counts as standing, so the punch sprite shows only
		// then.
		if(rb.velocity.y == 0){
			if(!punching){
				sRenderer.sprite = idle;
			}
			else if (punching){
				sRenderer.sprite = punch;
			}
		}
		else{
			sRenderer.sprite = jump;
		}
	}

	/// <summary>
	/// Timed from the collision, the punch is on from 0.2 s to 0.3 s and from 0.4 s to 0.5 s, and
	/// the jump comes at 1.0 s.
	/// </summary>
	IEnumerator JumpAgain(){
		yield return new WaitForSeconds(0.2f);
		punching = true;
		yield return new WaitForSeconds(0.1f);
		punching = false;
		yield return new WaitForSeconds(0.1f);
		punching = true;
		yield return new WaitForSeconds(0.1f);
		punching = false;
		yield return new WaitForSeconds(0.5f);
		if(GameObject.FindGameObjectWithTag("Player").transform.position.x < transform.position.x){
			rb.AddForce(new Vector2(-80, 300));
		}
		else{
			rb.AddForce(new Vector2(80, 300));
		}
	}

	void OnCollisionEnter2D(Collision2D other) {
		// Every collision turns the enemy toward the player and, once started, begins a punch and
		// jump cycle anew, in place of one still running.
		if(GameObject.FindGameObjectWithTag("Player").transform.position.x < transform.position.x){
			transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else{
			transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		if(canStart){
			StopCoroutine("JumpAgain");
			StartCoroutine("JumpAgain");
		}
	}
}
