/*
 * Runs the title screen, main menu and options screen, driving each element through the indexed
 * obj array. Start hides all of obj and starts Cycle, which reveals obj[0] to obj[9] on a timer.
 * Skip jumps to the end on its second press, and StartButton runs LoadMenu, which shows the menu
 * items and sets allowClick. Menu handlers play a click, set the pressed item's Animator speed to
 * 1 and start a coroutine that, after 1 s, swaps screens or loads a scene. The static saved flag,
 * also cleared by JumpButtonPosition drags, decides whether Back asks before discarding option
 * changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using GooglePlayGames;

public class PocketLogo : MonoBehaviour
{
    //Entering Menu GameObjects
    public GameObject[] obj;
    public GameObject tapToStart;
    public GameObject skipButton;

    //Objects
    public GameObject fadeScreenPrefab;
    public GameObject playerPrefab;
    public GameObject savedText;
    public GameObject saveWarning;
    /// <summary>
    /// SaveChanges writes this to PlayerPrefs; a stored 1 tells Start to load the slider from the
    /// saved "value".
    /// </summary>
    private int defaultValue;
    public Slider slider;
    public Text sliderText;
    /// <summary>
    /// The slider value at the last load, save or Options open. Update compares against it to clear
    /// saved, and UnsavedYes restores it.
    /// </summary>
    private float sliderStartValue;

    //Button Positions
    public RectTransform jumpButtonHover;
    public RectTransform hitButtonHover;
    public RectTransform controllerHover;
    /// <summary>
    /// Shared with JumpButtonPosition, whose drag sets it false. True means the options on screen
    /// match what was last saved or restored.
    /// </summary>
    public static bool saved;

    /// <summary>
    /// Captured when Options opens and put back by UnsavedYes.
    /// </summary>
    private Vector3 jumpStartPos;
    private Vector3 hitStartPos;
    private Vector3 controllerStartPos;

    public static Vector3 jumpButtonPos;
    public static Vector3 hitButtonPos;
    public static Vector3 controllerPos;

    /// <summary>
    /// Counts presses of Skip; the skip itself happens from the second press on.
    /// </summary>
    private int clickSkip;
    private AudioSource source;
    public AudioClip buttonClick;

    /// <summary>
    /// Stays false until LoadMenu has shown the menu, so Continue, NewGame and Options ignore
    /// earlier presses.
    /// </summary>
    private bool allowClick;
    public static int controllerNo;

    // Start is called before the first frame update
    void Start()
    {
        allowClick = false;
        // Clears any paused state and sets timeScale to 1. The coroutines here wait with
        // WaitForSeconds, which uses scaled time and would never finish at timeScale 0.
        PausePlay.paused = false;
        AudioListener.pause = false;
        Time.timeScale = 1f;
        //Entering Menu GameObjects
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].SetActive(false);
        }
        GetComponent<Animator>().enabled = false;

        // Started by name so Skip can stop it with StopCoroutine("Cycle").
        StartCoroutine("Cycle");
        // These menu items start frozen. Each handler sets its item's Animator speed to 1 to play
        // the press, and CancelNewGame, CloseOptions and LoadLeaderboard set some of them back to
        // 0.
        obj[10].GetComponent<Animator>().speed = 0f;
        obj[11].GetComponent<Animator>().speed = 0f;
        obj[12].GetComponent<Animator>().speed = 0f;
        obj[14].GetComponent<Animator>().speed = 0f;
        obj[15].GetComponent<Animator>().speed = 0f;
        obj[17].GetComponent<Animator>().speed = 0f;
        controllerNo = PlayerPrefs.GetInt("controllerNo");
        // PlayerPrefs returns 0 for a missing key, so an X and Y that are both 0 count as never
        // saved and the default spot is used. A position saved at exactly 0,0 also gets the
        // default.
        if (PlayerPrefs.GetFloat("jumpButtonX") == 0 && PlayerPrefs.GetFloat("jumpButtonY") == 0)
        {
            jumpButtonHover.anchoredPosition = new Vector3(-179f, 66, 0);
        }
        else
        {
            jumpButtonHover.anchoredPosition = new Vector3(PlayerPrefs.GetFloat("jumpButtonX"), PlayerPrefs.GetFloat("jumpButtonY"), 0);
        }

        if (PlayerPrefs.GetFloat("hitButtonX") == 0 && PlayerPrefs.GetFloat("hitButtonY") == 0)
        {
            hitButtonHover.anchoredPosition = new Vector3(-64.6001f, 66f, 0f);
        }
        else
        {
            hitButtonHover.anchoredPosition = new Vector3(PlayerPrefs.GetFloat("hitButtonX"), PlayerPrefs.GetFloat("hitButtonY"), 0);
        }

        // Until SaveChanges has run once, the slider starts at 60, shown as %60.
        if (PlayerPrefs.GetInt("defaultValue") == 0)
        {
            slider.value = 60;
        }
        else
        {
            slider.value = PlayerPrefs.GetFloat("value");
        }

        if (PlayerPrefs.GetFloat("controllerX") == 0 && PlayerPrefs.GetFloat("controllerY") == 0)
        {
            controllerHover.anchoredPosition = new Vector3(96.06f, 95.14999f, 0f);
        }
        else
        {
            controllerHover.anchoredPosition = new Vector3(PlayerPrefs.GetFloat("controllerX"), PlayerPrefs.GetFloat("controllerY"), 0);
        }

        if (GameObject.FindGameObjectWithTag("SoundManager") != null)
        {
            Destroy(GameObject.FindGameObjectWithTag("SoundManager"));
        }

        if (GameObject.FindGameObjectWithTag("SoundManager2") != null)
        {
            Destroy(GameObject.FindGameObjectWithTag("SoundManager2"));
        }

        if (GameObject.Find("BossMusicManager") != null)
        {
            Destroy(GameObject.Find("BossMusicManager"));
        }

        // Set after the slider has its loaded value, so Update sees no change and does not mark
        // the options unsaved at once.
        saved = true;
        savedText.SetActive(false);
        skipButton.SetActive(true);
        saveWarning.SetActive(false);
        sliderStartValue = slider.value;
        source = GetComponent<AudioSource>();
        clickSkip = 0;
    }

    // Update is called once per frame
    void Update()
    {
        sliderText.text = "%" + slider.value.ToString();
        // Moving the slider away from the recorded value marks the options unsaved; moving it back
        // does not set saved again.
        if (slider.value != sliderStartValue)
        {
            saved = false;
        }

        // Copied every frame into static fields, so the current positions can be read without a
        // reference to this menu.
        jumpButtonPos = jumpButtonHover.anchoredPosition;
        hitButtonPos = hitButtonHover.anchoredPosition;
        controllerPos = controllerHover.anchoredPosition;

        // A controllerNo of 0 hides the controller position handle; any other value shows it.
        if (controllerNo == 0)
        {
            controllerHover.transform.gameObject.SetActive(false);
        }
        else
        {
            controllerHover.transform.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Reveals obj[0] to obj[3] 0.75 s apart, then enables this object's Animator 1 s later. It
    /// then reveals obj[4] to obj[9] 0.5 s apart, about 7 seconds in all.
    /// </summary>
    IEnumerator Cycle()
    {
        yield return new WaitForSeconds(0.75f);
        obj[0].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        obj[1].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        obj[2].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        obj[3].SetActive(true);
        yield return new WaitForSeconds(1f);
        GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        obj[4].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        obj[5].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        obj[6].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        obj[7].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        obj[8].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        obj[9].SetActive(true);
    }

    public void Skip()
    {
        clickSkip += 1;
        // When clickSkip is 1 nothing happens. At 2 or more, Cycle stops, this object moves to
        // 0,-300 and obj[0] to obj[9] all appear at once.
        if (clickSkip > 1)
        {
            skipButton.SetActive(false);
            StopCoroutine("Cycle");
            GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, -300f, 0f);
            obj[0].SetActive(true);
            obj[1].SetActive(true);
            obj[2].SetActive(true);
            obj[3].SetActive(true);
            obj[4].SetActive(true);
            obj[5].SetActive(true);
            obj[6].SetActive(true);
            obj[7].SetActive(true);
            obj[8].SetActive(true);
            obj[9].SetActive(true);
        }
    }

    public void StartButton()
    {
        // Speeds the tap prompt's animation up to 5 while LoadMenu waits its 1 s.
        tapToStart.GetComponent<Animator>().speed = 5f;
        // The click plays only when source is idle, so rapid presses do not stack it.
        if (source.isPlaying == false)
        {
            source.PlayOneShot(buttonClick);
        }
        StartCoroutine("LoadMenu");
    }

    /// <summary>
    /// Hides the title objects except obj[7] and obj[8], which OpenOptions and CloseOptions toggle.
    /// It then reveals the menu items 0.5 s apart, with obj[10] included only when CanContinue is
    /// true.
    /// </summary>
    IEnumerator LoadMenu()
    {
        yield return new WaitForSeconds(1f);
        obj[0].SetActive(false);
        obj[1].SetActive(false);
        obj[2].SetActive(false);
        obj[3].SetActive(false);
        obj[4].SetActive(false);
        obj[5].SetActive(false);
        obj[6].SetActive(false);
        obj[9].SetActive(false);
        GetComponent<Image>().enabled = false;

        if (CanContinue())
        {
            obj[10].SetActive(true);
            yield return new WaitForSeconds(0.5f);
            obj[11].SetActive(true);
            yield return new WaitForSeconds(0.5f);
            obj[12].SetActive(true);
            yield return new WaitForSeconds(0.5f);
            obj[17].SetActive(true);
            allowClick = true;
        }
        else
        {
            obj[11].SetActive(true);
            yield return new WaitForSeconds(0.5f);
            obj[12].SetActive(true);
            yield return new WaitForSeconds(0.5f);
            obj[17].SetActive(true);
            allowClick = true;
        }
    }

    public void Continue()
    {
        if (allowClick == true)
        {
            if (source.isPlaying == false)
            {
                source.PlayOneShot(buttonClick);
            }
            obj[10].GetComponent<Animator>().speed = 1f;
            StartCoroutine("LoadContinue");
        }
    }

    public void NewGame()
    {
        if (allowClick == true)
        {
            if (source.isPlaying == false)
            {
                source.PlayOneShot(buttonClick);
            }
            // A LoadLevel result of 0 means no saved level. In that case life and score are set to
            // 0 on the player prefab's PlayerController, saved, and the Intro scene loads;
            // otherwise LoadWarning shows the confirmation.
            if (LevelData.LoadLevel() == 0)
            {
                obj[11].GetComponent<Animator>().speed = 1f;
                
                PlayerController player = playerPrefab.GetComponent<PlayerController>();
                player.life = 0;
                LifeData.SaveLife(player);


                player.score = 0;
                ScoreData.SaveScore(player);


                StartCoroutine("LoadNewGame");
            }
            else
            {
                obj[11].GetComponent<Animator>().speed = 1f;
                StartCoroutine("LoadWarning");
            }
        }
    }

    public void Options()
    {
        if (allowClick == true)
        {
            if (source.isPlaying == false)
            {
                source.PlayOneShot(buttonClick);
            }
            obj[12].GetComponent<Animator>().speed = 1f;
            // Records the current values so UnsavedYes can restore them.
            sliderStartValue = slider.value;
            controllerStartPos = controllerHover.anchoredPosition;
            jumpStartPos = jumpButtonHover.anchoredPosition;
            hitStartPos = hitButtonHover.anchoredPosition;
            StartCoroutine("OpenOptions");
        }
    }

    public void OpenLeaderboard()
    {
        if (source.isPlaying == false)
        {
            source.PlayOneShot(buttonClick);
        }
        // Unlike Continue, NewGame and Options, this handler is not gated by allowClick.
        obj[17].GetComponent<Animator>().speed = 1f;
        StartCoroutine("LoadLeaderboard");
    }

    public void YesNewGame()
    {
        if (source.isPlaying == false)
        {
            source.PlayOneShot(buttonClick);
        }
        obj[14].GetComponent<Animator>().speed = 1f;

        // Writes level 0 before the new game starts, so from then on LoadLevel returns 0 and
        // CanContinue is false.
        FadeScreen fadeScreen = fadeScreenPrefab.GetComponent<FadeScreen>();
        fadeScreen.levelNo = 0;
        LevelData.SaveLevel(fadeScreen);

        PlayerController player = playerPrefab.GetComponent<PlayerController>();
        player.life = 0;
        LifeData.SaveLife(player);


        player.score = 0;
        ScoreData.SaveScore(player);

        StartCoroutine("LoadNewGame");
    }

    public void NoNewGame()
    {
        if (source.isPlaying == false)
        {
            source.PlayOneShot(buttonClick);
        }
        // Freezes the New Game item and plays obj[15]'s press before CancelNewGame restores the
        // menu.
        obj[11].GetComponent<Animator>().speed = 0f;
        obj[15].GetComponent<Animator>().speed = 1f;
        StartCoroutine("CancelNewGame");
    }

    IEnumerator LoadNewGame()
    {
        yield return new WaitForSeconds(1f);
        SceneManager.LoadSceneAsync("Intro");
    }

    IEnumerator LoadContinue()
    {
        yield return new WaitForSeconds(1f);
        // A saved level of 6 resumes straight in scene 6-3; any other level goes through
        // StageEntry.
        if (LevelData.LoadLevel() != 6)
        {
            SceneManager.LoadSceneAsync("StageEntry");
        }
        else
        {
            SceneManager.LoadSceneAsync("6-3");
        }
    }

    bool CanContinue()
    {
        // Needs a saved level above 0 and a stored life below 3. For example, level 2 with life 1
        // allows Continue, while level 0 or life 3 does not.
        return LevelData.LoadLevel() > 0 && LifeData.LoadLife() < 3;
    }

    IEnumerator CancelNewGame()
    {
        yield return new WaitForSeconds(1f);
        // Restores the menu, showing obj[10] only when continuing is possible. It resets obj[14]
        // and obj[15] to speed 0 so they replay the next time the warning shows.
        obj[10].SetActive(CanContinue());
        obj[11].SetActive(true);
        obj[12].SetActive(true);
        obj[17].SetActive(true);
        obj[13].SetActive(false);
        obj[14].GetComponent<Animator>().speed = 0;
        obj[15].GetComponent<Animator>().speed = 0;
    }

    IEnumerator OpenOptions()
    {
        yield return new WaitForSeconds(1f);
        obj[10].SetActive(false);
        obj[11].SetActive(false);
        obj[12].SetActive(false);
        obj[17].SetActive(false);
        obj[8].SetActive(false);
        obj[7].SetActive(false);
        obj[16].SetActive(true);
    }

    IEnumerator LoadWarning()
    {
        yield return new WaitForSeconds(1f);
        obj[10].SetActive(false);
        obj[11].SetActive(false);
        obj[12].SetActive(false);
        obj[17].SetActive(false);
        obj[13].SetActive(true);
        obj[14].SetActive(true);
        obj[15].SetActive(true);
    }

    IEnumerator LoadLeaderboard()
    {
        yield return new WaitForSeconds(1f);
        obj[17].GetComponent<Animator>().speed = 0f;
        // When the player is not signed in, this press only starts sign-in through LoginPlayGames,
        // and no leaderboard opens.
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        }
        else
        {
            LoginPlayGames.SignIn();
        }
    }

    /// <summary>
    /// Reached through Back when saved is true, or through UnsavedYes. It reverses OpenOptions and
    /// rebuilds the menu the same way LoadMenu does.
    /// </summary>
    void CloseOptions()
    {
        obj[12].GetComponent<Animator>().speed = 0;
        saveWarning.SetActive(false);
        if (CanContinue())
        {
            obj[10].SetActive(true);
            obj[11].SetActive(true);
            obj[12].SetActive(true);
            obj[17].SetActive(true);
        }
        else
        {
            obj[11].SetActive(true);
            obj[12].SetActive(true);
            obj[17].SetActive(true);
        }
        obj[8].SetActive(true);
        obj[7].SetActive(true);
        obj[16].SetActive(false);
    }

    public void SaveChanges()
    {
        // A defaultValue of 1 makes later Starts load the slider from "value" instead of using 60.
        // JumpButtonPosition also reads "value" for its transparency.
        defaultValue = 1;
        PlayerPrefs.SetInt("defaultValue", defaultValue);
        PlayerPrefs.SetFloat("jumpButtonX", jumpButtonHover.anchoredPosition.x);
        PlayerPrefs.SetFloat("jumpButtonY", jumpButtonHover.anchoredPosition.y);
        PlayerPrefs.SetFloat("hitButtonX", hitButtonHover.anchoredPosition.x);
        PlayerPrefs.SetFloat("hitButtonY", hitButtonHover.anchoredPosition.y);
        PlayerPrefs.SetFloat("controllerX", controllerHover.anchoredPosition.x);
        PlayerPrefs.SetFloat("controllerY", controllerHover.anchoredPosition.y);
        PlayerPrefs.SetInt("controllerNo", controllerNo);
        PlayerPrefs.SetFloat("value", slider.value);
        StartCoroutine("SavedText");
        // Updating the recorded slider value stops Update from marking the options unsaved again
        // on the next frame.
        sliderStartValue = slider.value;
        saved = true;
    }

    IEnumerator SavedText()
    {
        savedText.SetActive(true);
        yield return new WaitForSeconds(2f);
        savedText.SetActive(false);
    }

    //Resets Options to Default
    public void Reset()
    {
        // Changes only what is on screen and marks it unsaved; nothing is written until
        // SaveChanges.
        saved = false;
        slider.value = 60;
        jumpButtonHover.anchoredPosition = new Vector3(-179, 66, 0);
        hitButtonHover.anchoredPosition = new Vector3(-64.6001f, 66f, 0f);
        controllerHover.anchoredPosition = new Vector3(96.06f, 95.14999f, 0);
    }

    public void Back()
    {
        // With unsaved changes the warning shows and options stay open, and UnsavedYes or
        // UnsavedNo decides what happens next.
        if (saved == false)
        {
            saveWarning.SetActive(true);
        }
        else
        {
            CloseOptions();
        }
    }

    public void UnsavedYes()
    {
        // Discards the edits by putting back the values captured in Options. Setting the slider
        // back to sliderStartValue keeps Update from clearing saved again.
        CloseOptions();
        hitButtonHover.anchoredPosition = hitStartPos;
        jumpButtonHover.anchoredPosition = jumpStartPos;
        controllerHover.anchoredPosition = controllerStartPos;
        slider.value = sliderStartValue;
        saved = true;
    }

    public void UnsavedNo()
    {
        // Hides the warning and stays in options with the edits kept.
        saveWarning.SetActive(false);
    }
}
