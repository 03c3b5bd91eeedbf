/*
 * Runs the stage-clear sequence once the selected boss is dead. Each frame it counts the player's
 * score up by 100, saves score and level progress, and starts a coroutine that plays a jingle,
 * shows a fade overlay and loads the next scene. Update checks the boss flags in order and acts
 * only on the first one that is set. Start must run first, because it caches the audio source, the
 * player's controller and the score targets.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class FadeScreen : MonoBehaviour
{




    /// <summary>
    /// Several flags may be ticked in the Inspector, but Update follows only the first true one
    /// from boss1 to boss6.
    /// </summary>
    public bool boss1;
    public bool boss2;
    public bool boss3;
    public bool boss4;
    public bool boss5;
    public bool boss6;
    public GameObject fadeScreen;


	/// <summary>
	/// Set to true once a fade coroutine starts, so it starts only once even though the boss-dead
	/// branch keeps running every frame.
	/// </summary>
	private bool canFade;
	GameObject player;
    PlayerController playerController;


    //Score Related
    float targetScore;
    /// <summary>
    /// currentScore steps toward targetScore during the tally and is copied into the player's score
    /// each frame.
    /// </summary>
    float currentScore;




    /// <summary>
    /// Update sets this just before passing this component to LevelData.SaveLevel, which reads it.
    /// </summary>
    [HideInInspector]
    public int levelNo;


    public AudioClip stageClearClip;
    AudioSource source;



    private void Start()
    {
        source = GetComponent<AudioSource>();
        canFade = false;
		fadeScreen.SetActive(false);
        player = GameObject.FindGameObjectWithTag("Player");
        playerController = player.GetComponent<PlayerController>();


        //Calculate Score
        targetScore = ScoreData.LoadScore() + 100;
        currentScore = ScoreData.LoadScore();



        // Removes any object named SoundManager already in the scene when the stage starts.
        if (GameObject.Find("SoundManager") != null)
        {

            Destroy(GameObject.Find("SoundManager"));





        }


    }






    private void Update()
    {




        if (boss1 == true)
        {

            // Read from a static flag on the boss class, so no reference to a boss instance is
            // needed.
            if (Boss1.isDead == true)
            {
                if (currentScore != targetScore)
                {
                    // MoveTowards moves at most 1 per frame and returns the target exactly once it
                    // is within 1, so the inequality test ends after 100 frames. For example, 350
                    // becomes 351, and "F0" formatting followed by int.Parse sets the score to
                    // 351.
                    currentScore = Mathf.MoveTowards(currentScore, targetScore, 1);
                    playerController.score = int.Parse(currentScore.ToString("F0"));

                }
                else
                {
                    // Runs on every frame after the tally finishes, not just once.
                    ScoreData.SaveScore(playerController);
                }

                if (canFade == false)
                {
                    // Started by its string name, so renaming the Fade method would silently stop
                    // the sequence.
                    StartCoroutine("Fade");
                    canFade = true;
                }

                levelNo = 1;
                // Saved on every frame while the boss is dead, alongside the score.
                LevelData.SaveLevel(this);




            }


        }
        else if (boss2 == true)
        {

            if (Boss2.isDead == true)
            {
                if (currentScore != targetScore)
                {
                    currentScore = Mathf.MoveTowards(currentScore, targetScore, 1);
                    playerController.score = int.Parse(currentScore.ToString("F0"));
                }
                else
                {
                    ScoreData.SaveScore(playerController);
                }


                if (canFade == false)
                {
                    StartCoroutine("Fade");
                    canFade = true;
                }


                levelNo = 2;
                LevelData.SaveLevel(this);


            }


        }
        else if (boss3 == true)
        {

            if (Boss3.isDead == true)
            {
                if (currentScore != targetScore)
                {
                    currentScore = Mathf.MoveTowards(currentScore, targetScore, 1);
                    playerController.score = int.Parse(currentScore.ToString("F0"));
                }
                else
                {
                    ScoreData.SaveScore(playerController);
                }


                if (canFade == false)
                {

                    StartCoroutine("Fade");
                    canFade = true;
                }

                levelNo = 3;
                LevelData.SaveLevel(this);


            }


        }
        else if (boss4 == true)
        {

            if (Boss4.isDead == true)
            {
                if (currentScore != targetScore)
                {
                    currentScore = Mathf.MoveTowards(currentScore, targetScore, 1);
                    playerController.score = int.Parse(currentScore.ToString("F0"));
                }
                else
                {
                    ScoreData.SaveScore(playerController);
                }


                if (canFade == false)
                {
                    StartCoroutine("Fade");
                    canFade = true;
                }


                levelNo = 4;
                LevelData.SaveLevel(this);


            }


        }
        else if (boss5 == true)
        {

            if (Boss5.isDead == true)
            {
                if (currentScore != targetScore)
                {
                    currentScore = Mathf.MoveTowards(currentScore, targetScore, 1);
                    playerController.score = int.Parse(currentScore.ToString("F0"));
                }

                else
                {
                    ScoreData.SaveScore(playerController);
                }



                if (canFade == false)
                {

                    StartCoroutine("Fade");
                    canFade = true;
                }


                levelNo = 5;
                LevelData.SaveLevel(this);


            }


        }
        else if (boss6 == true)
        {

            // The sixth flag watches Warlock instead of a numbered boss and starts Fade2 instead
            // of Fade.
            if (Warlock.isDead == true)
            {
                if (currentScore != targetScore)
                {
                    currentScore = Mathf.MoveTowards(currentScore, targetScore, 1);
                    playerController.score = int.Parse(currentScore.ToString("F0"));
                }

                else
                {
                    ScoreData.SaveScore(playerController);
                }



                if (canFade == false)
                {
                    StartCoroutine("Fade2");
                    canFade = true;
                }


                levelNo = 6;
                LevelData.SaveLevel(this);


            }


        }



    }



    /// <summary>
    /// Waits 1 second, plays the clip, waits 4.5 seconds, shows the overlay, then after 1 more
    /// second loads StageEntry, 6.5 seconds in total. WaitForSeconds uses scaled time, so a time
    /// scale of zero holds the sequence.
    /// </summary>
    IEnumerator Fade()
    {
        yield return new WaitForSeconds(1);
        source.PlayOneShot(stageClearClip);

        yield return new WaitForSeconds(4.5f);
        fadeScreen.SetActive(true);

        yield return new WaitForSeconds(1);
        SceneManager.LoadSceneAsync("StageEntry");
    }




    /// <summary>
    /// Same timing as Fade, but it ends by loading the scene named 6-3.
    /// </summary>
    IEnumerator Fade2()
    {
        yield return new WaitForSeconds(1);
        source.PlayOneShot(stageClearClip);

        yield return new WaitForSeconds(4.5f);
        fadeScreen.SetActive(true);

        yield return new WaitForSeconds(1);
        SceneManager.LoadSceneAsync("6-3");
    }








}
