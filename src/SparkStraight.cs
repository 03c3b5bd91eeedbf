/*
 * Extends a spark chain only while above y -3.5. If no ground lies within 1 unit below, it spawns
 * spark at its first child facing the player, mirrored when the player is to the right and skipped
 * when both share an x. On ground it spawns spark2 at the second child for x scale 1, else at the
 * third. It then expires after half a second, or at once when Warlock.life is zero.
 */
using UnityEngine;

public class SparkStraight : MonoBehaviour
{
    public GameObject spark, spark2;

    // Start is called before the first frame update
    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        bool grounded = Physics2D.Raycast(transform.position, Vector3.down, 1.0f, LayerMask.GetMask("Ground"));

        if (transform.position.y > -3.5f)
        {
            if (!grounded)
            {
                if (transform.position.x < player.transform.position.x)
                {
                    GameObject obj = Instantiate(spark, transform.GetChild(0).transform.position, Quaternion.identity);
                    obj.transform.localScale = new Vector3(-1, 1, 1);
                }
                else if (transform.position.x > player.transform.position.x)
                    Instantiate(spark, transform.GetChild(0).transform.position, Quaternion.identity);
            }
            else if (grounded)
            {
                if (transform.localScale.x == 1)
                {
                    Instantiate(spark2, transform.GetChild(1).transform.position, Quaternion.identity);
                }
                else
                    Instantiate(spark2, transform.GetChild(2).transform.position, Quaternion.identity);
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
