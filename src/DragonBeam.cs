/*
 * Moves a beam diagonally down at 45 degrees, to the left or right according to left, at about
 * 7.07 units per second, and removes it after 5 seconds.
 */
using UnityEngine;

public class DragonBeam : MonoBehaviour
{
    public bool left;

    void Start()
    {
        
    }


    void Update()
    {
        if (left)
        {
            transform.Translate(new Vector2(-1, -1) * 5 * Time.deltaTime);

        }
        else
        {
            transform.Translate(new Vector2(1, -1) * 5 * Time.deltaTime);

        }

        Destroy(gameObject, 5);
    }
}
