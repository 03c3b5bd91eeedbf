/*
 * Pauses the game through the static paused flag. Pause hides gameButtons and disables this
 * button, and Resume shows them again. Update copies the flag to the pause screen, Time.timeScale
 * and AudioListener.pause every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePlay : MonoBehaviour {

    [SerializeField]
    private GameObject pauseScreen;
    [SerializeField]
    private GameObject[] gameButtons;
    public static bool paused;
    // Use this for initialization
    void Start () {
        paused = false;
        pauseScreen.SetActive(false);

    }
	
	// Update is called once per frame
	void Update () {
        pauseScreen.SetActive(paused);
        if (paused)
        {
            // With a timeScale of 0, scaled time stops, so physics and timed waits halt while
            // paused.
            Time.timeScale = 0;
            AudioListener.pause = true;
        }
        else
        {
            Time.timeScale = 1;
            AudioListener.pause = false;
        }
    }

    public void Pause()
    {
        for (int i = 0; i < gameButtons.Length; i++)
        {
            gameButtons[i].SetActive(false);
        }
        paused = true;
        GetComponent<Button>().interactable = false;
       
    }
    public void Resume()
    {
        for(int i = 0; i < gameButtons.Length; i++)
        {
            gameButtons[1].SetActive(true);
            gameButtons[2].SetActive(true);
            // Slots 1 and 2 always come back. A saved controllerNo of 0 brings back slot 0 and any
            // other value brings back slot 3, so the unused control stays hidden.
            if (PlayerPrefs.GetInt("controllerNo") == 0)
            {
                
                gameButtons[0].SetActive(true);
            }
            else
            {
                gameButtons[3].SetActive(true);
            }
        }
        
        paused = false;
        GetComponent<Button>().interactable = true;
    }
}
