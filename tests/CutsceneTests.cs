/*
 * Drives the intro and the final scene "6-3" frame by frame and checks what shows, in order: the
 * typed dialogue, the hero running off and the load of "StageEntry", then the final scene's
 * narration, the fight with the warlock and its ending. Each scene is built by hand from new game
 * objects assigned to the cutscene's fields and is then run by the engine. Watch records each
 * expected line once as it appears whole in a text field, into the lines list, and the tests
 * compare that list with their expected arrays. xUnit makes a new instance for each test, so lines
 * starts empty each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CutsceneTests : GameTest
{
    /// <summary>
    /// Lines seen in full, in the order they appeared. Watch only appends, so several Watch calls
    /// in one test add to the same list, and the final test checks its last entry.
    /// </summary>
    readonly List<string> lines = new List<string>();

    /// <summary>
    /// All helper objects sit at (0, 0). Only the player and the warlock in FinalScene are placed
    /// elsewhere.
    /// </summary>
    static GameObject Make(string name, params Type[] components) => Stage.Make(name, 0, 0, components);

    static GameObject[] Faces() => new[] { Make("Face0"), Make("Face1"), Make("Face2") };

    /// <summary>
    /// Starts on sprite WarlockFace2_0, a frame other than the two that FaceTalks switches between.
    /// </summary>
    static GameObject TalkingFace()
    {
        GameObject face = Make("FaceAnim2", typeof(Animator), typeof(SpriteRenderer));
        face.GetComponent<SpriteRenderer>().sprite = Stage.Sprite("WarlockFace2_0");
        return face;
    }

    /// <summary>Steps until the condition holds, noting each of the expected lines as it is fully typed.</summary>
    void Watch(Func<bool> condition, string[] expected, params Text[] fields)
    {
        // The 60 passed to RunUntil limits how long the scene may run before the condition must
        // hold.
        RunUntil(() =>
        {
            foreach (Text field in fields)
                if (expected.Contains(field.text) && (lines.Count == 0 || lines[^1] != field.text)) lines.Add(field.text);
            return condition();
        }, 60);
    }

    /// <summary>The talking face shows the frame the dialogue waits for, as its animation would show
    /// it, and comes back to it while the first line types into the field: the line goes on.</summary>
    static void FaceTalks(GameObject face, Text field)
    {
        RunUntil(() => face.activeSelf);
        string typed = string.Empty;
        // Two rounds, each showing frame 3 for 0.1 s and then frame 4. Frame 4 stays for 0.5 s in
        // the first round and 0.2 s in the second, so the face returns to frame 3 in between.
        foreach (float seconds in new[] { 0.5f, 0.2f })
        {
            face.GetComponent<SpriteRenderer>().sprite = Stage.Sprite("WarlockFace2_3");
            Engine.Run(0.1f);
            face.GetComponent<SpriteRenderer>().sprite = Stage.Sprite("WarlockFace2_4");
            Engine.Run(seconds);
            // The field's text must start with what the previous round saw, so typing only grows
            // and never restarts. In the first round typed is empty, so only the second round can
            // fail.
            Assert.StartsWith(typed, field.text);
            typed = field.text;
        }
    }

    static Intro IntroScene()
    {
        Intro intro = Make("Intro", typeof(AudioSource), typeof(Intro)).GetComponent<Intro>();
        intro.tvStatic = Make("TvStatic", typeof(AudioSource));
        intro.tvStaticCover = Make("Cover");
        intro.face = Faces();
        intro.faceAnim = Make("FaceAnim", typeof(Animator));
        intro.faceAnim2 = TalkingFace();
        intro.eyes = Make("Eyes");
        intro.batman = Make("Batman", typeof(Animator));
        intro.screenFade = Make("ScreenFade");
        intro.textField = Make("Text", typeof(Text)).GetComponent<Text>();
        return intro;
    }

    [Fact]
    public void TheIntroTypesTheDialogueThenTheHeroRunsOffAndTheStageEntryLoads()
    {
        Intro intro = IntroScene();
        // By 2.05 s the TV static must already be on.
        Engine.Run(2.05f);
        Assert.True(intro.tvStatic.activeSelf);
        FaceTalks(intro.faceAnim2, intro.textField);
        Assert.True(intro.eyes.activeSelf);
        string[] expected =
        {
            "''HA! HA! HA! HA!!.....", "I SENT OUT MY HENCHMEN", "WHILE YOU WERE WATCHING TV!",
            "THEY WILL DEFEAT YOU.''", "''COME ON, WARLOCK!!", "I WILL BEAT YOU!!''"
        };
        Watch(() => intro.screenFade.activeSelf, expected, intro.textField);
        Assert.Equal(expected, lines);
        // Once the screen fade is on, the hero must be past x = 4 with its Animator's "run" flag
        // set. About a second later the active scene must be StageEntry.
        Assert.True(intro.batman.transform.position.x > 4);
        Assert.True(intro.batman.GetComponent<Animator>().GetBool("run"));
        Engine.Run(1.05f);
        Assert.Equal("StageEntry", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SkipLoadsTheStageEntryEarly()
    {
        Intro intro = IntroScene();
        // Skip comes after one frame has run. The fade must still be on within about a second, and
        // the scene must load about a second after that.
        Engine.Step();
        intro.Skip();
        Engine.Run(1.05f);
        Assert.True(intro.screenFade.activeSelf);
        Engine.Run(1);
        Assert.Equal("StageEntry", SceneManager.GetActiveScene().name);
    }

    /// <summary>The scene "6-3": the narration, the hero and the warlock, who casts its spell every 0.5 s.</summary>
    static FinalIntro FinalScene()
    {
        Stage.Camera(0, 0);
        FinalIntro final = Make("FinalIntro", typeof(AudioSource), typeof(FinalIntro)).GetComponent<FinalIntro>();
        final.tvStatic = Make("TvStatic", typeof(AudioSource));
        // Each of these fields is set by name through Stage.Set to an empty object named after the
        // field.
        foreach (string field in new[] { "tvStaticCover", "blackBg", "textBg", "theEnd", "screenFade", "eyes", "canvas", "colLeft", "colRight", "finalTheme" })
            Stage.Set(final, field, Make(field));
        final.face = Faces();
        final.faceAnim = Make("FaceAnim", typeof(Animator));
        final.faceAnim2 = TalkingFace();
        final.batman = Make("Batman", typeof(Animator));
        final.batmanheader = Make("Header", typeof(Animator));
        final.player = Stage.Make("Player", 3, 0, typeof(Animator));
        final.player.tag = "Player";
        // The warlock is an Enemy-tagged box at x = 2, one unit left of the player at x = 3. A
        // cast time of 0.5 s sets the spell rhythm the fight checks below.
        final.theWarlock = Stage.Box("Warlock", "Enemy", "Default", 2, 0, 1, 1, true);
        FinalBoss warlock = final.theWarlock.AddComponent<FinalBoss>();
        warlock.spell = Engine.Prefab(Make("WarlockSpell", typeof(WarlockSpell)));
        // The spell prefab gets a child named Tail.
        Make("Tail").transform.parent = warlock.spell.transform;
        warlock.castTime = 0.5f;
        final.textField = Make("Text", typeof(Text)).GetComponent<Text>();
        final.textField2 = Make("Text2", typeof(Text)).GetComponent<Text>();
        // One step runs the scene's first frame before the test looks at it.
        Engine.Step();
        return final;
    }

    static WarlockSpell[] Spells() => UnityEngine.Object.FindObjectsOfType<WarlockSpell>();

    [Fact]
    public void TheFinalSceneTellsTheWarlocksReturnStartsTheFightAndEndsAfterIt()
    {
        FinalIntro final = FinalScene();
        string[] expected =
        {
            "''YOU DEFATED YOUR ARCH RIVAL THE SINISTER WARLOCK. PEACEFUL DAYS WILL NOW RETURN.''",
            "''HA! HA! HA!... I HAVE RETURNED!''", "''...WARLOCK!...''", "''YOU THOUGHT YOU DEFEATED ME.",
            "I'M MUCH STRONGER THAN YOU EXPECTED.", "NOW I WILL DESTROY YOU!!''", "''...WHAT!!...''"
        };
        Assert.False(final.player.activeSelf || final.theWarlock.activeSelf);
        Watch(() => final.faceAnim2.activeSelf, expected, final.textField);
        Assert.False(final.blackBg.activeSelf);
        FaceTalks(final.faceAnim2, final.textField2);
        Watch(() => final.theWarlock.activeSelf, expected, final.textField2);
        Assert.Equal(expected, lines);
        Assert.True(final.player.activeSelf && final.canvas.activeSelf);
        Assert.False(final.batman.activeSelf);

        // The warlock's spells come every 0.5 s and fly at the hero; none come after its death.
        Engine.Run(0.6f);
        // 0.6 s into the fight there is one spell. 0.5 s later there is a second, and the first
        // has moved right past x = 2.5, toward the player at x = 3.
        WarlockSpell spell = Assert.Single(Spells());
        Engine.Run(0.5f);
        Assert.True(spell.transform.position.x > 2.5f);
        Assert.Equal(2, Spells().Length);
        // A hit of 10 kills the warlock. FinalBoss.isDead is static, and it is checked again after
        // the scene is rebuilt below.
        Hit(final.theWarlock, 10);
        Assert.True(FinalBoss.isDead);
        // Spells already cast are destroyed here, so after the next 1.5 s only spells cast after
        // the death could be found.
        foreach (WarlockSpell cast in Spells()) UnityEngine.Object.Destroy(cast.gameObject);
        Engine.Run(1.5f);
        Assert.Empty(Spells());
        Watch(() => final.theEnd.activeSelf, new[] { "''I SURE HOPE THAT WAS THE FINAL BATTLE.''" }, final.textField2);
        // The hero's object must end at x = 0, to three decimals.
        Assert.Equal(0, final.batman.transform.position.x, 3);
        Assert.Equal("''I SURE HOPE THAT WAS THE FINAL BATTLE.''", lines[^1]);
        // Up to 12 is allowed for the scene named Entry to become active.
        RunUntil(() => SceneManager.GetActiveScene().name == "Entry", 12);

        // Continue at level 6 plays "6-3" again: the narration, then the fight with the warlock alive.
        SceneManager.LoadScene("6-3");
        Engine.Step();
        // The rebuilt scene is only run up to the talking face and the warlock's return, without
        // Watch, so lines keeps the first run's entries.
        final = FinalScene();
        RunUntil(() => final.faceAnim2.activeSelf, 60);
        FaceTalks(final.faceAnim2, final.textField2);
        RunUntil(() => final.theWarlock.activeSelf, 60);
        Assert.False(FinalBoss.isDead);
        Assert.False(final.batman.activeSelf || final.theEnd.activeSelf);
    }
}
