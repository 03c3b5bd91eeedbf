/*
 * Drives the main menu component through its logo sequence, the continue and new-game choices, the
 * options screen and the leaderboard button. Menu() builds the menu scene by hand, fills every
 * field the component reads, steps one frame and keeps the component in logo, which Shown and
 * OpenMenu then read, so Menu() comes first in each test. SaveLevel and SaveLifeAndScore write the
 * save files through the game's own save calls, and a later Menu() call builds a menu that reads
 * them. Most assertions check which of the 18 menu objects are active.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Replaced by each Menu() call; Shown and OpenMenu read the latest one, and calling them
    /// before any Menu() throws a NullReferenceException.
    /// </summary>
    PocketLogo logo;

    /// <summary>The scene "Entry" as PocketLogo's fields name it.</summary>
    PocketLogo Menu()
    {
        Stage.Camera(0, 0);
        logo = Stage.Make("PocketLogo", 0, 0, typeof(RectTransform), typeof(Image), typeof(Animator), typeof(AudioSource), typeof(PocketLogo)).GetComponent<PocketLogo>();
        // Eighteen animated objects, indexed as the tests read them: 0 to 9 come up during the
        // logo sequence, 10 is Continue, 11, 12 and 17 show with the main menu, 13 to 15 are the
        // new-game warning and 16 is the options screen.
        logo.obj = Enumerable.Range(0, 18).Select(i => Stage.Make("Menu" + i, 0, 0, typeof(Animator))).ToArray();
        logo.tapToStart = Stage.Make("TapToStart", 0, 0, typeof(Animator));
        logo.skipButton = Stage.Make("Skip", 0, 0);
        logo.savedText = Stage.Make("Saved", 0, 0);
        logo.saveWarning = Stage.Make("SaveWarning", 0, 0);
        logo.slider = Stage.Make("ValueChanger", 0, 0, typeof(Slider)).GetComponent<Slider>();
        logo.sliderText = Stage.Make("SliderText", 0, 0, typeof(Text)).GetComponent<Text>();
        logo.jumpButtonHover = Hover<JumpButtonPosition>("JumpHover");
        logo.hitButtonHover = Hover<HitButtonPosition>("HitHover");
        logo.controllerHover = Hover<ControllerPosition>("ControllerHover");
        // The options test finds this image by name to check that the opacity slider reaches the
        // controller's children.
        logo.controllerHover.GetComponent<ControllerPosition>().child = new[] { Stage.Make("Arrow", 0, 0, typeof(Image)) };
        // Found again by name in the options test; its left and right objects show which way the
        // controller choice can still move.
        ControllerType type = Stage.Make("ControllerType", 0, 0, typeof(Text), typeof(ControllerType)).GetComponent<ControllerType>();
        type.left = Stage.Make("LeftArrow", 0, 0);
        type.right = Stage.Make("RightArrow", 0, 0);
        // The leaderboard test expects the user to be signed in straight after Menu(), and nothing
        // else in this scene signs in.
        Stage.Make("Login", 0, 0, typeof(LoginPlayGames));
        logo.fadeScreenPrefab = Engine.Prefab(new GameObject("FadeScreen", typeof(FadeScreen)));
        logo.playerPrefab = Engine.Prefab(new GameObject("Player", typeof(PlayerController)));
        // Assertions made right after Menu() see the menu after this one frame; the logo test
        // expects no part shown yet.
        Engine.Step();
        return logo;
    }

    /// <summary>
    /// Returns the RectTransform because the hover fields hold positions; the tests reach the T
    /// component again through GetComponent.
    /// </summary>
    static RectTransform Hover<T>(string name) where T : Component =>
        Stage.Make(name, 0, 0, typeof(RectTransform), typeof(Image), typeof(T)).GetComponent<RectTransform>();

    bool Shown(int i) => logo.obj[i].activeSelf;

    /// <summary>
    /// LevelData.SaveLevel reads the level from a FadeScreen, so one is made only to carry the
    /// number.
    /// </summary>
    void SaveLevel(int level)
    {
        FadeScreen fade = Engine.Prefab(new GameObject("Fade", typeof(FadeScreen))).GetComponent<FadeScreen>();
        fade.levelNo = level;
        LevelData.SaveLevel(fade);
    }

    /// <summary>
    /// Life counts lives lost, so SaveLifeAndScore(3, 0) is the case that hides Continue.
    /// </summary>
    void SaveLifeAndScore(int life, int score)
    {
        PlayerController player = Engine.Prefab(new GameObject("Saver", typeof(PlayerController))).GetComponent<PlayerController>();
        player.life = life;
        player.score = score;
        LifeData.SaveLife(player);
        ScoreData.SaveScore(player);
    }

    /// <summary>
    /// After StartButton, 2.6 s of frames are enough for the main menu objects 11, 12 and 17 to be
    /// active.
    /// </summary>
    void OpenMenu()
    {
        logo.StartButton();
        Engine.Run(2.6f);
    }

    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void TheLogoSequenceShowsThePartsInTurnAndTheSecondSkipShowsTheRest()
    {
        Menu();
        Assert.DoesNotContain(logo.obj, o => o.activeSelf);
        // At 0.8 s only the first part is up; by 1.55 s the second has followed.
        Engine.Run(0.8f);
        Assert.True(Shown(0));
        Assert.False(Shown(1));
        Engine.Run(0.75f);
        Assert.True(Shown(1));

        // The first skip leaves part 4 hidden; only the second shows all ten parts at once and
        // hides the skip button.
        logo.Skip();
        Assert.False(Shown(4));
        logo.Skip();
        Assert.All(logo.obj.Take(10), o => Assert.True(o.activeSelf));
        Assert.False(logo.skipButton.activeSelf);
    }

    [Fact]
    public void ContinueIsOfferedOnlyWithASavedLevelAndFewerThanThreeLivesLost()
    {
        Menu();
        OpenMenu();
        Assert.False(Shown(10));
        Assert.True(Shown(11) && Shown(12) && Shown(17));
        Assert.False(Shown(0));

        SaveLevel(2);
        Menu();
        OpenMenu();
        Assert.True(Shown(10));

        // Level 2 stays saved, yet three lives lost hide Continue, and neither leaving options
        // with Back nor declining a new game brings it back.
        SaveLifeAndScore(3, 0);
        Menu();
        OpenMenu();
        Assert.False(Shown(10));
        logo.Options();
        Engine.Run(1.1f);
        logo.Back();
        Assert.True(Shown(11));
        Assert.False(Shown(10));
        logo.NewGame();
        Engine.Run(1.1f);
        logo.NoNewGame();
        Engine.Run(1.1f);
        Assert.True(Shown(11));
        Assert.False(Shown(10));
    }

    [Fact]
    public void NewGameWithNoSaveResetsLifeAndScoreAndLoadsTheIntro()
    {
        SaveLifeAndScore(2, 150);
        Menu();
        // Pressed during the logo sequence, NewGame leaves the scene unchanged after 2 s.
        logo.NewGame();
        Engine.Run(2);
        Assert.Equal("Stage", Scene);
        OpenMenu();
        // With no level saved there is no warning: life and score are zeroed before any frame
        // runs, and the intro loads within 1.1 s.
        logo.NewGame();
        Assert.Equal(0, LifeData.LoadLife());
        Assert.Equal(0, ScoreData.LoadScore());
        Engine.Run(1.1f);
        Assert.Equal("Intro", Scene);
    }

    [Fact]
    public void NewGameOverASaveWarnsFirst()
    {
        SaveLevel(3);
        SaveLifeAndScore(1, 90);
        Menu();
        OpenMenu();
        // With level 3 saved, NewGame swaps the main menu for the warning parts and keeps the
        // saved level until the player answers.
        logo.NewGame();
        Engine.Run(1.1f);
        Assert.True(Shown(13) && Shown(14) && Shown(15));
        Assert.False(Shown(10) || Shown(11));
        Assert.Equal(3, LevelData.LoadLevel());

        logo.NoNewGame();
        Engine.Run(1.1f);
        Assert.True(Shown(10) && Shown(11) && Shown(12) && Shown(17));
        Assert.False(Shown(13));

        logo.NewGame();
        Engine.Run(1.1f);
        // YesNewGame clears the level, life and score files at once, before the intro loads.
        logo.YesNewGame();
        Assert.Equal(0, LevelData.LoadLevel());
        Assert.Equal(0, LifeData.LoadLife());
        Assert.Equal(0, ScoreData.LoadScore());
        Engine.Run(1.1f);
        Assert.Equal("Intro", Scene);
    }

    /// <summary>
    /// Level 4 leads to the stage entry scene, level 6 straight to the scene named 6-3.
    /// </summary>
    [Theory]
    [InlineData(4, "StageEntry")]
    [InlineData(6, "6-3")]
    public void ContinueLoadsTheStageEntryOrTheFinalScene(int level, string scene)
    {
        SaveLevel(level);
        Menu();
        OpenMenu();
        logo.Continue();
        Engine.Run(1.1f);
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void OptionsAreChangedSavedAndReadBackByTheNextStart()
    {
        Menu();
        OpenMenu();
        logo.Options();
        Engine.Run(1.1f);
        Assert.True(Shown(16));
        Assert.False(Shown(11));

        ControllerType type = GameObject.Find("ControllerType").GetComponent<ControllerType>();
        // One step right sets the arrow-keys text, hides the right arrow, shows the left one and
        // keeps the controller hover active.
        type.Right();
        Engine.Step();
        Assert.Equal("Controller Type : Arrow Keys", type.GetComponent<Text>().text);
        Assert.True(type.left.activeSelf);
        Assert.False(type.right.activeSelf);
        Assert.True(logo.controllerHover.gameObject.activeSelf);

        // The drag reads Input.mousePosition; with the mouse at (1440, 810) the saved jump hover
        // ends at (4.444, 2.5). The drag alone leaves saved false.
        Input.mousePosition = new Vector3(1440, 810, 0);
        logo.jumpButtonHover.GetComponent<JumpButtonPosition>().OnDrag(new PointerEventData());
        Assert.False(PocketLogo.saved);
        // Slider value 30 becomes opacity 0.3 on the hit button and the arrow, and the text reads
        // %30.
        logo.slider.value = 30;
        Engine.Step();
        Assert.Equal(0.3f, logo.hitButtonHover.GetComponent<Image>().color.a, 3);
        Assert.Equal(0.3f, GameObject.Find("Arrow").GetComponent<Image>().color.a, 3);
        Assert.Equal("%30", logo.sliderText.text);

        logo.SaveChanges();
        Assert.True(PocketLogo.saved && logo.savedText.activeSelf);
        Vector2 dragged = logo.jumpButtonHover.anchoredPosition;
        Assert.Equal(4.444f, dragged.x, 3);
        Assert.Equal(2.5f, dragged.y, 3);

        // Reloading Entry and building the menu again reads the saved position, slider value and
        // controller choice back.
        SceneManager.LoadScene("Entry");
        Engine.Step();
        Menu();
        Assert.Equal(dragged, logo.jumpButtonHover.anchoredPosition);
        Assert.Equal(30, logo.slider.value);
        Assert.Equal(1, PocketLogo.controllerNo);
        Assert.True(PocketLogo.saved);
    }

    [Fact]
    public void ResetRestoresTheDefaultsAndBackAsksBeforeDiscardingChanges()
    {
        Menu();
        OpenMenu();
        logo.Options();
        Engine.Run(1.1f);
        logo.Reset();
        Engine.Step();
        Assert.Equal(60, logo.slider.value);
        Assert.Equal(new Vector2(-179, 66), logo.jumpButtonHover.anchoredPosition);

        logo.hitButtonHover.anchoredPosition = new Vector2(5, 5);
        logo.controllerHover.anchoredPosition = new Vector2(-4.26f, -0.37f);
        logo.slider.value = 20;
        // Back with unsaved changes shows the warning; UnsavedNo keeps the options screen and the
        // changed slider value.
        logo.Back();
        Assert.True(logo.saveWarning.activeSelf);
        logo.UnsavedNo();
        Assert.False(logo.saveWarning.activeSelf);
        Assert.True(Shown(16));
        Assert.Equal(20, logo.slider.value);

        logo.Back();
        // UnsavedYes leaves options and returns the slider and both hovers to their defaults;
        // (-64.6001, 66) is also where the player's hit button sits when no layout is saved.
        logo.UnsavedYes();
        Assert.False(Shown(16));
        Assert.True(Shown(11));
        Assert.Equal(60, logo.slider.value);
        Assert.Equal(new Vector2(-64.6001f, 66), logo.hitButtonHover.anchoredPosition);
        Assert.Equal(new Vector2(96.06f, 95.14999f), logo.controllerHover.anchoredPosition);
    }

    [Fact]
    public void TheLeaderboardShowsWhenSignedInAndOtherwiseSignsIn()
    {
        Menu();
        Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
        logo.OpenLeaderboard();
        Engine.Run(1.1f);
        Assert.Contains("Leaderboard shown: YOUR_LEADERBOARD_ID", output.ToString());

        // After the platform is initialized again, OpenLeaderboard signs in instead, leaving the
        // user authenticated and printing no leaderboard line.
        PlayGamesPlatform.InitializeInstance(null);
        output.GetStringBuilder().Clear();
        logo.OpenLeaderboard();
        Engine.Run(1.1f);
        Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
        Assert.DoesNotContain("Leaderboard", output.ToString());
    }
}
