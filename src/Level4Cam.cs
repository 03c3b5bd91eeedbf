/*
 * Moves the camera through three phases: it follows the target with the view's left edge held at
 * firstClampRef, rises to yMax once the target climbs above 13.77, then follows again bounded by
 * lastClampRef. firstFollow and canSlideCam carry the phase from frame to frame.
 */
using UnityEngine;

public class Level4Cam : MonoBehaviour
{
    public GameObject target, firstClampRef, tagChange, lastClampRef;
     bool firstFollow = true, canSlideCam;
     public float xMin, xMax, yMin, yMax;
    void Start()
    {
        
    }
    

    void Update()
    {
        ////FollowPlayerFromStart
        if(firstFollow)
        {
            Vector3 posMax = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));
            float left = firstClampRef.GetComponent<BoxCollider2D>().bounds.min.x;

            // transform.x minus posMax.x is minus half the view width, so xMin puts the view's
            // left edge on the collider; an edge at -20 with a half width of 9 gives -11.
            xMin = left - (transform.position.x - posMax.x);
            
            
          // Using the current y as the minimum means the camera only moves up in this phase.
          transform.position= new Vector3(Mathf.Clamp(target.transform.position.x, xMin, xMax), Mathf.Clamp(target.transform.position.y, transform.position.y, yMax), transform.position.z);
        }
       ///FollowPLayerOnTopOfMAin
       if (target.transform.position.y > 13.77f)
        {
            firstFollow = false;
            if(!canSlideCam)
            {
            if (transform.position.x >= xMax)
            {
                // At the right bound only y changes; otherwise the camera also slides toward the
                // target's x, both at 5 units per second.
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, yMax, transform.position.z),5 * Time.deltaTime);

            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(target.transform.position.x, yMax, transform.position.z),5 * Time.deltaTime);
            }
            }
        }
        // MoveTowards lands exactly on its goal, so this turns true on arrival, and canSlideCam is
        // never cleared afterwards.
        if (transform.position.y == yMax)
        {
            canSlideCam=true;
        }
        //SlidingCamToSecondPart
        if(canSlideCam)
        {
            Vector3 posMax = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));
            float right = lastClampRef.GetComponent<BoxCollider2D>().bounds.max.x;
            // This is the same left-edge rule as above, now using lastClampRef's right side.
            xMin = right - (transform.position.x - posMax.x);
            // tagChange is retagged on every frame of this phase.
            tagChange.tag = "Ground";
            transform.position = new Vector3(Mathf.Clamp(target.transform.position.x, xMin, xMax), Mathf.Clamp(target.transform.position.y, transform.position.y, yMax), transform.position.z);
        }
    }
}
