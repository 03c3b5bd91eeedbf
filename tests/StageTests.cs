/*
 * Checks the save files, the stage exit, pause, sound, back-to-menu and the interstitial ad on
 * scenes built by hand. Saver makes a player only to carry life and score into the save calls,
 * which write into the test's own save folder. Ad events are read from the captured console output
 * and counted by Count.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StageTests : GameTest
{
    /// <summary>
    /// Made only to pass life and score to the save calls.
    /// </summary>
    static PlayerController Saver(int life, int score)
    {
        PlayerController player = Engine.Prefab(new GameObject("Saver", typeof(PlayerController))).GetComponent<PlayerController>();
        player.life = life;
        player.score = score;
        return player;
    }

    static Button Button(string name) => Stage.Make(name, 0, 0, typeof(Button)).GetComponent<Button>();

    [Fact]
    public void TheScoreAndLivesLostAreKeptInFilesAndReadBackByTheNextStage()
    {
        // With no files yet, all three loads return 0.
        Assert.Equal(0, ScoreData.LoadScore());
        Assert.Equal(0, LifeData.LoadLife());
        Assert.Equal(0, LevelData.LoadLevel());
        ScoreData.SaveScore(Saver(0, 120));
        LifeData.SaveLife(Saver(2, 0));
        // A player made after both saves shows the saved score as "120 pts." and takes the saved
        // count of lives lost.
        PlayerController player = Stage.Player(0, 0);
        Engine.Step();
        Assert.Equal("120 pts.", GameObject.Find("ScoreText").GetComponent<Text>().text);
        Assert.Equal(2, player.life);
        Assert.True(File.Exists(Path.Combine(saves, "score.rag")));
    }

    [Fact]
    public void SaveFilesHoldingAnotherTypeAreRefused()
    {
        LifeData.SaveLife(Saver(1, 0));
        // The life file is copied over the level file, save.rag, and the score file: both refuse
        // it with a SerializationException, while the life file still reads 1.
        File.Copy(Path.Combine(saves, "life.rag"), Path.Combine(saves, "save.rag"));
        File.Copy(Path.Combine(saves, "life.rag"), Path.Combine(saves, "score.rag"));
        Assert.Throws<SerializationException>(() => LevelData.LoadLevel());
        Assert.Throws<SerializationException>(() => ScoreData.LoadScore());
        Assert.Equal(1, LifeData.LoadLife());
    }

    [Fact]
    public void TouchingTheExitSavesTheScoreFadesAndLoadsTheNextStage()
    {
        Stage.Make("Ads", 0, 0, typeof(IntAd));
        Stage.Ground(0, -1, 20, 1);
        PlayerController player = Stage.Player(0, 0);
        Exit exit = Stage.Box("Exit", "Exit", "Default", 3, 0, 1, 2, true).AddComponent<Exit>();
        exit.fadeScreen = Stage.Make("ScreenFade", 0, 0);
        exit.nextScene = "3-2";
        Engine.Step();
        Assert.False(exit.fadeScreen.activeSelf);
        player.score = 40;
        Input.SetAxisRaw("Horizontal", 1);
        // The score is saved by the time the fade is enabled, and the fade screen shows a frame
        // later.
        RunUntil(() => Exit.enableFade);
        Assert.Equal(40, ScoreData.LoadScore());
        Engine.Step();
        Assert.True(exit.fadeScreen.activeSelf);
        // The ad, made before the exit, finds the fade a frame late and still shows before the next stage.
        RunUntil(() => SceneManager.GetActiveScene().name == "3-2", 1.6f);
        Assert.Equal(1, Count("Interstitial shown"));
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 3)]
    public void PauseStopsTimeAndSoundAndResumeBringsBackTheChosenControls(int controllerNo, int shown)
    {
        // The saved choice decides which game button returns on resume: 0 gives buttons 0, 1 and
        // 2, and 1 gives 1, 2 and 3.
        PlayerPrefs.SetInt("controllerNo", controllerNo);
        PausePlay pause = Stage.Make("Pause", 0, 0, typeof(Button), typeof(PausePlay)).GetComponent<PausePlay>();
        GameObject screen = Stage.Make("PauseScreen", 0, 0);
        GameObject[] buttons = Enumerable.Range(0, 4).Select(i => Stage.Make("GameButton" + i, 0, 0)).ToArray();
        Stage.Set(pause, "pauseScreen", screen);
        Stage.Set(pause, "gameButtons", buttons);
        Engine.Step();
        Assert.False(screen.activeSelf);

        // Pausing stops time and audio, shows the pause screen, disables the pause button and
        // hides all four game buttons.
        pause.Pause();
        Engine.Step();
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause && screen.activeSelf);
        Assert.False(pause.GetComponent<Button>().interactable);
        Assert.DoesNotContain(buttons, b => b.activeSelf);

        pause.Resume();
        Engine.Step();
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause || screen.activeSelf);
        Assert.True(pause.GetComponent<Button>().interactable);
        // OrderBy puts the expected set in the ascending order that Where yields.
        Assert.Equal(new[] { 1, 2, shown }.OrderBy(i => i), Enumerable.Range(0, 4).Where(i => buttons[i].activeSelf));
    }

    [Fact]
    public void TheSoundButtonTogglesTheVolumeAndItsSprite()
    {
        SoundButton sound = Stage.Make("Sound", 0, 0, typeof(Image), typeof(Button), typeof(SoundButton)).GetComponent<SoundButton>();
        sound.soundOnSprite = Stage.Sprite("On");
        sound.soundOffSprite = Stage.Sprite("Off");
        sound.soundOffPressed = Stage.Sprite("OffPressed");
        Engine.Step();
        Assert.Same(sound.soundOnSprite, sound.GetComponent<Image>().sprite);
        // Turning sound off sets the volume to 0 and swaps both the image and the pressed sprite;
        // a second press sets it back to 1.
        sound.Sound();
        Engine.Step();
        Assert.Equal(0, AudioListener.volume);
        Assert.Same(sound.soundOffSprite, sound.GetComponent<Image>().sprite);
        Assert.Same(sound.soundOffPressed, sound.GetComponent<Button>().spriteState.pressedSprite);
        sound.Sound();
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void BackToMenuWarnsWithTheButtonsOffThenLeavesOrStays()
    {
        BackToMenu back = Stage.Make("Back", 0, 0, typeof(BackToMenu)).GetComponent<BackToMenu>();
        back.warning = Stage.Make("Warning", 0, 0);
        back.buttons = new[] { Button("Pause"), Button("Sound") };
        Engine.Step();
        Assert.False(back.warning.activeSelf);
        // The warning disables both buttons; No enables them again, and Yes loads Entry after a
        // frame.
        back.MainMenuWarning();
        Assert.True(back.warning.activeSelf);
        Assert.DoesNotContain(back.buttons, b => b.interactable);
        back.No();
        Assert.False(back.warning.activeSelf);
        Assert.All(back.buttons, b => Assert.True(b.interactable));
        back.MainMenuWarning();
        back.Yes();
        Engine.Step();
        Assert.Equal("Entry", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnAdShowsOnceAfterTheFadeAppearsEvenWithTimeStopped()
    {
        Stage.Make("Ads", 0, 0, typeof(IntAd));
        GameObject fade = Stage.Make("ScreenFade", 0, 0);
        fade.SetActive(false);
        // With the fade hidden, one second is enough for one ad to load.
        Engine.Run(1);
        Assert.Equal(1, Count("Interstitial loaded"));
        fade.SetActive(true);
        // Even with time stopped, the ad shows once within 3.9 s of the fade appearing but not in
        // the first 0.9 s, and another loads after it.
        Time.timeScale = 0;
        Engine.Run(0.9f);
        Assert.Equal(0, Count("Interstitial shown"));
        Engine.Run(3);
        Assert.Equal(1, Count("Interstitial shown"));
        Assert.Equal(2, Count("Interstitial loaded"));
    }

    /// <summary>
    /// Counts captured lines starting with the text; a trailing carriage return does not affect
    /// StartsWith.
    /// </summary>
    int Count(string line) => output.ToString().Split('\n').Count(l => l.StartsWith(line));
}
