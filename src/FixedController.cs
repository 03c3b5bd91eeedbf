/*
 * Drives a three-button on-screen pad whose children 0, 1 and 2 show down, left and right. Button
 * events call MoveLeft, MoveRight or Crouch to set one exclusive input. Touching and TouchingFalse
 * track whether a press is held. Update clears every input once touching is false and swaps each
 * child's sprite to match. Start applies the saved opacity and position.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixedController : MonoBehaviour {

    public float rightFloat;
    public float leftFloat;
    public bool touching;
    public bool crouch;

    public Sprite downNormal;
    public Sprite downPressed;
    public Sprite leftNormal;
    public Sprite leftPressed;
    public Sprite rightNormal;
    public Sprite rightPressed;
    // Use this for initialization
    void Start () {
        crouch = false;
        touching = false;
        leftFloat = 0;
        rightFloat = 0;

        Color col = GetComponent<Image>().color;
        // A stored value of 0, which is also what GetFloat returns for a missing key, falls back
        // to 0.6 alpha; otherwise the value is read as a percentage, so 75 gives 0.75.
        if (PlayerPrefs.GetFloat("value") == 0)
        {
            col.a = 0.6f;
        }
        else
        {
            col.a = PlayerPrefs.GetFloat("value") / 100;
        }
        GetComponent<Image>().color = col;
        transform.GetChild(0).GetComponent<Image>().color = col;
        transform.GetChild(1).GetComponent<Image>().color = col;
        transform.GetChild(2).GetComponent<Image>().color = col;

        // A zero vector means no position is stored, so the default anchor is used.
        if (PocketLogo.controllerPos == new Vector3(0, 0, 0))
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector3(96.06f, 95.15f, 0);
        }
        else
        {
            
            GetComponent<RectTransform>().anchoredPosition = PocketLogo.controllerPos;
        }



    }
	
	// Update is called once per frame
	void Update () {
		// Inputs last only while a press is held; releasing resets all three, so a new press has
		// to set them again.
		if(touching == false)
        {
            leftFloat = 0;
            rightFloat = 0;
            crouch = false;
        }
        if (crouch)
        {
            transform.GetChild(0).GetComponent<Image>().sprite = downPressed;
        }
        else
        {
            transform.GetChild(0).GetComponent<Image>().sprite = downNormal;
        }
        if(leftFloat == 1)
        {
            transform.GetChild(1).GetComponent<Image>().sprite = leftPressed;
        }
        else
        {
            transform.GetChild(1).GetComponent<Image>().sprite = leftNormal;
        }
        if (rightFloat == 1)
        {
            transform.GetChild(2).GetComponent<Image>().sprite = rightPressed;
        }
        else
        {
            transform.GetChild(2).GetComponent<Image>().sprite = rightNormal;
        }
    }

    public void MoveLeft()
    {
        leftFloat = 1;
        rightFloat = 0;
        crouch = false;
    }
    public void MoveRight()
    {
        rightFloat = 1;
        leftFloat = 0;
        crouch = false;
    }
    public void Crouch()
    {
        crouch = true;
        rightFloat = 0;
        leftFloat = 0;
    }
    public void Touching()
    {
        touching = true;
    }
    public void TouchingFalse()
    {
        touching = false;
    }

}
