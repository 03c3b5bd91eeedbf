using UnityEngine;

/// <summary>
/// The platform that Level6Cam's ride follows down. While canMove is set it moves down to endY; on
/// arrival it stops and sets Level6Cam.thirdFollow, so the camera moves on.
/// </summary>
public class Level6Platform : MonoBehaviour
{
    public static bool canMove;
    [SerializeField] private float endY, speed;

    void Start()
    {
        canMove = false;
    }

    void Update()
    {
        if (canMove)
        {
            Vector3 end = new Vector3(transform.position.x, endY, transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, end, speed * Time.deltaTime);
            // MoveTowards lands exactly on its target.
            if (transform.position == end)
            {
                canMove = false;
                Level6Cam.thirdFollow = true;
            }
        }
    }
}
