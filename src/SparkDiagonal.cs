/*
 * Continues a spark chain. When created, it spawns a further spark from its first child if the
 * player is still more than 0.904 units ahead in its facing direction; otherwise it spawns a bend
 * from its second child. The new object carries over its mirroring. Like the other pieces, it is
 * removed after half a second, or immediately once Warlock.life reaches zero.
 */
using UnityEngine;

public class SparkDiagonal : MonoBehaviour
{
    public GameObject spark, bend;

    // Start is called before the first frame update
    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (transform.localScale.x == 1)
        {
            // With scale 1 the chain runs right, so "ahead" means the player is to the right. The
            // other branch mirrors both this test and the spawned scale.
            if (transform.position.x < player.transform.position.x-0.904f)
                Instantiate(spark, transform.GetChild(0).transform.position, Quaternion.identity);
            else
                Instantiate(bend, transform.GetChild(1).transform.position, Quaternion.identity);
        }
        else
        {
            if (transform.position.x > player.transform.position.x + 0.904f)
            {
                GameObject obj = Instantiate(spark, transform.GetChild(0).transform.position, Quaternion.identity);
                obj.transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                GameObject objB = Instantiate(bend, transform.GetChild(1).transform.position, Quaternion.identity);
                objB.transform.localScale = new Vector3(-1, 1, 1);
            }
        }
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
