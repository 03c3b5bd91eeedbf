/*
 * Mutes and unmutes all audio through AudioListener.volume. Sound picks the new volume from the
 * sprite currently shown, and Update redraws the icon and pressed sprite from the volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour {

    bool soundOn;

    public Sprite soundOnSprite;
    public Sprite soundOffSprite;
    public Sprite soundOnPressed;
    public Sprite soundOffPressed;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        SpriteState spriteState = GetComponent<Button>().spriteState;
        // Only a volume of exactly 0 or 1 changes the icon; any other level keeps the last sprite.
        if(AudioListener.volume == 0)
        {
            GetComponent<Image>().sprite = soundOffSprite;
            spriteState.pressedSprite = soundOffPressed;
        }
        else if(AudioListener.volume == 1)
        {
            GetComponent<Image>().sprite = soundOnSprite;
            spriteState.pressedSprite = soundOnPressed;
        }
        GetComponent<Button>().spriteState = spriteState;
    }

    public void Sound()
    {
        // The shown sprite acts as the state, so the toggle follows whatever Update last drew.
        if(GetComponent<Image>().sprite == soundOffSprite)
        {
            AudioListener.volume = 1;
        }
        else if (GetComponent<Image>().sprite == soundOnSprite)
        {
            AudioListener.volume = 0;
        }
    }
}
