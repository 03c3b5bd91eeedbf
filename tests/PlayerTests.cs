/*
 * Checks the player's movement, jumping, attacks, damage and death by building ground, walls and
 * platforms with Stage and stepping the engine at 60 frames per second. Standing() lays 40 units
 * of ground and lets a dropped player settle for half a second, so most tests start with the
 * player at rest at standingY. Input comes from the axis and key calls on Input, the touch pad
 * under the player, the joystick and the jump and hit buttons found by name; results are read from
 * the transform, the static flags on PlayerController and the save files. Those statics start each
 * test at their defaults.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    /// <summary>
    /// The top of the ground made at y -1 with height 1, which is -0.5, plus 0.69, the gap the
    /// tests keep between the player's position and a surface under or above it; the ceiling and
    /// platform tests use the same 0.69.
    /// </summary>
    const float standingY = -0.5f + 0.69f;

    /// <summary>
    /// Dropped from 0.5 onto ground 40 wide, the player gets half a second to land before the test
    /// acts on it.
    /// </summary>
    static PlayerController Standing()
    {
        Stage.Ground(0, -1, 40, 1);
        PlayerController player = Stage.Player(0, 0.5f);
        Engine.Run(0.5f);
        return player;
    }

    /// <summary>
    /// GameObject.Find returns null for a missing name, so a wrong name throws a
    /// NullReferenceException here.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Samples the height after every frame and keeps the maximum, starting from the height before
    /// the first step; 1.2 s gives about 72 frames.
    /// </summary>
    static float HighestOver(PlayerController player, float seconds)
    {
        float top = player.transform.position.y;
        for (float t = 0; t < seconds; t += 1f / 60f)
        {
            Engine.Step();
            top = System.Math.Max(top, player.transform.position.y);
        }
        return top;
    }

    [Fact]
    public void PlayerLandsOnTheGroundThenWalksRight()
    {
        Stage.Ground(0, -1, 20, 1);
        PlayerController player = Stage.Player(0, 2);
        Engine.Run(1);
        // Dropped from y 2, one second is enough to land and rest at standingY.
        Assert.True(player.GetComponent<Controller2D>().collisions.below);
        Assert.Equal(standingY, player.transform.position.y, 2);

        Input.SetAxisRaw("Horizontal", 1);
        Engine.Run(1);
        // Walking speed is 2.5, as the slope test asserts, so one second of full right input lands
        // near x 2.5; the range leaves room on both sides.
        Assert.InRange(player.transform.position.x, 2.3f, 2.6f);
        Assert.Equal(1, player.transform.localScale.x);
    }

    [Fact]
    public void SetControllerShowsTheJoystickByDefaultAndTheArrowPadWhenChosen()
    {
        GameObject joystick = Stage.Make("Joystick", 0, 0), arrows = Stage.Make("Arrows", 0, 0);
        SetController set = Stage.Make("SetController", 0, 0, typeof(SetController)).GetComponent<SetController>();
        set.joystick = joystick;
        set.arrowKeys = arrows;
        Engine.Step();
        Assert.True(joystick.activeSelf);
        Assert.False(arrows.activeSelf);

        // The choice is saved only after the first instance has run, so a copy, which keeps the
        // same joystick and arrows references, is made to read it.
        PlayerPrefs.SetInt("controllerNo", 1);
        Object.Instantiate(set);
        Engine.Step();
        Assert.False(joystick.activeSelf);
        Assert.True(arrows.activeSelf);
    }

    [Fact]
    public void ThePadAndTheJoystickMoveThePlayerAndThePadLightsItsArrows()
    {
        PlayerController player = Standing();
        FixedController pad = player.fixedController.GetComponent<FixedController>();
        Sprite rightPressed = pad.rightPressed = Stage.Sprite("RightPressed");
        // Touching is called before each pad move and TouchingFalse ends it; while right is
        // pressed, its sprite shows on the pad's third child.
        pad.Touching();
        pad.MoveRight();
        Engine.Run(1);
        Assert.InRange(player.transform.position.x, 2.3f, 2.6f);
        Assert.Same(rightPressed, pad.transform.GetChild(2).GetComponent<Image>().sprite);

        pad.MoveLeft();
        Engine.Run(0.5f);
        Assert.Equal(-1, player.transform.localScale.x);
        // Releasing the pad stops the player within a frame and clears the sprite; the position is
        // compared to one decimal.
        pad.TouchingFalse();
        Engine.Step();
        float x = player.transform.position.x;
        Engine.Run(0.5f);
        Assert.Equal(x, player.transform.position.x, 1);
        Assert.Null(pad.transform.GetChild(2).GetComponent<Image>().sprite);

        pad.Touching();
        pad.Crouch();
        Engine.Step();
        Assert.True(PlayerController.crouch);
        pad.TouchingFalse();

        // A drag 40 to the right moves the player 1.25 in half a second, half of one second's walk
        // at 2.5; after the pointer is released, a drag 40 down crouches.
        player.joystick.OnDrag(new PointerEventData { position = new Vector2(40, 0) });
        Engine.Run(0.5f);
        Assert.Equal(x + 1.25f, player.transform.position.x, 1);
        player.joystick.OnPointerUp(null);
        player.joystick.OnDrag(new PointerEventData { position = new Vector2(0, -40) });
        Engine.Step();
        Assert.True(PlayerController.crouch);
    }

    [Fact]
    public void ButtonsTakeTheSavedLayoutAndOpacity()
    {
        // A zero hit position leaves the hit button at (-64.6001, 66), the default the menu's
        // reset also restores, while the other two saved positions are applied.
        PocketLogo.jumpButtonPos = new Vector3(10, 20, 0);
        PocketLogo.hitButtonPos = Vector3.zero;
        PocketLogo.controllerPos = new Vector3(30, 40, 0);
        PlayerController player = Stage.Player(0, 0);
        Engine.Step();
        Assert.Equal(new Vector2(10, 20), Find<RectTransform>("JumpButton").anchoredPosition);
        Assert.Equal(new Vector2(-64.6001f, 66), Find<RectTransform>("HitButton").anchoredPosition);
        Assert.Equal(new Vector2(30, 40), Find<RectTransform>("FixedController").anchoredPosition);
        Assert.Equal(0.6f, Find<Image>("JumpButton").color.a);

        // The saved opacity is a hundredth of the value: none saved gives 0.6, 80 gives 0.8, as 30
        // gives 0.3 in the menu tests. A copy of the hit button reads the new value.
        PlayerPrefs.SetFloat("value", 80);
        Object.Instantiate(GameObject.Find("HitButton"));
        Engine.Step();
        Assert.Equal(0.8f, Find<Image>("HitButton(Clone)").color.a);
    }

    [Fact]
    public void AHeldJumpGoesHigherThanOneReleasedEarly()
    {
        PlayerController player = Standing();
        JumpButton jump = Find<JumpButton>("JumpButton");
        // Holding the button for the whole 1.2 s jump peaks 2.1 to 2.25 above standing and lands
        // again.
        jump.PointerEnter();
        float held = HighestOver(player, 1.2f);
        jump.PointerExit();
        Assert.InRange(held - standingY, 2.1f, 2.25f);
        Assert.True(player.GetComponent<Controller2D>().collisions.below);

        // Released after two frames, the jump still rises at least 1.6 but stays at least 0.15
        // below the held one.
        jump.PointerEnter();
        Engine.Step();
        Engine.Step();
        jump.PointerExit();
        float low = HighestOver(player, 1.2f);
        Assert.InRange(low - standingY, 1.6f, held - standingY - 0.15f);

        // Space held jumps as high as the held button.
        Input.PressKey(KeyCode.Space);
        Assert.Equal(held, HighestOver(player, 1.2f), 2);
    }

    [Fact]
    public void TheSecondPressInTheAirJumpsAgainButNotAThirdTime()
    {
        PlayerController player = Standing();
        JumpButton jump = Find<JumpButton>("JumpButton");
        // The first jump is held for 0.3 s, Space makes the second in the air, and a third press
        // of the button follows; the peak stays within 2.9 to 3.2 above standing, beyond any
        // single jump's 2.25.
        jump.PointerEnter();
        Engine.Run(0.3f);
        jump.PointerExit();
        Input.PressKey(KeyCode.Space);
        float top = HighestOver(player, 0.4f);
        Input.ReleaseKey(KeyCode.Space);
        jump.PointerEnter();
        top = System.Math.Max(top, HighestOver(player, 1.5f));
        Assert.InRange(top, standingY + 2.9f, standingY + 3.2f);
    }

    [Fact]
    public void WallsAndCeilingsStopThePlayer()
    {
        PlayerController player = Standing();
        // A wall one wide centred at x 3 has its face at 2.5, and the ceiling's underside is at
        // 1.75; the player stops 0.28148 short of the wall.
        Stage.Ground(3, 1, 1, 3);
        Stage.Ground(-2, 2, 2, 0.5f);
        Input.SetAxisRaw("Horizontal", 1);
        Engine.Run(2);
        Assert.Equal(2.5f - 0.28148f, player.transform.position.x, 2);

        Input.SetAxisRaw("Horizontal", -1);
        Engine.Run(1.5f);
        Input.SetAxisRaw("Horizontal", 0);
        // Between -2.5 and -1.5 the player stands under the ceiling, so the jump peaks at 1.75
        // minus 0.69.
        Assert.InRange(player.transform.position.x, -2.5f, -1.5f);
        JumpButton jump = Find<JumpButton>("JumpButton");
        jump.PointerEnter();
        float top = HighestOver(player, 1);
        Assert.Equal(1.75f - 0.69f, top, 2);
    }

    [Fact]
    public void CrouchAndJumpDropsThroughAPlatformThatHoldsThePlayerFromAbove()
    {
        Stage.Ground(0, -1, 20, 1);
        Stage.Platform(0, 1.5f, 4);
        PlayerController player = Stage.Player(0, 3);
        Engine.Run(1);
        // The platform holds the falling player with its top at 1.6.
        Assert.Equal(1.6f + 0.69f, player.transform.position.y, 2);

        FixedController pad = player.fixedController.GetComponent<FixedController>();
        pad.Touching();
        pad.Crouch();
        Engine.Run(0.1f);
        // Crouching shrinks the collider to 0.8604985 high; jumping while crouched drops the
        // player through the platform onto the ground.
        Assert.Equal(0.8604985f, player.GetComponent<BoxCollider2D>().size.y);
        Find<JumpButton>("JumpButton").PointerEnter();
        Engine.Run(1);
        Assert.Equal(standingY, player.transform.position.y, 2);
    }

    [Fact]
    public void HitSwingsUntilTheLastFrameAndTheCrouchHitUsesTheLowBox()
    {
        PlayerController player = Standing();
        HitButton hitButton = Find<HitButton>("HitButton");
        // The player's first child holds the standing attack box and the second the crouching one.
        BoxCollider2D standBox = player.transform.GetChild(0).GetComponent<BoxCollider2D>();
        BoxCollider2D crouchBox = player.transform.GetChild(1).GetComponent<BoxCollider2D>();
        hitButton.Hit();
        Engine.Run(0.1f);
        Assert.True(standBox.enabled);
        // A second press during the swing plays no second sound.
        hitButton.Hit();
        Assert.Single(hitButton.GetComponent<AudioSource>().played);

        // Setting the sprite to the StandHit_6 frame ends the swing: the box turns off and hitting
        // clears.
        player.GetComponent<SpriteRenderer>().sprite = Stage.Sprite("StandHit_6");
        Engine.Run(0.1f);
        Assert.False(standBox.enabled);
        Assert.False(PlayerController.hitting);

        player.GetComponent<SpriteRenderer>().sprite = Stage.Sprite("Idle_0");
        FixedController pad = player.fixedController.GetComponent<FixedController>();
        pad.Touching();
        pad.Crouch();
        Engine.Step();
        // With crouch set, the hit uses the low box and leaves the standing one off; the
        // CrouchHit_5 frame ends it.
        hitButton.Hit();
        Engine.Run(0.1f);
        Assert.True(crouchBox.enabled);
        Assert.False(standBox.enabled);
        player.GetComponent<SpriteRenderer>().sprite = Stage.Sprite("CrouchHit_5");
        Engine.Run(0.1f);
        Assert.False(crouchBox.enabled);
    }

    [Fact]
    public void AnEnemyTakesAHeartKnocksBackAndBlinksWithoutASecondHit()
    {
        PlayerController player = Standing();
        // The enemy 0.4 to the right touches the player, so the first frame takes one of five
        // hearts.
        GameObject enemy = Stage.Box("Enemy", "Enemy", "Default", 0.4f, standingY, 0.5f, 0.5f, true);
        Engine.Step();
        Assert.Equal(4, PlayerController.hearts);
        Engine.Run(0.5f);
        // The hit pushes the player left past -0.15 and starts the blinking that Blinked detects.
        Assert.True(player.transform.position.x < -0.15f);
        Assert.True(Blinked(player));

        // Placing the enemy on the player 0.9 s after the hit costs nothing yet.
        enemy.transform.position = player.transform.position;
        Engine.Run(0.4f);
        Assert.Equal(4, PlayerController.hearts);
        // Once the blinking ends, after about its 1 s, an enemy still touching the hero hits again.
        Engine.Run(0.25f);
        Assert.Equal(3, PlayerController.hearts);
    }

    static bool Blinked(PlayerController player)
    {
        // Blinking is detected as the renderer's enabled flag changing within four frames.
        bool shown = player.GetComponent<SpriteRenderer>().enabled;
        for (int i = 0; i < 4; i++)
        {
            Engine.Step();
            if (player.GetComponent<SpriteRenderer>().enabled != shown) return true;
        }
        return false;
    }

    [Fact]
    public void APotRefillsTheHeartsASlopeSpeedsUpAndABorderKills()
    {
        PlayerController player = Standing();
        // With two hearts left, the pot refills to five and is destroyed; Unity's == reports a
        // destroyed object as null.
        PlayerController.hearts = 2;
        GameObject pot = Stage.Box("Pot", "Pot", "Default", 0, standingY, 0.3f, 0.3f, true);
        Engine.Step();
        Assert.Equal(5, PlayerController.hearts);
        Assert.True(pot == null);

        Stage.Box("Slope", "SlopeEnter", "Default", 3, standingY, 2, 2, true);
        Input.SetAxisRaw("Horizontal", 1);
        // RunUntil waits up to its default 10 s for the player to reach the slope; 0.3 s later the
        // speed is above 3, and a second after that it is back to 2.5 with the flag off.
        RunUntil(() => PlayerController.increaseSpeed);
        Engine.Run(0.3f);
        Assert.True((float)Stage.Get(player, "moveSpeed") > 3);
        Engine.Run(1);
        Assert.False(PlayerController.increaseSpeed);
        Assert.Equal(2.5f, (float)Stage.Get(player, "moveSpeed"));

        // A slope and a border under the player at once leave it dead with the speed flag still
        // set.
        Stage.Box("Slope", "SlopeEnter", "Default", player.transform.position.x, standingY, 2, 2, true);
        Stage.Box("Border", "Border", "Default", player.transform.position.x, 0, 1, 1, true);
        Engine.Run(0.1f);
        Assert.True(PlayerController.isDead && PlayerController.increaseSpeed);

        // The stage reloads with the hero who died on the slope; he walks at the normal speed.
        Input.SetAxisRaw("Horizontal", 0);
        // The old player is destroyed when the stage reloads, which RunUntil waits for before a
        // new player is stood up.
        RunUntil(() => player == null);
        player = Standing();
        Input.SetAxisRaw("Horizontal", 1);
        Engine.Run(1);
        Assert.InRange(player.transform.position.x, 2.3f, 2.6f);
    }

    [Fact]
    public void AFreezeSpellHoldsThePlayerUntilTheMaskEndsIt()
    {
        PlayerController player = Standing();
        GameObject mask = Stage.Make("Mask", 0, 0);
        // The mask and the freeze time are set through Stage.Set by field name.
        PlayerMaskFreeze freeze = Stage.Make("MaskFreeze", 0, 0, typeof(PlayerMaskFreeze)).GetComponent<PlayerMaskFreeze>();
        Stage.Set(freeze, "mask", mask);
        Stage.Set(freeze, "freezeTime", 1f);
        Stage.Box("Spell", "FreezeSpell", "Default", 0, standingY, 0.3f, 0.3f, true);
        Input.SetAxisRaw("Horizontal", 1);
        // Half a second after touching the spell the player is held at x 0 with the mask shown,
        // despite full right input.
        Engine.Run(0.5f);
        Assert.True(PlayerController.freeze);
        Assert.True(mask.activeSelf);
        Assert.Equal(0, player.transform.position.x, 2);

        // By 1.5 s the one-second freeze is over and the player walks again.
        Engine.Run(1);
        Assert.False(PlayerController.freeze);
        Assert.False(mask.activeSelf);
        Assert.True(player.transform.position.x > 0.5f);
    }

    [Fact]
    public void DeathSavesALifeLostFadesAndReloadsTheStage()
    {
        // The engine is reset to scene 2-1 so that the reload after death can be checked against
        // it.
        Engine.Reset(saves, "2-1");
        PlayerController player = Standing();
        // The exit sits at x 30, far from the player, and serves only to hold the fade screen.
        Exit exit = Stage.Make("Exit", 30, 0, typeof(Exit)).GetComponent<Exit>();
        exit.fadeScreen = Stage.Make("ScreenFade", 0, 0);
        // Zero hearts kill the player; within 2.1 s the fade is on and one life lost is saved, and
        // 1.5 s later the stage has reloaded.
        PlayerController.hearts = 0;
        Engine.Run(2.1f);
        Assert.True(Exit.enableFade);
        Assert.True(exit.fadeScreen.activeSelf);
        Assert.Equal(1, LifeData.LoadLife());
        Engine.Run(1.5f);
        Assert.True(player == null);
        Assert.Equal("2-1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheThirdLifeLostLoadsGameOver()
    {
        PlayerController player = Stage.Player(0, 0);
        // Two lives lost are saved first, so this death is the third.
        player.life = 2;
        LifeData.SaveLife(player);
        PlayerController.hearts = 0;
        Engine.Run(0.1f);
        PlayerController.hearts = 0;
        // Within 3.6 s the third loss is saved and GameOver loads.
        Engine.Run(3.6f);
        Assert.Equal(3, LifeData.LoadLife());
        Assert.Equal("GameOver", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
