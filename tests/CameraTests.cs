/*
 * Checks each level's camera script by moving a player box a frame at a time and reading where the
 * main camera ends up. Each test builds a camera with the script, hands it the player and
 * reference boxes whose edges mark the stage's limits, then compares camera positions with those
 * limits. halfWidth is 5 × 16 / 9 ≈ 8.889: a camera held with its right view edge on x sits at x −
 * 8.889, e.g. 30 − 8.889 = 21.111. Some tests also read static flags the scripts expose, such as
 * ScrollableBackground.canMove or Level6Cam.thirdFollow.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CameraTests : GameTest
{
    const float halfWidth = 5 * 16f / 9;
    readonly GameObject player;

    public CameraTests()
    {
        // The player is a plain 0.5 by 1.4 trigger box, tagged and layered Player, with no
        // controller; MoveTo moves it directly.
        player = Stage.Box("Player", "Player", "Player", 0, 0, 0.5f, 1.4f, true);
    }

    static T Cam<T>(float x, float y) where T : Component => Stage.Camera(x, y).AddComponent<T>();

    /// <summary>A collider whose right edge is at x: a stage part's end.</summary>
    static GameObject Ref(float right) => Stage.Box("Ref", "Untagged", "Default", right - 0.5f, 0, 1, 1);

    static Vector3 CamPos => Camera.main.transform.position;

    static void AssertCam(float x, float y)
    {
        // Checked to three decimals, so the camera must reach the value, not just approach it.
        Assert.Equal(x, CamPos.x, 3);
        Assert.Equal(y, CamPos.y, 3);
    }

    /// <summary>The player moves to the point at 6 units a second, a frame at a time.</summary>
    void MoveTo(float x, float y)
    {
        Vector3 target = new Vector3(x, y, 0);
        // The assignment inside the condition moves the player 0.1 each time RunUntil checks it.
        // MoveTowards returns the target exactly once within reach, which ends the wait; the extra
        // 0.05 s lets the camera update after the last move.
        RunUntil(() => (player.transform.position = Vector3.MoveTowards(player.transform.position, target, 0.1f)) == target);
        Engine.Run(0.05f);
    }

    /// <summary>A forward-only camera of the kind that Level1Cam, Level2Cam2 and Level3Cam are: it
    /// follows the player up to clampRef's right edge, with its back collider and the given bounds.</summary>
    T ForwardCam<T>(float clampRight, params (string, float)[] bounds) where T : Component
    {
        // Every camera built here starts at (0, 0); the private fields are then filled by name.
        T cam = Cam<T>(0, 0);
        Stage.Set(cam, "player", player);
        Stage.Set(cam, "clampRef", Ref(clampRight));
        Stage.Set(cam, "backCol", Stage.Make("BackCol", 0, 0));
        foreach (var (field, value) in bounds) Stage.Set(cam, field, value);
        return cam;
    }

    [Fact]
    public void Level1CamFollowsForwardOnlyAndStopsAtTheStagesEnd()
    {
        Level1Cam cam = ForwardCam<Level1Cam>(30, ("xMax", 100f), ("yMax", 5f));
        GameObject backCol = (GameObject)Stage.Get(cam, "backCol");
        // Worked example: after the move to (5, 2) the camera is at (5, 2) and the back collider
        // at 5 − 8.889 = −3.889, the view's left edge.
        MoveTo(5, 2);
        AssertCam(5, 2);
        Assert.Equal(5 - halfWidth, backCol.transform.position.x, 3);
        // Moving back and up leaves x at 5 and caps y at yMax 5; the far move then stops x near 30
        // − halfWidth and y at 0, not at the player's -3.
        MoveTo(2, 9);
        AssertCam(5, 5);
        MoveTo(40, -3);
        Assert.InRange(CamPos.x, 30 - halfWidth - 0.1f, 30 - halfWidth + 0.1f);
        Assert.Equal(0, CamPos.y);
    }

    [Fact]
    public void Level2CamFollowsBothWaysUpToItsReference()
    {
        Level2Cam cam = Cam<Level2Cam>(0, 0);
        Stage.Set(cam, "target", player);
        Stage.Set(cam, "xMin", -5f);
        Stage.Set(cam, "yMax", 3f);
        Stage.Set(cam, "xMaxRef", Ref(30));
        // Both limits apply: x stops at 30 − halfWidth and y at yMax 3; going back, x stops at
        // xMin -5 while y follows the player to 1.
        MoveTo(40, 4);
        AssertCam(30 - halfWidth, 3);
        MoveTo(-10, 1);
        AssertCam(-5, 1);
    }

    [Fact]
    public void Level2Cam2FollowsForwardOnlyAboveThePlayer()
    {
        ForwardCam<Level2Cam2>(30, ("xMax", 100f), ("yMax", 5f));
        MoveTo(6, 1);
        // The camera sits 0.6422958 above the player: 1 + 0.6422958; moving back to x = 3 leaves
        // it at x = 6.
        AssertCam(6, 1.6422958f);
        MoveTo(3, 1);
        Assert.Equal(6, CamPos.x);
        MoveTo(40, 1);
        Assert.InRange(CamPos.x, 30 - halfWidth - 0.1f, 30 - halfWidth + 0.1f);
    }

    [Fact]
    public void Level3CamPinsItsTopOnceItSinksToTheBottom()
    {
        ForwardCam<Level3Cam>(60, ("xMax", 100f), ("yMin", -10f));
        MoveTo(2, 4);
        // The camera stays at 0 with the player at 4, follows 0.6422958 above at -4, stops at yMin
        // -10, and stays at -10 when the player climbs back to -5.
        Assert.Equal(0, CamPos.y);
        MoveTo(2, -4);
        Assert.Equal(-4 + 0.6422958f, CamPos.y, 4);
        MoveTo(4, -20);
        Assert.Equal(-10, CamPos.y);
        MoveTo(6, -5);
        Assert.Equal(-10, CamPos.y);
    }

    [Fact]
    public void Level4CamRisesToItsTopThenSlidesToTheSecondPart()
    {
        Level4Cam cam = Cam<Level4Cam>(0, 0);
        cam.target = player;
        // The first reference spans -3 to -2, so the camera is held at -3 + 8.889 on the left
        // while it follows y to 5.
        cam.firstClampRef = Stage.Box("FirstRef", "Untagged", "Default", -2.5f, 0, 1, 1);
        cam.lastClampRef = Ref(12);
        cam.tagChange = Stage.Make("TagChange", 0, 0);
        cam.xMax = 50;
        cam.yMax = 20;
        MoveTo(0, 5);
        AssertCam(-3 + halfWidth, 5);
        // With the player dropping to 2, the camera keeps its height of 5.
        MoveTo(10, 2);
        AssertCam(10, 5);
        MoveTo(10, 14);
        // Climbing to 14 lets the camera rise to yMax 20; one step later tagChange must be tagged
        // Ground.
        RunUntil(() => CamPos.y == 20);
        Engine.Step();
        Assert.Equal("Ground", cam.tagChange.tag);
        MoveTo(30, 14);
        Assert.Equal(30, CamPos.x);
        // The last reference's right edge at 12 becomes the left limit: 12 + 8.889.
        MoveTo(15, 14);
        Assert.Equal(12 + halfWidth, CamPos.x, 3);
    }

    [Fact]
    public void Level5CamCutsItsTopAfterXThirty()
    {
        Level5Cam cam = Cam<Level5Cam>(0, 0);
        Stage.Set(cam, "player", player);
        Stage.Set(cam, "refObj", Ref(60));
        Stage.Set(cam, "backCol", Stage.Make("BackCol", 0, 0));
        MoveTo(10, 4);
        AssertCam(10, 4);
        MoveTo(5, 7);
        // Forward only with a cap of 5: going back and up leaves x at 10 and y at 5.
        AssertCam(10, 5);
        MoveTo(31, -1);
        MoveTo(32, 4);
        // Past x = 30 the camera is held at height 0 though the player is at 4.
        AssertCam(32, 0);
        MoveTo(70, 0);
        Assert.Equal(60 - halfWidth, CamPos.x, 3);
    }

    [Fact]
    public void Level4Cam2ScrollsTheBackdropSendsMosquitoWavesThenSlidesOn()
    {
        Level4Cam2 cam = Cam<Level4Cam2>(5, 0);
        Stage.Set(cam, "target", player);
        Stage.Set(cam, "firstRefObj", Ref(40));
        Stage.Set(cam, "finalRefObj", Ref(80));
        GameObject tagChange = Stage.Box("TagChange", "Untagged", "Default", 0, 30, 1, 1);
        Stage.Set(cam, "tagChange", tagChange);
        Stage.Set(cam, "rightCol", Ref(22).GetComponent<BoxCollider2D>());
        Stage.Set(cam, "leftleftCol", Stage.Box("LeftLeft", "Untagged", "Default", 0, 0, 1, 1).GetComponent<BoxCollider2D>());
        ScrollableBackground backdrop = Stage.Box("Backdrop", "Untagged", "Default", 24, 38, 4, 4, true).AddComponent<ScrollableBackground>();
        Stage.Set(backdrop, "speed", 1f);
        Stage.Set(backdrop, "scrollTime", 3f);
        GameObject mosquito = Engine.Prefab(Stage.Box("Mosquito", "Enemy", "Default", 0, 0, 0.5f, 0.5f, true));
        mosquito.AddComponent<Mosquito>();
        CreateMosquito spawner = Stage.Make("Spawner", 30, 38, typeof(CreateMosquito)).GetComponent<CreateMosquito>();
        Stage.Set(spawner, "obj", mosquito);
        Stage.Set(spawner, "delay", 0.5f);

        MoveTo(10, 5);
        AssertCam(10, 5);
        MoveTo(15, 5);
        // rightCol spans 21 to 22; the camera is held with its right view edge at 21, so x = 21 −
        // 8.889.
        Assert.Equal(21 - halfWidth, CamPos.x, 3);
        // At height 38 the tag change has fired and the camera is at 36.5, but the backdrop may
        // not move until the player reaches x = 22.5.
        MoveTo(14, 38);
        Assert.Equal("Ground", tagChange.tag);
        Assert.Equal(36.5f, CamPos.y);
        Assert.False(ScrollableBackground.canMove);
        MoveTo(22.5f, 38);
        // Reaching x = 22.5 starts the scroll, raises changeYMax and turns off tagChange's
        // collider.
        Assert.True(ScrollableBackground.canMove && ScrollableBackground.changeYMax);
        Assert.False(tagChange.GetComponent<BoxCollider2D>().enabled);
        // With a 0.5 s delay the spawner has made three mosquitoes after 1.6 s, and the backdrop,
        // moving at speed 1, has left x = 24 for below 23.
        Engine.Run(1.6f);
        Assert.Equal(3, Object.FindObjectsOfType<Mosquito>().Length);
        Assert.True(backdrop.transform.position.x < 23);

        // After 3.1 s in all, past scrollTime 3, slideCam is set and the camera follows the player
        // on to x = 60.
        Engine.Run(1.5f);
        Assert.True(ScrollableBackground.slideCam);
        float x = CamPos.x;
        MoveTo(60, 38);
        Assert.Equal(60, CamPos.x, 3);
        Assert.True(CamPos.x > x);
    }

    [Fact]
    public void Level6CamFollowsThePlatformRideDownThenCatchesUpWithThePlayer()
    {
        Level6Cam cam = Cam<Level6Cam>(0, 0);
        GameObject platform = Stage.Platform(12, -2, 3);
        Level6Platform ride = platform.AddComponent<Level6Platform>();
        Stage.Set(ride, "endY", -30f);
        Stage.Set(ride, "speed", 5f);
        GameObject leftWall = Stage.Make("LeftWall", 0, 0), rightWall = Stage.Make("RightWall", 0, 0);
        foreach (var (field, value) in new[] { ("player", player), ("platform", platform), ("leftWall", leftWall), ("rightWall", rightWall),
            ("firstRefObj", Ref(20)), ("secondRefObj", Ref(60)), ("backCol", Stage.Make("BackCol", 0, 0)) })
            Stage.Set(cam, field, value);
        MoveTo(8, 0);
        AssertCam(8, 0);
        Assert.False(leftWall.activeSelf || Level6Platform.canMove);
        // Reaching x = 12 shows the left wall and starts the platform; the camera is held at 20 −
        // 8.889.
        MoveTo(12, 0);
        Assert.True(leftWall.activeSelf && Level6Platform.canMove);
        Assert.Equal(20 - halfWidth, CamPos.x, 3);
        // Worked example: at speed 5 for 2 s the platform goes from -2 to about -12, and the
        // camera follows at most 0.1 above it, so between -13 and -11.
        Engine.Run(2);
        Assert.InRange(CamPos.y - platform.transform.position.y, 0, 0.1f);
        Assert.InRange(CamPos.y, -13, -11);
        // thirdFollow is expected only once the platform rests at endY -30.
        RunUntil(() => Level6Cam.thirdFollow);
        Assert.Equal(-30, platform.transform.position.y);
        // Walking on hides the right wall, sets fourthFollow and brings the camera to -30; the far
        // limit is 60 − 8.889.
        MoveTo(30, -29);
        Assert.False(rightWall.activeSelf);
        Assert.True(Level6Cam.fourthFollow);
        Assert.Equal(-30, CamPos.y, 3);
        MoveTo(70, -29);
        Assert.Equal(60 - halfWidth, CamPos.x, 3);
    }

    [Fact]
    public void Level6SpikeShakesAndFallsWhileThePlayerIsBetweenItsRays()
    {
        Level6Spike spike = Stage.Make("Spike", 5, 5, typeof(Animator), typeof(AudioSource), typeof(Level6Spike)).GetComponent<Level6Spike>();
        Stage.Set(spike, "spikeEnter", Stage.Make("SpikeEnter", 3, 10));
        Stage.Set(spike, "spikeExit", Stage.Make("SpikeExit", 8, 10));
        Animator anim = spike.GetComponent<Animator>();
        // The spike's enter and exit points are at x = 3 and 8: at x = 1 nothing shakes and its
        // sound is off, at x = 3 both start.
        MoveTo(1, 0);
        Assert.False(anim.GetBool("shake") || spike.GetComponent<AudioSource>().enabled);
        MoveTo(3, 0);
        Assert.True(anim.GetBool("shake") && spike.GetComponent<AudioSource>().enabled);
        Engine.Run(2);
        Assert.True(anim.GetBool("fall"));
        // Playing "SpikeTopDown" by hand starts the fall; a second later the volume is between
        // 0.75 and 0.85.
        anim.Play("SpikeTopDown");
        Engine.Run(1);
        Assert.InRange(spike.GetComponent<AudioSource>().volume, 0.75f, 0.85f);
        // Reaching the exit point at x = 8 sets "stop" and turns the sound off.
        MoveTo(8, 0);
        Assert.True(anim.GetBool("stop"));
        Assert.False(spike.GetComponent<AudioSource>().enabled);

        // Leaving before the fall ends and coming back shakes it again.
        anim.SetBool("shake", false);
        MoveTo(3, 0);
        Assert.True(anim.GetBool("shake"));
    }

    [Fact]
    public void Level6Cam2OpensEachPartOfTheBossRushAsItsBossDies()
    {
        Level6Cam2 cam = Cam<Level6Cam2>(0, 0);
        // Six references with right edges at 20, 40, 60, 80, 100 and 120, one per part.
        GameObject[] refs = Enumerable.Range(1, 6).Select(i => Ref(20 * i)).ToArray();
        string[] names = { "firstRef", "secondRef", "thirdRef", "fourthRef", "fifthRef", "sixthRef" };
        for (int i = 0; i < 6; i++) Stage.Set(cam, names[i], refs[i]);
        GameObject finalWall = Stage.Make("FinalLeftCol", 0, 0), warlock = Stage.Make("Warlock", 0, 0);
        foreach (var (field, value) in new[] { ("player", player), ("finalLeftCol", finalWall), ("warlock", warlock),
            ("camColLeft", Stage.Make("ColLeft", 0, 0)), ("camColRight", Stage.Make("ColRight", 0, 0)) })
            Stage.Set(cam, field, value);
        PlayerMaskFreeze[] freeze = { Mask(), Mask() };
        Stage.Set(cam, "freeze", freeze);
        cam.pot = new[] { Stage.Make("Pot", 0, 0) };
        // After one step the pot, final wall and warlock are hidden, and only the first mask
        // freeze is on.
        Engine.Step();
        Assert.False(cam.pot[0].activeSelf || finalWall.activeSelf || warlock.activeSelf);
        Assert.True(freeze[0].enabled && !freeze[1].enabled);

        // The bosses are not built here; setting each static flag stands in for that boss's death.
        System.Action[] deaths = { () => Boss1.isDead = true, () => Boss2.isDead = true, () => Boss3.isDead = true, () => Boss4.isDead = true, () => Boss5.isDead = true };
        for (int i = 0; i < 5; i++)
        {
            // Worked example for i = 0: at x = 30 the camera is held at 20 − 8.889 = 11.111; once
            // Boss1.isDead is set the first reference's collider turns off and the camera reaches
            // 30.
            MoveTo(20 * i + 30, 0);
            Assert.Equal(20 * (i + 1) - halfWidth, CamPos.x, 3);
            deaths[i]();
            RunUntil(() => !refs[i].GetComponent<BoxCollider2D>().enabled);
            Assert.Equal(20 * i + 30, CamPos.x, 1);
        }
        // After the five deaths the mask freezes have swapped, and the last part ends at 120 −
        // 8.889 with the final wall and warlock shown.
        Assert.True(freeze[1].enabled && !freeze[0].enabled);
        MoveTo(130, 0);
        Assert.Equal(120 - halfWidth, CamPos.x, 3);
        Assert.True(finalWall.activeSelf && warlock.activeSelf);
    }

    /// <summary>
    /// A PlayerMaskFreeze on its own object, with a Mask object set in its "mask" field; the value
    /// Stage.Set returns is used as the component.
    /// </summary>
    static PlayerMaskFreeze Mask() =>
        Stage.Set(Stage.Make("MaskFreeze", 0, 0, typeof(PlayerMaskFreeze)).GetComponent<PlayerMaskFreeze>(), "mask", Stage.Make("Mask", 0, 0));
}
