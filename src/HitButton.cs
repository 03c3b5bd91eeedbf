/*
 * Sets the attack button's opacity and position the same way as the other controls, and on press
 * sets the static hitting flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class HitButton : MonoBehaviour {

    public static bool hitting;
    public AudioClip hitClip;

	// Use this for initialization
	void Start () {
        // The flag is static and outlives scene loads, so it is reset here.
        hitting = false;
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

        if (PocketLogo.hitButtonPos == new Vector3(0, 0, 0))
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector3(-64.6001f, 66, 0);
        }
        else
        {
            GetComponent<RectTransform>().anchoredPosition = PocketLogo.hitButtonPos;
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Hit()
    {
        hitting = true;
        // The clip plays only while PlayerController.hitting is false, so presses made during a
        // hit stay silent.
        if(!PlayerController.hitting)
        {
            GetComponent<AudioSource>().PlayOneShot(hitClip);
        }
    }
}
