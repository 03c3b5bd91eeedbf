/*
 * Moves a flying enemy that waits for the player to come within 4 units, then repeats a cycle: it
 * faces the player, waits 0.5 s in Dive, then swoops. The swoop uses EnemyDeath.speed as its
 * vertical speed, so that value is shared with the EnemyDeath component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class FlyingCat : MonoBehaviour {

	private bool dive, canDive;
	private EnemyDeath enemyDeath;
	private GameObject player;
	private bool canStart;

	void Start () {
		enemyDeath = GetComponent<EnemyDeath>();
		canStart = false;
	}

	void Update () {

		bool playerSee = Physics2D.OverlapCircle(transform.position, 4, LayerMask.GetMask("Player"));

		if(playerSee){
			canStart = true;
		}

		if(canStart){
			player = GameObject.FindGameObjectWithTag("Player");
			if(dive){
				if(!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath")){
					canDive = false;
					if (transform.localScale.x == 1){
						// Vertical motion is -speed, and speed falls from 8 by 14 per second, so
						// the cat sinks at first and rises once speed turns negative. The dive
						// ends at -8, about 16 / 14 ≈ 1.14 s in, while x moves 5 units per second
						// the way it faces.
						transform.Translate(new Vector3(-5, -enemyDeath.speed) * Time.deltaTime);
						if(enemyDeath.speed > -8){
							enemyDeath.speed -= 14 * Time.deltaTime;
						}
						else{
							dive = false;
						}
					}
					else{
						transform.Translate(new Vector3(5, -enemyDeath.speed) * Time.deltaTime);
						if(enemyDeath.speed > -8){
							enemyDeath.speed -= 14 * Time.deltaTime;
						}
						else{
							dive = false;
						}
					}
				}
			}

			else if(!dive){
				enemyDeath.speed = 8;
				if(player.transform.position.x < transform.position.x){
					transform.localScale = new Vector3(1f, 1f, 1f);
				}
				else{
					transform.localScale = new Vector3(-1f, 1f, 1f);
				}
				
				if(!canDive){
					StartCoroutine("Dive");
					canDive = true;
				}
			}
		}

	}

	IEnumerator Dive(){
		yield return new WaitForSeconds(0.5f);
		dive = true;
	}
}
