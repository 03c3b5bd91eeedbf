/*
 * Turns presses on the jump button into static flags. A press with jumpCount 0 starts a held jump
 * (scaleJump), and a coroutine stops it from extending after 0.01 s. A press with jumpCount 1
 * requests doubleJump, and a press while crouching sets fallFromPlatform for 0.1 s. Releasing
 * clears the jump flags and caps upward velocity at minJumpVelocity, so quick taps give short
 * hops. Update swaps the icon between jump and fall while crouching.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JumpButton : MonoBehaviour {

    public static bool scaleJump;
    public static bool canScale;
    public static bool doubleJump;
    public static bool fallFromPlatform;

    [SerializeField]
    private Sprite fall;
    [SerializeField]
    private Sprite jump;
    [SerializeField]
    private Sprite jumpPressed;
    [SerializeField]
    private Sprite fallPressed;

    public AudioClip jumpClip;
    public AudioClip doubleJumpClip;

    public static bool canPlay;
    public static bool canPlayJump;


    // Use this for initialization
    void Start () {
        canPlayJump = true;
        canPlay = true;
        canScale = true;
        scaleJump = false;
        fallFromPlatform = false;

        Color col = GetComponent<Image>().color;
        if (PlayerPrefs.GetFloat("value") == 0)
        {
            col.a = 0.6f;
        }
        else
        {
            col.a = PlayerPrefs.GetFloat("value") / 100;
        }
        GetComponent<Image>().color = col;


        if (PocketLogo.jumpButtonPos == new Vector3(0, 0, 0))
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector3(-179, 66, 0);
        }
        else
        {
            GetComponent<RectTransform>().anchoredPosition = PocketLogo.jumpButtonPos;
        }



    }
	
	// Update is called once per frame
	void Update () {

        // Ground contact is read again every frame and overrides whatever PointerEnter or Delay
        // set.
        if (GameObject.FindGameObjectWithTag("Player").GetComponent<Controller2D>().collisions.below)
        {
            canPlayJump = true;
        }
        else
        {
            canPlayJump = false;
        }


        // A held jump ends once the rise has nearly stopped after canScale was cleared, that is
        // with vertical velocity between -0.3 and 0. Taking damage ends it at once.
        if ((PlayerController.velocity.y > -0.3 && PlayerController.velocity.y < 0 && canScale == false) || PlayerController.damaged)
        {
            scaleJump = false;
        }
        if(PlayerController.damaged)
        {
            doubleJump = false;
        }
        // SpriteState is a struct, so the edited copy must be assigned back for the pressed sprite
        // to change.
        SpriteState spriteState = GetComponent<Button>().spriteState;
        if (PlayerController.crouch)
        {
            GetComponent<Image>().sprite = fall;
            spriteState.pressedSprite = fallPressed;
        }
        else
        {
            GetComponent<Image>().sprite = jump;
            spriteState.pressedSprite = jumpPressed;
        }
        GetComponent<Button>().spriteState = spriteState;

    }

    public void PointerEnter()
    {

            if (PlayerController.jumpCount == 0)
            {
            
                // canScale turns false 0.01 s into a held jump, so a later press doesn't restart
                // it until release.
                if (canScale)
                {
                    canPlay = true;
                    if (canPlayJump && !PlayerController.crouch)
                    {
                        GetComponent<AudioSource>().PlayOneShot(jumpClip);
                        canPlayJump = false;
                    }
                    scaleJump = true;
                    StartCoroutine("Delay");
                }
            }
            else if (PlayerController.jumpCount == 1)
            {
                // canPlay limits the double-jump sound to once per ground jump; the next first
                // jump sets it again.
                if (canPlay)
                {
                    GetComponent<AudioSource>().PlayOneShot(doubleJumpClip);
                    canPlay = false;
                }
                doubleJump = true;
            }
        if (PlayerController.crouch)
        {
            fallFromPlatform = true;
            StartCoroutine("StopFall");
        }
    }
    public void PointerExit()
    {
        doubleJump = false;
        canScale = true;
        StopCoroutine("Delay");
        scaleJump = false;
        // Cutting the rise on release, for example from 12 down to a minimum of 5, shortens the
        // jump; slower rises are left alone.
        if (PlayerController.velocity.y > PlayerController.minJumpVelocity)
        {
            PlayerController.velocity.y = PlayerController.minJumpVelocity;
        }
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.01f);
        canScale = false;
        canPlayJump = true;
    }
    IEnumerator StopFall()
    {
        yield return new WaitForSeconds(0.1f);
        fallFromPlatform = false;
    }
}
