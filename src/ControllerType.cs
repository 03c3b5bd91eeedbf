/*
 * Shows the chosen controller type and toggles the two arrow buttons to match, reading the shared
 * PocketLogo.controllerNo every frame. Left() picks 0 (joystick) and Right() picks 1 (arrow keys),
 * and each marks the settings unsaved.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerType : MonoBehaviour
{
    public GameObject right, left;
    void Start()
    {


    }


    void Update()
    {
        // Any other value leaves the text and buttons as they were.
        if(PocketLogo.controllerNo==0)
        {
            left.SetActive(false);
            right.SetActive(true);
            GetComponent<Text>().text = "Controller Type : Joystick";
        }
      else if(PocketLogo.controllerNo==1)
        {
            right.SetActive(false);
            left.SetActive(true);
            GetComponent<Text>().text = "Controller Type : Arrow Keys";
        }
    }

    public void Left()
    {
        PocketLogo.controllerNo = 0;
        PocketLogo.saved = false;
    }

    public void Right()
    {
        PocketLogo.controllerNo = 1;
        PocketLogo.saved = false;
    }
}
