using UnityEngine;

public class SparkEnd : MonoBehaviour
{
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        // A terminal piece that spawns nothing and only expires: at once on boss death, else after
        // 0.5 seconds.
        if (Warlock.life <= 0)
            Destroy(gameObject);
        else
            Destroy(gameObject, 0.5f);
    }
}
