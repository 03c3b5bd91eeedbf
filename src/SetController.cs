using UnityEngine;
using UnityEngine.UI;


public class SetController : MonoBehaviour {

    public GameObject joystick;
    public GameObject arrowKeys;
    // Use this for initialization
    void Start () {
		
		// controllerNo 0, also the default when unset, selects the joystick; any other value
		// selects the arrow keys.
		if(PlayerPrefs.GetInt("controllerNo") == 0)
        {
            joystick.SetActive(true);
            arrowKeys.SetActive(false);
        }
        else
        {
            joystick.SetActive(false);
            arrowKeys.SetActive(true);
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
