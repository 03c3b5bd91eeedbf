using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The stage's exit. While enableFade is set its fade screen shows; the player dying sets it too.
/// Touching the exit fades out and loads the next stage's scene 1.5 s later, as the death does, so
/// an interstitial shown 1 s after the fade appears comes before the next stage.
/// </summary>
public class Exit : MonoBehaviour
{
    public static bool enableFade;
    public GameObject fadeScreen;
    public string nextScene;

    void Start()
    {
        // Static, so it is cleared on each load.
        enableFade = false;
        fadeScreen.SetActive(false);
    }

    void Update()
    {
        if (enableFade)
        {
            fadeScreen.SetActive(true);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            enableFade = true;
            StartCoroutine("LoadNext");
        }
    }

    IEnumerator LoadNext()
    {
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadSceneAsync(nextScene);
    }
}
