/*
 * Follows the player with a camera that only moves right and stays between yMin and yMax
 * vertically. It keeps backCol at the screen's left edge and freezes the right limit once the view
 * reaches clampRef.
 */
using UnityEngine;

public class Level1Cam : MonoBehaviour {
    [SerializeField]
    private float xMax;
   
    [SerializeField]
    private float yMin;
    [SerializeField]
    private float yMax;
    [SerializeField]
    private GameObject player;

    [SerializeField]
    private GameObject clampRef;

    [SerializeField]
    private GameObject backCol;

    Vector3 pos;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        Vector3 backPos = Camera.main.ScreenToWorldPoint(Vector3.zero);
        backCol.transform.position = new Vector3(backPos.x, transform.position.y, 0);

        pos = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));

        // When the viewport's top-right corner comes within 0.1 of clampRef's right edge, the
        // current x becomes the maximum.
        if (pos.x >= clampRef.GetComponent<BoxCollider2D>().bounds.max.x - 0.1f)
        {
            xMax = transform.position.x;
        }

        // Using the current x as the lower bound keeps the camera from moving back left.
        transform.position = new Vector3(Mathf.Clamp(player.transform.position.x, transform.position.x, xMax),
                                            Mathf.Clamp(player.transform.position.y, yMin, yMax),
                                            transform.position.z);
    }
}
