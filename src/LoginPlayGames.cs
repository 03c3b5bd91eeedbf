/*
 * Configures Google Play Games and activates it as the social platform on start, then signs in.
 * SignIn is static and authenticates only when the local user isn't signed in yet.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames;

public class LoginPlayGames : MonoBehaviour
{
    static Action<bool> cloudSaveCallback;

    // Use this for initialization
    void Start()
    {

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                                    .Build();

        PlayGamesPlatform.DebugLogEnabled = true;

        PlayGamesPlatform.InitializeInstance(config);

        // Activation follows initialization, so the platform is set up before SignIn calls
        // Authenticate.
        PlayGamesPlatform.Activate();

        SignIn();
    }
    public static void SignIn()
    {

        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.Authenticate((bool success) =>
            {

            });
        }
    }
}
