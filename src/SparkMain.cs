/*
 * Starts a spark chain piece. With main set, it spawns spark at its first child. Otherwise it
 * spawns spark2 toward the player: at the second child unmirrored when the player is to the right,
 * else at the first child with x scale -1. It lives half a second, or less once Warlock.life is
 * zero.
 */
using UnityEngine;

public class SparkMain : MonoBehaviour
{   
    public GameObject spark, spark2;
    public bool main;

    // Start is called before the first frame update
    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        
        if (main)
        {
            Instantiate(spark, transform.GetChild(0).transform.position, Quaternion.identity);
        }
        else if(!main)
        {
            if (player.transform.position.x>transform.position.x)
                Instantiate(spark2, transform.GetChild(1).transform.position, Quaternion.identity);
            else
            {
                GameObject obj = Instantiate(spark2, transform.GetChild(0).transform.position, Quaternion.identity);
                obj.transform.localScale = new Vector3(-1, 1, 1);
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
