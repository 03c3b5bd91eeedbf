/*
 * When created, spawns one spark at its first child, mirrored when its own x scale is 1. It
 * removes itself half a second later, or at once if Warlock.life has reached zero.
 */
using UnityEngine;

public class SparkBend : MonoBehaviour
{
    public GameObject spark;

    void Start()
    {
        
        if (transform.localScale.x == 1)
        {
            GameObject obj = Instantiate(spark, transform.GetChild(0).transform.position, Quaternion.identity);
            obj.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
            Instantiate(spark, transform.GetChild(0).transform.position, Quaternion.identity);
       
    }

    // Update is called once per frame
    void Update()
    {
        if (Warlock.life <= 0)
            Destroy(gameObject);
        else
            Destroy(gameObject, 0.5f);
    }
}
