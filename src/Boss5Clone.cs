/*
 * Moves a decoy copy of the boss in step with the static Boss5.moveIn flag. While the flag is set,
 * the clone glides at the boss's 3.5 speed toward its inner spot; otherwise it is put back on its
 * outer spot every frame. Serialized scale and side values let each clone face its own way.
 */
using UnityEngine;

public class Boss5Clone : MonoBehaviour
{
    [SerializeField]
    private GameObject outPos, inPos;
    [SerializeField]
    private Vector3 localScale;
    [SerializeField]
    private bool side;

    private SpriteRenderer sRenderer;
    private Animator anim;

    void Start()
    {
        sRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        transform.localScale = localScale;
        anim.SetBool("side", side);
        transform.localPosition = outPos.transform.localPosition;
    }

    void Update()
    {
        if (Boss5.moveIn)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, inPos.transform.localPosition, 3.5f * Time.deltaTime);
            // The clone hides itself once it lands exactly on the local position of the object
            // named Boss5.
            if(transform.localPosition == GameObject.Find("Boss5").transform.localPosition)
            {
                GetComponent<SpriteRenderer>().enabled = false;
            }
        }
        else if(!Boss5.moveIn)
        {
            transform.localPosition = outPos.transform.localPosition;
        }


    }
}
