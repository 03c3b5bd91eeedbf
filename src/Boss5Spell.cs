/*
 * Flies a projectile in a straight line at 4 units per second toward where the player stood at
 * spawn, and removes it after 4 seconds.
 */
using UnityEngine;

public class Boss5Spell : MonoBehaviour
{
    private Vector3 normalizeDir;
    private GameObject target;

    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player");

        normalizeDir = (target.transform.localPosition - transform.localPosition).normalized;
    }

    void Update()
    {
        transform.localPosition += normalizeDir * 4 * Time.deltaTime;

        Destroy(gameObject, 4);
    }
}
