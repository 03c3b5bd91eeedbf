/*
 * Shows a confirmation panel before leaving for the Entry scene: MainMenuWarning opens it and
 * locks the listed buttons, No closes it and unlocks them, and Yes loads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BackToMenu : MonoBehaviour
{
    public GameObject warning;
    public Button[] buttons;
    // Use this for initialization
    void Start()
    {
        // The panel starts hidden, so only MainMenuWarning reveals it.
        warning.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void MainMenuWarning()
    {
        warning.SetActive(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].interactable = false;
        }

    }

    public void Yes()
    {
        SceneManager.LoadScene("Entry");
    }

    public void No()
    {
        warning.SetActive(false);
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].interactable = true;
        }
    }
}
