/*
 * Spawns mud drops here in an endless loop. Each drop waits delay seconds, is held still for 0.5
 * s, and is then released to physics and its fall animation. After 1 s more, the next drop begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MudDrop : MonoBehaviour
{
	private bool isCreated;
	public float delay;
	[SerializeField]
	private GameObject drop;

	// Start is called before the first frame update
	void Start()
	{
		isCreated = false;
	}

	// Update is called once per frame
	void Update()
	{
		if (!isCreated)
		{
			StartCoroutine("Drop");
			isCreated = true;
		}
	}

	IEnumerator Drop()
	{
		yield return new WaitForSeconds(delay);
		GameObject dropClone = Instantiate(drop, transform.position, Quaternion.identity);
		yield return new WaitForSeconds(0.5f);
		dropClone.GetComponent<Rigidbody2D>().isKinematic = false;
		dropClone.GetComponent<Animator>().SetTrigger("fall");
		yield return new WaitForSeconds(1f);
		isCreated = false;
	}
}
