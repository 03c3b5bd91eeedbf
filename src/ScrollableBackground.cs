using System.Collections;
using UnityEngine;

/// <summary>
/// Level 4's scrolling backdrop. When the player enters its trigger it scrolls left: canMove (the
/// mosquito waves come) and changeYMax (the camera's height is pinned) turn true. After scrollTime
/// slideCam turns true: the waves stop and the camera slides on to the last part.
/// </summary>
public class ScrollableBackground : MonoBehaviour
{
    public static bool canMove, slideCam, changeYMax;
    [SerializeField] private float speed, scrollTime;

    void Start()
    {
        // Statics outlive scene loads, so they are cleared here.
        canMove = false;
        slideCam = false;
        changeYMax = false;
    }

    void Update()
    {
        if (canMove && !slideCam)
        {
            transform.Translate(Vector3.left * speed * Time.deltaTime);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" && !canMove)
        {
            canMove = true;
            changeYMax = true;
            StartCoroutine("Scroll");
        }
    }

    IEnumerator Scroll()
    {
        yield return new WaitForSeconds(scrollTime);
        slideCam = true;
    }
}
