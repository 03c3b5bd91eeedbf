/*
 * Flies a spell in a straight line at 6 units per second, toward where the player was when it
 * spawned. On reaching the Ground layer it leaves two spellPop effects at y = -1.451, under itself
 * and under its first child, each removed after 0.3 s, then removes itself.
 */
using UnityEngine;

public class WarlockSpell : MonoBehaviour {

	private Vector3 normalizeDir;
	private GameObject target;
	private bool isCreated;
    public GameObject spellPop;
	
	void Start () {
		isCreated = false;
		target = GameObject.FindGameObjectWithTag("Player");
		normalizeDir = (target.transform.localPosition - transform.localPosition).normalized;
	}
	void Update () {

        bool isOnFloor = Physics2D.Raycast(transform.position, Vector2.down, 0.2f, LayerMask.GetMask("Ground"));

        if(isOnFloor){
            GameObject pop = Instantiate(spellPop, new Vector3(
            transform.position.x,
            -1.451f,
            0), Quaternion.identity);
            GameObject pop2 = Instantiate(spellPop, new Vector3( 
            transform.GetChild(0).transform.position.x,
            -1.451f,
            0), Quaternion.identity);
            Destroy(pop, 0.3f);
            Destroy(pop2, 0.3f);
            Destroy(gameObject);
        }

        // This still runs in the frame the spell hits ground, since Destroy takes effect only at
        // the end of the frame.
        transform.localPosition += normalizeDir * 6 * Time.deltaTime;

	}
}
