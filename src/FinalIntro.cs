/*
 * Runs the final cutscene as a chain of coroutines that Update advances by watching the typed
 * text. Each ShowText coroutine types one line into a Text field and mirrors it in currentText.
 * When currentText equals a finished line, Update clears it and starts the next step, so each step
 * fires once. The chain runs through the static-filled screen and the warlock's taunts to
 * CreatePlayer, which hands over to the player for the fight. Once FinalBoss.isDead is true, Outro
 * brings back batman, who walks to the centre and says a last line, and FinalAnim ends by loading
 * the Entry scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FinalIntro : MonoBehaviour {

    public GameObject tvStatic, tvStaticCover;
    public GameObject blackBg, textBg;
    public GameObject theEnd, screenFade;
    public GameObject[] face;
    public GameObject faceAnim, faceAnim2, eyes, batman, player, canvas;
    public GameObject theWarlock;
    /// <summary>
    /// Each text ends with a space that the typing loops never show, so the strings Update compares
    /// against are these texts without it.
    /// </summary>
    private string fullText1 =   "''YOU DEFATED YOUR ARCH RIVAL THE SINISTER WARLOCK. PEACEFUL DAYS WILL NOW RETURN.'' ",
                            fullText2 =   "''HA! HA! HA!... I HAVE RETURNED!'' ",
                            fullText3 =   "''...WARLOCK!...'' ",
                            fullText4 =   "''YOU THOUGHT YOU DEFEATED ME. ",
                            fullText5 =   "I'M MUCH STRONGER THAN YOU EXPECTED. ",
                            fullText6 =   "NOW I WILL DESTROY YOU!!'' ",
                            fullText7 =   "''...WHAT!!...'' ";
                                           
    public Text textField, textField2;

    /// <summary>
    /// Written by the typing coroutines and read by Update; its exact value is the signal that
    /// moves the cutscene on.
    /// </summary>
    private string currentText = string.Empty;

    private bool startIntro, startTalk;

    public GameObject colLeft;
    public GameObject colRight;

    /// <summary>
    /// deathPlayed keeps Outro from restarting each frame after the boss dies. batmanMoveMiddle is
    /// true only while batman walks to the centre.
    /// </summary>
    private bool deathPlayed, batmanMoveMiddle;

    public AudioClip warlockAppear, warlockIntro, warlockBattle;
    AudioSource source;

    public GameObject finalTheme, batmanheader;
    private string fullText8 =   "''I SURE HOPE THAT WAS THE FINAL BATTLE.'' ";


    void Start () {

        batmanheader.SetActive(false);
        finalTheme.SetActive(false);

        source = GetComponent<AudioSource>();

        // The player starts hidden with its Animator off; CreatePlayer turns both back on, the
        // Animator 0.15 s after the object.
        player.GetComponent<Animator>().enabled = false;

        screenFade.SetActive(false);
        theEnd.SetActive(false);

        batmanMoveMiddle = false;
        deathPlayed = false;
        startIntro = false;
        player.SetActive(false);
        canvas.SetActive(false);

        // The first line starts typing at once; every later step is started from Update.
        StartCoroutine("ShowText1");

        tvStatic.SetActive(false);
        tvStaticCover.SetActive(false);

        faceAnim.SetActive(false);
        faceAnim2.SetActive(false);
        eyes.SetActive(false);
        textBg.SetActive(false);

        theWarlock.SetActive(false);

        for(int i = 0; i<face.Length; i++){
            face[i].SetActive(false);
        }

    }

    void Update () {

        // colRight goes to the right edge of the view. colLeft goes to its mirror about x = 0,
        // which is the left edge when the camera is centred there.
        Vector3 screenPos = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, Camera.main.nearClipPlane));
        colLeft.transform.position = new Vector3(-screenPos.x, colLeft.transform.position.y, 0);
        colRight.transform.position = new Vector3(screenPos.x, colRight.transform.position.y, 0);

        // This text stays set until Update clears it for ShowText2, so startIntro is what keeps
        // Intro from starting again on every frame in between.
        if(currentText == "''YOU DEFATED YOUR ARCH RIVAL THE SINISTER WARLOCK. PEACEFUL DAYS WILL NOW RETURN.''"){
            if(!startIntro){
                StartCoroutine("Intro");
                startIntro = true;
            }
        }

        else if(currentText == "''HA! HA! HA!... I HAVE RETURNED!''"){
            currentText = string.Empty;
            faceAnim2.GetComponent<Animator>().speed = 0;
            StartCoroutine("ShowText3");
        }
        else if(currentText == "''...WARLOCK!...''"){
            currentText = string.Empty;
            StartCoroutine("ShowText4");
        }
        else if(currentText == "''YOU THOUGHT YOU DEFEATED ME."){
            faceAnim2.GetComponent<Animator>().speed = 0;
            currentText = string.Empty;
            StartCoroutine("ShowText5");
        }
        else if(currentText == "I'M MUCH STRONGER THAN YOU EXPECTED."){
            faceAnim2.GetComponent<Animator>().speed = 0;
            currentText = string.Empty;
            StartCoroutine("ShowText6");
        }
        else if(currentText == "NOW I WILL DESTROY YOU!!''"){
            faceAnim2.GetComponent<Animator>().speed = 0;
            currentText = string.Empty;
            StartCoroutine("ShowText7");
        }
        else if(currentText == "''...WHAT!!...''"){
            currentText = string.Empty;
            StartCoroutine("CreatePlayer");
        } 

        // Fires the first time that sprite is shown; startTalk keeps ShowText2 from restarting
        // while it shows or when the face comes back to it.
        if(!startTalk && faceAnim2.GetComponent<SpriteRenderer>().sprite.name == "WarlockFace2_3"){
            faceAnim2.GetComponent<Animator>().SetTrigger("talk");
            eyes.SetActive(true);
            batman.GetComponent<Animator>().SetTrigger("stand");
            currentText = string.Empty;
            textBg.SetActive(true);
            StartCoroutine("ShowText2");
            startTalk = true;
        }

        if(FinalBoss.isDead && !deathPlayed){
            StartCoroutine("Outro");
            deathPlayed = true;
        }

        // Walks batman toward x = 0 at 2 units per second, facing the way it moves. MoveTowards
        // lands exactly on the target, so the equality check ends the walk and starts the last
        // line.
        if(batmanMoveMiddle){
            Vector3 moveMiddle = new Vector3(0.0f, batman.transform.position.y, 0);
			batman.transform.position = Vector3.MoveTowards(batman.transform.position, moveMiddle, 2 * Time.deltaTime);
			if(moveMiddle.x < batman.transform.position.x){
				batman.transform.localScale = new Vector3(-1f, 1f, 1f);
			}
			else{
				batman.transform.localScale = new Vector3(1f, 1f, 1f);
			}
            if(batman.transform.position == moveMiddle){
                batman.GetComponent<Animator>().SetTrigger("stand2");
                textBg.SetActive(true);
                StartCoroutine("ShowFinalText");
                batmanMoveMiddle = false;
            }
        }

        // Set only by ShowFinalText, whose last step is this text without its trailing space.
        if(currentText == "''I SURE HOPE THAT WAS THE FINAL BATTLE.''"){
            currentText = string.Empty;
            StartCoroutine("FinalAnim");
        }

        // Restarts the AudioSource whenever it stops, for as long as faceAnim2 is active in the
        // hierarchy.
        if(faceAnim2.activeInHierarchy){
            if(!source.isPlaying){
                source.Play();
            }
        }



    }

    /// <summary>
    /// The static appears 3 s in, flickers twice and stays on. After 1 s, face[0], face[1] and
    /// face[2] each flash for 0.05 s, twice over and 0.35 s apart, so face needs at least three
    /// entries. Then the static's sound is cut, faceAnim shows with the cover for 2 s, and
    /// faceAnim2 takes over.
    /// </summary>
    IEnumerator Intro() {
        yield return new WaitForSeconds(1f);
        blackBg.SetActive(false);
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
    }

	/// <summary>
	/// Types one character every 0.1 s. Because i stays below Length, the last value written is the
	/// whole string minus its final character.
	/// </summary>
	IEnumerator ShowText1(){
		for (int i=0; i<fullText1.Length; i++) {
			currentText = fullText1.Substring (0, i);
			textField.text = currentText;
			yield return new WaitForSeconds(0.1f);
		}
	}

    /// <summary>
    /// Types into textField2, which every later line also uses.
    /// </summary>
    IEnumerator ShowText2(){
        for (int i=0; i<fullText2.Length; i++) {
			currentText = fullText2.Substring (0, i);
			textField2.text = currentText;
			yield return new WaitForSeconds(0.1f);
		}
    }
    /// <summary>
    /// Example: fullText3 has 19 characters, so the loop writes 0 to 18 of them and stops on
    /// "''...WARLOCK!...''", the string Update waits for.
    /// </summary>
    IEnumerator ShowText3(){
        yield return new WaitForSeconds(1f);
        for (int i=0; i<fullText3.Length; i++) {
			currentText = fullText3.Substring (0, i);
			textField2.text = currentText;
			yield return new WaitForSeconds(0.1f);
		}
    }
    /// <summary>
    /// Resumes the face's Animator after the pause, so the face moves while this line types.
    /// </summary>
    IEnumerator ShowText4(){
        yield return new WaitForSeconds(1f);
        faceAnim2.GetComponent<Animator>().speed = 1;
        for(int i=0; i<fullText4.Length; i++){
            currentText = fullText4.Substring(0, i);
			textField2.text = currentText;
			yield return new WaitForSeconds(0.1f);
        }
    }
    IEnumerator ShowText5(){
        yield return new WaitForSeconds(1f);
        faceAnim2.GetComponent<Animator>().speed = 1;
        for(int i=0; i<fullText5.Length; i++){
            currentText = fullText5.Substring(0, i);
			textField2.text = currentText;
			yield return new WaitForSeconds(0.1f);
        }
    }
    IEnumerator ShowText6(){
        yield return new WaitForSeconds(1f);
        faceAnim2.GetComponent<Animator>().speed = 1;
        for(int i=0; i<fullText6.Length; i++){
            currentText = fullText6.Substring(0, i);
			textField2.text = currentText;
			yield return new WaitForSeconds(0.1f);
        }
    }
    IEnumerator ShowText7(){
        yield return new WaitForSeconds(1f);
        for(int i=0; i<fullText7.Length; i++){
            currentText = fullText7.Substring(0, i);
			textField2.text = currentText;
			yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Disabling this AudioSource stops the loop that Update keeps restarting while faceAnim2 is
    /// active. After that, batman and the talking face are hidden, and the player, canvas and
    /// theWarlock are shown.
    /// </summary>
    IEnumerator CreatePlayer(){
        yield return new WaitForSeconds(1f);
        GetComponent<AudioSource>().enabled = false;
        textBg.SetActive(false);
        batman.SetActive(false);
        player.SetActive(true);
        canvas.SetActive(true);
        theWarlock.SetActive(true);
        eyes.SetActive(false);
        faceAnim2.SetActive(false);
        yield return new WaitForSeconds(0.15f);
        player.GetComponent<Animator>().enabled = true;
    }

    /// <summary>
    /// Begins 2 s after isDead is first seen. faceAnim shows with the cover for 2 s and the static
    /// for 1 s. Then batman replaces the player and runs toward the centre through
    /// batmanMoveMiddle.
    /// </summary>
    IEnumerator Outro(){
        yield return new WaitForSeconds(2f);
        tvStatic.GetComponent<AudioSource>().enabled = true;
        theWarlock.SetActive(false);
        faceAnim.SetActive(true);
        tvStaticCover.SetActive(true);
        yield return new WaitForSeconds(2f);
        faceAnim.SetActive(false);
        tvStaticCover.SetActive(false);
        tvStatic.SetActive(true);
        yield return new WaitForSeconds(1f);
        tvStatic.SetActive(false);
        canvas.SetActive(false);
        // batman keeps its own height but takes the player's x, so the walk starts where the
        // player stood.
        batman.transform.position = new Vector2(player.transform.position.x, batman.transform.position.y);
        player.SetActive(false);
        batman.SetActive(true);
        batman.GetComponent<Animator>().SetTrigger("run2");
        batmanMoveMiddle = true;
    }

    IEnumerator ShowFinalText(){
        for (int i=0; i<fullText8.Length; i++) {
			currentText = fullText8.Substring (0, i);
			textField2.text = currentText;
			yield return new WaitForSeconds(0.1f);
		}
    }

    /// <summary>
    /// From its start, 28 s pass before the Entry scene loads: 1 + 4 + 4 + 3 + 5 + 5 + 6.
    /// </summary>
    IEnumerator FinalAnim(){
        yield return new WaitForSeconds(1f);
        textField2.text = string.Empty;
        batman.GetComponent<Animator>().SetTrigger("sit");
        finalTheme.SetActive(true);
        textBg.SetActive(false);
        yield return new WaitForSeconds(4f);
        batmanheader.SetActive(true);
        yield return new WaitForSeconds(4f);
        batmanheader.GetComponent<Animator>().SetTrigger("fade");
        yield return new WaitForSeconds(3f);
        batmanheader.GetComponent<Animator>().SetTrigger("slide");
        yield return new WaitForSeconds(5f);
        theEnd.SetActive(true);
        yield return new WaitForSeconds(5f);
        screenFade.SetActive(true);
        yield return new WaitForSeconds(6f);
        SceneManager.LoadSceneAsync("Entry");
    }
}
