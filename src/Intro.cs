/*
 * Plays the scripted intro cutscene, then loads the StageEntry scene. Start hides every element
 * and starts Cycle, which flickers the TV static and face frames and then brings in faceAnim2.
 * Update starts the dialogue when faceAnim2 shows a given sprite. It chains each typed line to the
 * next by comparing currentText with the finished line, so the text coroutines and Update share
 * currentText as their handoff. CycleExit runs between the warlock's lines and the reply, and
 * CycleFinish ends the scene; Skip goes straight to the fade and scene load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Intro : MonoBehaviour
{
    //TV Static
    public GameObject tvStatic;
    public GameObject tvStaticCover;

    //Warlock Face
    public GameObject[] face;
    public GameObject faceAnim;
    public GameObject faceAnim2;
    /// <summary>
    /// Playback speed for faceAnim's Animator. Update applies it every frame and adds elapsed time
    /// while faceAnim is active, so the animation speeds up the longer it shows.
    /// </summary>
    private float animSpeed;
    public GameObject eyes;

    //Batman
    public GameObject batman;

    //Fade
    public GameObject screenFade;

    //Text
    public Text textField;
    /// <summary>
    /// When true, Update moves batman right at 2.5 units per second; only CycleFinish sets it.
    /// </summary>
    private bool canMove;
    private bool startTalk;
    private AudioSource source;

    //Sounds
    public AudioClip warlockAppear;
    public AudioClip warlockIntro;

    //Intro Text
    private string fullText1 = "''HA! HA! HA! HA!!..... ";
    private string fullText2 = "I SENT OUT MY HENCHMEN ";
    private string fullText3 = "WHILE YOU WERE WATCHING TV! ";
    private string fullText4 = "THEY WILL DEFEAT YOU.'' ";
    private string fullText5 = "''COME ON, WARLOCK!! ";
    private string fullText6 = "I WILL BEAT YOU!!'' ";
    /// <summary>
    /// The last prefix typed by a ShowText coroutine. Update reads it to pick the next step and
    /// clears it, so each step fires only once.
    /// </summary>
    private string currentText = string.Empty;
    // Start is called before the first frame update
    void Start()
    {
        source = GetComponent<AudioSource>();

        //Animation Speed
        animSpeed = 1;

        //Disable Batman's Movement
        canMove = false;

        //Appearance of Warlock
        tvStatic.SetActive(false);
        tvStaticCover.SetActive(false);
        faceAnim.SetActive(false);
        faceAnim2.SetActive(false);
        eyes.SetActive(false);
        screenFade.SetActive(false);
        for (int i = 0; i < face.Length; i++)
        {
            face[i].SetActive(false);
        }

        // Started by name, as are the other coroutines in this class.
        StartCoroutine("Cycle");
    }

    // Update is called once per frame
    void Update()
    {
        // Reapplied every frame so changes to animSpeed take effect, such as Update's growth or
        // the 0.5 set at the end of Cycle.
        faceAnim.GetComponent<Animator>().speed = animSpeed;

        if (faceAnim.activeInHierarchy == true)
        {
            // Worked example: starting from 1, two seconds active in Cycle bring the speed to
            // about 3; starting from 0.5, the two seconds in CycleExit bring it to about 2.5.
            animSpeed += Time.deltaTime;
        }

        // The dialogue starts the first time the sprite is WarlockFace2_3; startTalk keeps ShowText1
        // from starting again while that frame shows or when the face comes back to it.
        if (!startTalk && faceAnim2.GetComponent<SpriteRenderer>().sprite.name == "WarlockFace2_3")
        {
            faceAnim2.GetComponent<Animator>().SetTrigger("talk");
            eyes.SetActive(true);
            batman.GetComponent<Animator>().SetTrigger("stand");
            StartCoroutine("ShowText1");
            startTalk = true;
        }

        if (canMove == true)
        {
            batman.transform.Translate(Vector2.right * 2.5f * Time.deltaTime);
        }

        // Each branch matches one fully typed line, clears currentText so the branch cannot run
        // twice, and starts the next step. For the warlock's lines the face Animator is paused,
        // and the next ShowText turns it back on after its 1 second wait.
        if (currentText == "''HA! HA! HA! HA!!.....")
        {
            faceAnim2.GetComponent<Animator>().enabled = false;
            currentText = string.Empty;
            StartCoroutine("ShowText2");
        }
        else if(currentText == "I SENT OUT MY HENCHMEN")
        {
            faceAnim2.GetComponent<Animator>().enabled = false;
            currentText = string.Empty;
            StartCoroutine("ShowText3");
        }
        else if (currentText == "WHILE YOU WERE WATCHING TV!")
        {
            faceAnim2.GetComponent<Animator>().enabled = false;
            currentText = string.Empty;
            StartCoroutine("ShowText4");
        }
        else if (currentText == "THEY WILL DEFEAT YOU.''")
        {
            // The fourth line hands over to CycleExit instead of another ShowText.
            faceAnim2.GetComponent<Animator>().enabled = false;
            currentText = string.Empty;
            StartCoroutine("CycleExit");
        }
        else if (currentText == "''COME ON, WARLOCK!!")
        {
            currentText = string.Empty;
            StartCoroutine("ShowText6");
        }
        else if (currentText == "I WILL BEAT YOU!!''")
        {
            currentText = string.Empty;
            StartCoroutine("CycleFinish");
        }

        // Restarts source whenever it stops while faceAnim2 is active, so its assigned clip
        // repeats during the dialogue.
        if (faceAnim2.activeInHierarchy == true)
        {
            if (source.isPlaying == false)
            {
                source.Play();
            }
        }
    }

    /// <summary>
    /// After 2 s the static blinks twice for 0.1 s and then stays on. Three face frames then flash
    /// for 0.05 s each, twice over, and the static's own sound is cut. faceAnim shows under
    /// tvStaticCover for 2 s, and faceAnim2 replaces it about 7.9 s after Start.
    /// </summary>
    IEnumerator Cycle()
    {
        yield return new WaitForSeconds(2f);
        tvStatic.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        tvStatic.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        tvStatic.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        tvStatic.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        tvStatic.SetActive(true);
        yield return new WaitForSeconds(1f);
        face[0].SetActive(true);
        yield return new WaitForSeconds(0.05f);
        face[0].SetActive(false);
        yield return new WaitForSeconds(0.3f);
        face[1].SetActive(true);
        yield return new WaitForSeconds(0.05f);
        face[1].SetActive(false);
        yield return new WaitForSeconds(0.3f);
        face[2].SetActive(true);
        yield return new WaitForSeconds(0.05f);
        face[2].SetActive(false);
        yield return new WaitForSeconds(0.3f);
        face[0].SetActive(true);
        yield return new WaitForSeconds(0.05f);
        face[0].SetActive(false);
        yield return new WaitForSeconds(0.3f);
        face[1].SetActive(true);
        yield return new WaitForSeconds(0.05f);
        face[1].SetActive(false);
        yield return new WaitForSeconds(0.3f);
        face[2].SetActive(true);
        yield return new WaitForSeconds(0.05f);
        face[2].SetActive(false);
        yield return new WaitForSeconds(0.3f);
        tvStatic.GetComponent<AudioSource>().enabled = false;
        source.PlayOneShot(warlockAppear);
        faceAnim.SetActive(true);
        tvStaticCover.SetActive(true);
        yield return new WaitForSeconds(2f);
        source.PlayOneShot(warlockIntro);
        faceAnim2.SetActive(true);
        tvStaticCover.SetActive(false);
        faceAnim.SetActive(false);
        // faceAnim is hidden here, so Update stops growing the speed and 0.5 is where it starts
        // when CycleExit shows faceAnim again.
        animSpeed = 0.5f;
    }

    IEnumerator CycleExit()
    {
        yield return new WaitForSeconds(1f);
        textField.text = string.Empty;
        eyes.SetActive(false);
        faceAnim2.SetActive(false);
        faceAnim.SetActive(true);
        tvStaticCover.SetActive(true);
        yield return new WaitForSeconds(2f);
        faceAnim.SetActive(false);
        tvStaticCover.SetActive(false);
        tvStatic.SetActive(true);
        yield return new WaitForSeconds(1f);
        StartCoroutine("ShowText5");
    }

    /// <summary>
    /// Clears the text, then after 1 s lets batman run right. Two seconds later it shows screenFade
    /// and loads StageEntry 1 s after that.
    /// </summary>
    IEnumerator CycleFinish()
    {
        yield return new WaitForSeconds(1f);
        textField.text = string.Empty;
        yield return new WaitForSeconds(1f);
        canMove = true;
        batman.GetComponent<Animator>().SetTrigger("run");
        yield return new WaitForSeconds(2f);
        screenFade.SetActive(true);
        yield return new WaitForSeconds(1f);
        SceneManager.LoadSceneAsync("StageEntry");
    }

    /// <summary>
    /// Types one character every 0.1 s by showing longer and longer prefixes. Because i stops at
    /// Length - 1, the last prefix is the line without its trailing space.
    /// </summary>
    IEnumerator ShowText1()
    {
        for (int i = 0; i < fullText1.Length; i++)
        {
            currentText = fullText1.Substring(0, i);
            textField.text = currentText;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Waits 1 s with the face still, then restarts faceAnim2's Animator, which Update turned off,
    /// before typing.
    /// </summary>
    IEnumerator ShowText2()
    {
        yield return new WaitForSeconds(1f);
        faceAnim2.GetComponent<Animator>().enabled = true;
        for (int i = 0; i < fullText2.Length; i++)
        {
            currentText = fullText2.Substring(0, i);
            textField.text = currentText;
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator ShowText3()
    {
        yield return new WaitForSeconds(1f);
        faceAnim2.GetComponent<Animator>().enabled = true;
        for (int i = 0; i < fullText3.Length; i++)
        {
            currentText = fullText3.Substring(0, i);
            textField.text = currentText;
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator ShowText4()
    {
        yield return new WaitForSeconds(1f);
        faceAnim2.GetComponent<Animator>().enabled = true;
        for (int i = 0; i < fullText4.Length; i++)
        {
            currentText = fullText4.Substring(0, i);
            textField.text = currentText;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Has no opening delay because CycleExit already waits 1 s before starting it.
    /// </summary>
    IEnumerator ShowText5()
    {
        for (int i = 0; i < fullText5.Length; i++)
        {
            currentText = fullText5.Substring(0, i);
            textField.text = currentText;
            yield return new WaitForSeconds(0.1f);
        }
    }
    IEnumerator ShowText6()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < fullText6.Length; i++)
        {
            currentText = fullText6.Substring(0, i);
            textField.text = currentText;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Starts SkipIntro without stopping the cutscene coroutines, which keep running until the
    /// scene changes.
    /// </summary>
    public void Skip()
    {
        StartCoroutine("SkipIntro");
    }

    /// <summary>
    /// Shows screenFade after 1 s and loads StageEntry 1 s later, the same ending as CycleFinish
    /// but without the run.
    /// </summary>
    IEnumerator SkipIntro()
    {
        yield return new WaitForSeconds(1f);
        screenFade.SetActive(true);
        yield return new WaitForSeconds(1f);
        SceneManager.LoadSceneAsync("StageEntry");
    }
}
