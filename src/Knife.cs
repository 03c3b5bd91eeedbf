/*
 * Moves a thrown knife straight down or diagonally down at EnemyDeath.speed and removes it about 4
 * s after its first frame.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyDeath))]
public class Knife : MonoBehaviour {

	private EnemyDeath enemyDeath;

	[SerializeField]
	private bool mid, left, right;

	void Start () {
		enemyDeath = GetComponent<EnemyDeath>();
	}
	void Update () {
		if(mid){
			transform.Translate(Vector2.down * enemyDeath.speed * Time.deltaTime);
		}
		if(left){
			// The diagonal vectors are not normalized, so these knives cover about 1.41 times
			// speed per second.
			transform.Translate(new Vector2(-1, -1) * enemyDeath.speed * Time.deltaTime);
		}
		if(right){
			transform.Translate(new Vector2(1, -1) * enemyDeath.speed * Time.deltaTime);
		}

		Destroy(gameObject, 4);
	}
}
