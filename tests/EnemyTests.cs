/*
 * Tests the moves and attacks of each enemy script, one type per test, against a box-shaped
 * player. Each test builds the enemy from plain components, moves the player and advances the
 * engine by fixed times. The constructor places the player far left at x = -20, lays a long ground
 * and sets up the camera; tests wake enemies by moving the player into range with PlayerAt.
 * Enemy<T> builds the enemy and sets the speed in its EnemyDeath component, and Prefab<T> turns
 * one into a template the scripts spawn from. Most tests end with Kill. Fields the scripts spawn
 * from or move by are filled by name through Set.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    /// <summary>
    /// The player stays at x = -20 until a test moves it, so enemies that wait for the player stay
    /// still. The Zombie test relies on this.
    /// </summary>
    readonly GameObject player;

    public EnemyTests()
    {
        player = Stage.Box("Player", "Player", "Player", -20, 0, 0.5f, 1.4f, true);
        Stage.Ground(0, -1, 60, 1);
        Stage.Camera(0, 2);
    }

    /// <summary>An enemy of type T as the scene holds it: tagged "Enemy", with its animator, sound
    /// and sprite; a trigger box, or a solid one where it has a body that lands.</summary>
    static GameObject Enemy<T>(float x, float y, float speed = 1, bool body = false) where T : Component
    {
        // The last argument is !body, so a box meant to land is solid and every other enemy box is
        // a trigger.
        GameObject enemy = Stage.Box(typeof(T).Name, "Enemy", "Default", x, y, 0.8f, 0.8f, !body);
        enemy.AddComponent<Animator>();
        enemy.AddComponent<AudioSource>();
        enemy.AddComponent<SpriteRenderer>();
        if (body) enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<T>();
        // EnemyDeath is looked up after T is added, so it exists only if T brings it in. When it
        // does, speed is the rate the tests see the enemy move at, for example 1.5 per second for
        // the Cyclop. When it does not, speed is ignored.
        EnemyDeath death = enemy.GetComponent<EnemyDeath>();
        if (death != null) death.speed = speed;
        return enemy;
    }

    /// <summary>
    /// The enemy is built at the origin and passed to Engine.Prefab, so spawned copies come from
    /// this template.
    /// </summary>
    static GameObject Prefab<T>(float speed = 1, bool body = false) where T : Component => Engine.Prefab(Enemy<T>(0, 0, speed, body));

    static GameObject Child(GameObject parent, string name, float x, float y)
    {
        // Child boxes take the parent's tag and are 0.3-wide triggers. Setting transform.parent
        // keeps the world position, so x and y are world coordinates, such as the Fist at (-0.5,
        // 3) on a goblin at (0, 3).
        GameObject child = Stage.Box(name, parent.tag, "Default", x, y, 0.3f, 0.3f, true);
        child.transform.parent = parent.transform;
        return child;
    }

    static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    void PlayerAt(float x, float y = 0) => player.transform.position = new Vector3(x, y, 0);

    static float X(GameObject o) => o.transform.position.x;
    static float Y(GameObject o) => o.transform.position.y;

    /// <summary>A hit from the player's attack box kills the enemy through EnemyDeath.</summary>
    static void Kill(GameObject enemy)
    {
        Hit(enemy, 1);
        Assert.True(enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"));
        Assert.DoesNotContain(enemy.GetComponents<Collider2D>(), c => c.enabled);
        // 0.6 s is long enough for the death to remove the enemy. enemy == null uses Unity's
        // overloaded equality, which is true for a destroyed object.
        Engine.Run(0.6f);
        Assert.True(enemy == null);
    }

    static void Set(Component c, string field, object value) => Stage.Set(c, field, value);

    [Fact]
    public void ZombieWakesWalksAndTurnsAtALedge()
    {
        // The short ground around x = 40 lies beyond the long one, so the zombie stands on a
        // ledge.
        Stage.Ground(40, -1, 4, 1);
        GameObject zombie = Enemy<Zombie>(40, 0);
        Engine.Run(0.5f);
        Assert.Equal(40, X(zombie));
        // With the player six units away at 34, the zombie walks about 0.5 left in 0.5 s. It turns
        // (scale x = -1) near x = 38.7 at the ledge's end and walks back past 39.5.
        PlayerAt(34);
        Engine.Run(0.5f);
        Assert.InRange(X(zombie), 39.4f, 39.6f);
        RunUntil(() => zombie.transform.localScale.x == -1);
        Assert.InRange(X(zombie), 38.6f, 38.75f);
        Engine.Run(1);
        Assert.True(X(zombie) > 39.5f);
        Kill(zombie);
    }

    [Fact]
    public void AxeManThrowsAnAxeWhenThePlayerIsClose()
    {
        GameObject axeLeft = Prefab<Axe>(body: true);
        Set(axeLeft.GetComponent<Axe>(), "left", true);
        GameObject axeMan = Enemy<AxeMan>(0, 0);
        Set(axeMan.GetComponent<AxeMan>(), "axeLeft", axeLeft);
        // At 3.5 units the axe man walks toward the player but throws nothing. At 2.3 units an axe
        // exists one step later.
        PlayerAt(-3.5f);
        Engine.Run(0.5f);
        Assert.True(X(axeMan) < 0);
        Assert.Empty(All<Axe>());
        PlayerAt(-2.3f);
        Engine.Step();
        GameObject axe = All<Axe>().Single().gameObject;
        Engine.Step();
        Assert.True(axeMan.GetComponent<Animator>().GetBool("throwing"));
        float x = X(axeMan);
        Engine.Run(0.2f);
        // While throwing it stands still, and the axe flies left and up. A second axe follows
        // within about a second, and the first is gone within 4 s more.
        Assert.Equal(x, X(axeMan));
        Assert.True(X(axe) < x && Y(axe) > 0);
        Engine.Run(1);
        Assert.Equal(2, All<Axe>().Length);
        Engine.Run(4);
        Assert.True(axe == null);
        Kill(axeMan);
    }

    [Fact]
    public void SkeletonPatrolsItsMarkersAndThrowsASkullAtThePlayerAhead()
    {
        GameObject skull = Prefab<Skull>();
        GameObject skeleton = Enemy<Skeleton>(0, 0);
        // ThrowPoint sits 0.3 left of the skeleton.
        Child(skeleton, "ThrowPoint", -0.3f, 0);
        Skeleton script = skeleton.GetComponent<Skeleton>();
        GameObject left = Stage.Make("Left", -1, 0), right = Stage.Make("Right", 1, 0);
        Set(script, "leftPos", left);
        Set(script, "rightPos", right);
        Set(script, "skullLeft", skull);
        // It patrols to the left marker, then the right, throwing nothing while the player is far.
        RunUntil(() => skeleton.transform.position == left.transform.position);
        Assert.Empty(All<Skull>());
        RunUntil(() => skeleton.transform.position == right.transform.position);
        // With the player at -3.5, its skull is thrown at x = -1 while its speed is 0. 0.6 s later
        // it walks on at speed 1, and the skull has flown left past -1.5.
        PlayerAt(-3.5f);
        RunUntil(() => All<Skull>().Length == 1);
        Assert.Equal(-1, X(skeleton), 3);
        Assert.Equal(0, skeleton.GetComponent<EnemyDeath>().speed);
        GameObject thrown = All<Skull>()[0].gameObject;
        Engine.Run(0.6f);
        Assert.Equal(1, skeleton.GetComponent<EnemyDeath>().speed);
        Assert.True(X(thrown) < -1.5f);
        Kill(skeleton);
    }

    [Fact]
    public void WalkingDogWalksTurnsAtWallsAndStopsWhenHit()
    {
        // A raised block near x = 3 acts as the wall. With the player at -3, the dog moves right
        // about 1.5 in one second and flips its scale near x = 2.
        Stage.Ground(3, 1, 1, 2);
        GameObject dog = Enemy<WalkingDog>(0, 0);
        PlayerAt(-3);
        Engine.Run(1);
        Assert.Equal(1.5f, X(dog), 1);
        Assert.Equal(-1, dog.transform.localScale.x);
        RunUntil(() => dog.transform.localScale.x == 1);
        Assert.InRange(X(dog), 1.9f, 2.1f);
        Engine.Step();
        // A trigger box tagged Hit at the dog's position stops it. Its speed is 0 one step later,
        // and it is destroyed within 0.6 s.
        Stage.Box("HitBox", "Hit", "Default", X(dog), 0, 0.3f, 0.3f, true);
        Engine.Step();
        Assert.Equal(0, dog.GetComponent<EnemyDeath>().speed);
        Engine.Run(0.6f);
        Assert.True(dog == null);
    }

    [Fact]
    public void BullChargesAndRagesWhenThePlayerIsNear()
    {
        GameObject bull = Enemy<Bull>(0, 0);
        // At 4.8 units the bull moves about one unit left in 0.5 s. Then it pauses with speed 0
        // and, 0.35 s later, charges at speed 4.
        PlayerAt(-4.8f);
        Engine.Run(0.5f);
        Assert.Equal(-1, X(bull), 1);
        RunUntil(() => bull.GetComponent<EnemyDeath>().speed == 0);
        Engine.Run(0.35f);
        Assert.Equal(4, bull.GetComponent<EnemyDeath>().speed);
        Kill(bull);
    }

    [Fact]
    public void DinoWalksAndBreathesFlameEveryTwoAndAHalfSeconds()
    {
        GameObject dino = Enemy<Dino>(0, 0);
        GameObject flame = Child(dino, "Flame", -1, 0);
        Set(dino.GetComponent<Dino>(), "flame", flame);
        PlayerAt(-5.5f);
        // The flame child stays off for the first 2.4 s while the dino walks about 2.4 left. By
        // 2.6 s the flame is on.
        Engine.Run(2.4f);
        Assert.False(flame.activeSelf);
        Assert.InRange(X(dino), -2.5f, -2.3f);
        Engine.Run(0.2f);
        Assert.True(flame.activeSelf);
        float x = X(dino);
        Engine.Run(0.5f);
        // While the flame burns, the dino stands still and its Animator speed is 0.
        Assert.Equal(x, X(dino));
        Assert.Equal(0, dino.GetComponent<Animator>().speed);
        Kill(dino);
        // This passes whether the flame is destroyed with the dino or only left inactive.
        Assert.False(flame != null && flame.activeSelf);
    }

    [Fact]
    public void RobotRushesAtAPlayerFacingAwayAndBacksOffFromOneFacingIt()
    {
        GameObject robot = Enemy<Robot>(0, 0, body: true);
        // The player at 5 keeps scale 1, facing away from the robot, which walks to about 3.5 in a
        // second. Flipped to face it, the robot backs off to about 2.5 with its Animator at half
        // speed.
        PlayerAt(5);
        Engine.Run(1);
        Assert.Equal(3.5f, X(robot), 1);
        player.transform.localScale = new Vector3(-1, 1, 1);
        Engine.Run(0.5f);
        Assert.InRange(X(robot), 2.45f, 2.6f);
        Assert.Equal(0.5f, robot.GetComponent<Animator>().speed);
        Kill(robot);
    }

    [Fact]
    public void ChainManThrowsItsChainOutAndBackWithItsBoxLiveOnlyWhenOut()
    {
        GameObject chainMan = Enemy<ChainMan>(0, 0);
        Child(chainMan, "Hand", 0, 0);
        GameObject chain = Child(chainMan, "Chain", 0.053f, 0.108f);
        // The chain's collider is off at 0.5 s. At 1.5 s it is on, with the chain stretched to
        // local x 1.71. By 2.1 s it is off again.
        Engine.Run(0.5f);
        Assert.False(chain.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(1);
        Assert.True(chain.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(1.71f, chain.transform.localPosition.x, 2);
        Engine.Run(0.6f);
        Assert.False(chain.GetComponent<BoxCollider2D>().enabled);
        Kill(chainMan);
    }

    [Fact]
    public void PunchGoblinDivesWhereThePlayerStoodPunchesAndLeaves()
    {
        GameObject goblin = Enemy<PunchGoblin>(0, 3);
        Child(goblin, "Fist", -0.5f, 3);
        PlayerAt(-3, 0);
        // Speed 5 marks the dive. The player's x is recorded and then the player moves away, so
        // the goblin must punch where the player stood, landing within half a unit to that spot's
        // right.
        RunUntil(() => goblin.GetComponent<EnemyDeath>().speed == 5);
        float target = X(player);
        PlayerAt(-10);
        RunUntil(() => goblin.GetComponent<Animator>().GetBool("punching"));
        Assert.InRange(X(goblin), target, target + 0.5f);
        // Playing the punch state directly turns the fist's collider on by the next step. Back in
        // idle, the goblin rises over one unit in a second and is gone 3 s later.
        goblin.GetComponent<Animator>().Play("PunchGoblinPunch");
        Engine.Step();
        Assert.True(goblin.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled);
        goblin.GetComponent<Animator>().Play("PunchGoblinIdle");
        float y = Y(goblin);
        Engine.Run(1);
        Assert.True(Y(goblin) > y + 1);
        Engine.Run(3);
        Assert.True(goblin == null);
    }

    [Fact]
    public void SlidingGoblinJumpsAndSlidesDownAPlatform()
    {
        Stage.Platform(5, 0, 20);
        GameObject goblin = Enemy<SlidingGoblin>(0, 1, body: true);
        // The goblin starts frozen. The test then waits for its constraints to read FreezeAll
        // again and checks that the slide flag is set.
        goblin.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        PlayerAt(2, 1);
        Engine.Step();
        Assert.True(goblin.GetComponent<Rigidbody2D>().velocity.y > 0);
        RunUntil(() => goblin.GetComponent<Rigidbody2D>().constraints == RigidbodyConstraints2D.FreezeAll);
        Assert.True(goblin.GetComponent<Animator>().GetBool("slide"));
        float x = X(goblin), y = Y(goblin);
        Engine.Run(0.5f);
        // In 0.5 s the slide moves 1.5 right and 0.75 down, that is 3 and 1.5 units per second.
        Assert.Equal(x + 1.5f, X(goblin), 1);
        Assert.Equal(y - 0.75f, Y(goblin), 1);
        Kill(goblin);
    }

    [Fact]
    public void HumpyJumpsAndPunchesOnLanding()
    {
        GameObject humpy = Enemy<Humpy>(0, 0, body: true);
        GameObject fist = Child(humpy, "Fist", -0.5f, 0);
        Humpy script = humpy.GetComponent<Humpy>();
        Sprite idle = Stage.Sprite("Idle"), jump = Stage.Sprite("Jump"), punch = Stage.Sprite("Punch");
        Set(script, "idle", idle);
        Set(script, "jump", jump);
        Set(script, "punch", punch);
        // Sprites show the state: idle while the player is far, jump 0.2 s after the player comes
        // to -3, and punch once the fist's collider is on, by which time the humpy is left of
        // -0.5.
        Engine.Run(0.5f);
        Assert.Same(idle, humpy.GetComponent<SpriteRenderer>().sprite);
        PlayerAt(-3);
        Engine.Run(0.2f);
        Assert.Same(jump, humpy.GetComponent<SpriteRenderer>().sprite);
        RunUntil(() => fist.GetComponent<BoxCollider2D>().enabled);
        Assert.Same(punch, humpy.GetComponent<SpriteRenderer>().sprite);
        Assert.True(X(humpy) < -0.5f);
        Engine.Run(0.8f);
        Assert.Same(jump, humpy.GetComponent<SpriteRenderer>().sprite);
        Kill(humpy);
    }

    [Fact]
    public void HumpyHittingAWallInTheAirStillJumpsOnceOnLanding()
    {
        // The block sits left of the humpy, up to about y = 2, and the player goes to the right at
        // x = 3.
        Stage.Ground(-1.5f, 2, 1, 5);
        GameObject humpy = Enemy<Humpy>(0, 0, body: true);
        Child(humpy, "Fist", -0.5f, 0);
        Engine.Run(0.5f);
        PlayerAt(3);
        float top = 0;
        // About 240 steps of 1/60 s cover 4 s, keeping the highest y reached. It must fall between
        // 1.5 and 1.8.
        for (float t = 0; t < 4; t += 1f / 60f)
        {
            Engine.Step();
            top = Math.Max(top, Y(humpy));
        }
        Assert.InRange(top, 1.5f, 1.8f);
    }

    [Fact]
    public void ScorpionFallsWhenWokenAndHopsOnTheGround()
    {
        GameObject scorpion = Enemy<Scorpion>(0, 3, body: true);
        // At y = 3 the scorpion hangs still while the player is far. Once woken it moves left, and
        // 0.15 s after passing x = 0 it is above y = 0 again.
        Engine.Run(1);
        Assert.Equal(3, Y(scorpion));
        PlayerAt(-5);
        RunUntil(() => X(scorpion) < 0);
        Engine.Run(0.15f);
        Assert.True(Y(scorpion) > 0);
        Kill(scorpion);
    }

    [Fact]
    public void SewerDropsGolemsThatWalkAndTurnAtTheirLimit()
    {
        Stage.Make("backCol", -20, 0);
        // golemLimit at x = 3 matches where the first golem turns below.
        Stage.Make("golemLimit", 3, 0);
        GameObject golem = Prefab<SewerGolem>(2, body: true);
        GameObject sewer = Stage.Box("Sewer", "Enemy", "Default", 0, 3, 1, 1, true);
        sewer.AddComponent<AudioSource>();
        // The mask child carries the Animator whose fall flag is checked, and the mouth is 0.5
        // below the sewer.
        Stage.Make("SewerMask", 0, 3, typeof(Animator)).transform.parent = sewer.transform;
        Stage.Make("Mouth", 0, 2.5f).transform.parent = sewer.transform;
        Set(sewer.AddComponent<Sewer>(), "golem", golem);
        Engine.Run(1);
        PlayerAt(4);
        // 1.6 s after the player comes to 4, the mask's fall flag is set and one golem exists. A
        // second golem appears 0.7 s later.
        Engine.Run(1.6f);
        Assert.True(sewer.transform.GetChild(0).GetComponent<Animator>().GetBool("fall"));
        Assert.Single(All<SewerGolem>());
        Engine.Run(0.7f);
        Assert.Equal(2, All<SewerGolem>().Length);
        GameObject first = All<SewerGolem>()[0].gameObject;
        // The first golem has scale x = -1 and flips to 1 between x = 3 and 3.1.
        Assert.Equal(-1, first.transform.localScale.x);
        RunUntil(() => first.transform.localScale.x == 1);
        Assert.InRange(X(first), 3, 3.1f);
        Kill(first);
    }

    [Fact]
    public void CyclopHoleReleasesOneCyclopThatWalksAfterLanding()
    {
        GameObject cyclop = Prefab<Cyclop>(1.5f, body: true);
        cyclop.GetComponent<Cyclop>().left = true;
        Child(cyclop, "Dirt", 0, 0);
        CyclopHole hole = Stage.Make("Hole", 0, 0, typeof(SpriteRenderer), typeof(AudioSource), typeof(CyclopHole)).GetComponent<CyclopHole>();
        Set(hole, "cyclopLeft", cyclop);
        // The hole's sprite stays hidden while the player is far. The step after the player comes
        // to -2, exactly one cyclop exists and the sprite shows.
        Engine.Run(0.5f);
        Assert.False(hole.GetComponent<SpriteRenderer>().enabled);
        PlayerAt(-2);
        Engine.Step();
        GameObject released = All<Cyclop>().Single().gameObject;
        Assert.True(hole.GetComponent<SpriteRenderer>().enabled);
        // One step after its body turns kinematic, the Dirt child is gone. It then walks left 1.5
        // per second, its EnemyDeath speed, and no second cyclop appears.
        RunUntil(() => released.GetComponent<Rigidbody2D>().isKinematic);
        Engine.Step();
        Assert.Equal(0, released.transform.childCount);
        float x = X(released);
        Engine.Run(1);
        Assert.Equal(x - 1.5f, X(released), 1);
        Assert.Single(All<Cyclop>());
        Kill(released);
    }

    [Fact]
    public void LionBreathesFlameThenLeapsLeftUntilItIsGone()
    {
        GameObject flame = Engine.Prefab(Stage.Make("LionFlame", 0, 0, typeof(AudioSource), typeof(LionFlame)));
        GameObject lion = Enemy<Lion>(0, 0, body: true);
        Set(lion.GetComponent<Lion>(), "projectile", flame);
        PlayerAt(-3);
        Engine.Step();
        GameObject breath = All<LionFlame>().Single().gameObject;
        Engine.Run(1);
        // The flame moves about 4 left in a second while the lion leaps left. Both are gone by
        // about 5.3 s.
        Assert.Equal(-4, X(breath), 1);
        Assert.True(X(lion) < -0.5f);
        Engine.Run(4.3f);
        Assert.True(lion == null && breath == null);
    }

    [Fact]
    public void FlyingCatSwoopsDownAndUpAtThePlayer()
    {
        GameObject cat = Enemy<FlyingCat>(2.5f, 2);
        PlayerAt(0);
        // From (2.5, 2), right of the player at 0, the cat has scale x = 1 after 0.55 s. Over the
        // next 60 steps it dips below 0, rises over a unit from that low point and passes left of
        // -2.
        Engine.Run(0.55f);
        Assert.Equal(1, cat.transform.localScale.x);
        float low = Y(cat);
        for (int i = 0; i < 60; i++)
        {
            Engine.Step();
            low = Math.Min(low, Y(cat));
        }
        Assert.True(low < 0);
        Assert.True(Y(cat) > low + 1);
        Assert.True(X(cat) < -2);
        Kill(cat);
    }

    [Fact]
    public void FlyingDogDivesInAStraightLine()
    {
        GameObject dog = Enemy<FlyingDog>(0, 3, 5);
        PlayerAt(3, 0);
        // The dive aims where the player was on the first step, (3, 0), from (0, 3), along (0.707,
        // -0.707). At speed 5 for 0.5 s it travels 2.5, reaching about (1.77, 1.23) even though
        // the player moved to (-3, -1).
        Engine.Step();
        PlayerAt(-3, -1);
        Engine.Run(0.5f);
        Assert.Equal(0.707f * 2.5f, X(dog), 1);
        Assert.Equal(3 - 0.707f * 2.5f, Y(dog), 1);
        Kill(dog);
    }

    [Fact]
    public void MosquitoDivesThenRisesAndStopsWhenHit()
    {
        GameObject mosquito = Enemy<Mosquito>(2, 2);
        PlayerAt(0);
        Engine.Run(0.7f);
        // It dives below y = 2 while moving right past x = 4, then rises above 2. A Hit box at its
        // position stops it moving.
        Assert.True(Y(mosquito) < 2 && X(mosquito) > 4);
        Engine.Run(1);
        Assert.True(Y(mosquito) > 2);
        Stage.Box("HitBox", "Hit", "Default", X(mosquito), Y(mosquito), 0.5f, 0.5f, true);
        Engine.Step();
        float x = X(mosquito);
        Engine.Run(0.2f);
        Assert.Equal(x, X(mosquito));
    }

    [Fact]
    public void PurpleDrakeDivesDropsItsFlameAndRises()
    {
        GameObject flame = Engine.Prefab(Stage.Make("Flame", 0, 0, typeof(CircleCollider2D), typeof(AudioSource), typeof(PurpleDrakeFlame)));
        // The flame prefab's speed is 3.
        flame.GetComponent<EnemyDeath>().speed = 3;
        GameObject drake = Enemy<PurpleDrake>(0, 3, 4);
        Set(drake.GetComponent<PurpleDrake>(), "divePosY", 1f);
        Set(drake.GetComponent<PurpleDrake>(), "projectile", flame);
        PlayerAt(-1);
        RunUntil(() => All<PurpleDrakeFlame>().Length == 1);
        // It drops the flame at exactly (1, 1), its divePosY. The flame moves left 3 per second,
        // to 1 - 2.7 after 0.9 s, while the drake climbs above 1.5 and back left of x = 1.
        Assert.Equal(new Vector3(1, 1, 0), drake.transform.position);
        GameObject dropped = All<PurpleDrakeFlame>()[0].gameObject;
        Engine.Run(0.9f);
        Assert.Equal(1 - 2.7f, X(dropped), 1);
        Assert.True(Y(drake) > 1.5f && X(drake) < 1);
        Engine.Run(0.15f);
        // 0.15 s later the flame's collider is off with "pop" set, and the flame is gone within
        // 0.25 s.
        Assert.False(dropped.GetComponent<CircleCollider2D>().enabled);
        Assert.True(dropped.GetComponent<Animator>().GetBool("pop"));
        Engine.Run(0.25f);
        Assert.True(dropped == null);
        Kill(drake);
    }

    [Fact]
    public void BeamDragonPatrolsAndBeamsAtThePlayerBelowAhead()
    {
        GameObject beam = Engine.Prefab(Stage.Make("Beam", 0, 0, typeof(DragonBeam)));
        GameObject dragon = Enemy<BeamDragon>(0, 3);
        Child(dragon, "Mouth", 0, 2.5f);
        Set(dragon.GetComponent<BeamDragon>(), "beamRight", beam);
        PlayerAt(2);
        Engine.Step();
        // The beam is fired on the first step. From the mouth at (0, 2.5) it reaches about (2.5,
        // 0) in 0.5 s, while the dragon moves 0.75 right. The dragon turns near x = 9.4, and the
        // beam is gone within 2 s.
        GameObject fired = All<DragonBeam>().Single().gameObject;
        Engine.Run(0.5f);
        Assert.Equal(2.5f, X(fired), 1);
        Assert.Equal(2.5f - 2.5f, Y(fired), 1);
        Assert.Equal(0.75f, X(dragon), 1);
        RunUntil(() => dragon.transform.localScale.x == 1);
        Assert.InRange(X(dragon), 9.3f, 9.5f);
        Engine.Run(2);
        Assert.True(fired == null);
        Kill(dragon);
    }

    [Fact]
    public void HydraSendsLightningThatSparksAndVanishes()
    {
        GameObject spark = Engine.Prefab(Stage.Make("Spark", 0, 0));
        GameObject lightning = Engine.Prefab(Stage.Make("Lightning", 0, 0, typeof(HydraLightning)));
        GameObject sparkPoint = Stage.Make("SparkPoint", 0, -1);
        sparkPoint.transform.parent = lightning.transform;
        Set(lightning.GetComponent<HydraLightning>(), "obj", spark);
        Set(lightning.GetComponent<HydraLightning>(), "objPos", sparkPoint);
        GameObject hydra = Enemy<Hydra>(0, 3);
        Child(hydra, "Mouth", 0, 2.5f);
        Set(hydra.GetComponent<Hydra>(), "beamRight", lightning);
        PlayerAt(2);
        Engine.Step();
        // The lightning appears on the first step, and a copy of the spark exists one step later.
        // The lightning is gone within 0.25 s.
        Assert.Single(All<HydraLightning>());
        Engine.Step();
        Assert.NotNull(GameObject.Find("Spark(Clone)"));
        Engine.Run(0.25f);
        Assert.Empty(All<HydraLightning>());
        Kill(hydra);
    }

    [Fact]
    public void WeepingTrollCirclesItsCenterOnAnEllipse()
    {
        GameObject troll = Stage.Box("Troll", "Enemy", "Default", 2, 0, 0.8f, 0.8f, true);
        WeepingTroll script = troll.AddComponent<WeepingTroll>();
        Set(script, "radius1", 2f);
        Set(script, "radius2", 1f);
        Set(script, "timeToCompleteCircle", 4f);
        Set(script, "center", Stage.Make("Center", 0, 0));
        script.centerOffset = 0.5f;
        PlayerAt(5);
        // The ellipse has a 4 s period. A quarter turn (1 s) puts the troll at (0, 1.5), that is
        // center 0, plus offset 0.5, plus radius2 1. Half a turn puts it at x = -2, with scale x =
        // 1.
        Engine.Run(1);
        Assert.Equal(0, X(troll), 1);
        Assert.Equal(1.5f, Y(troll), 1);
        Engine.Run(1);
        Assert.Equal(-2, X(troll), 1);
        Assert.Equal(1, troll.transform.localScale.x);
        Kill(troll);
    }

    [Fact]
    public void WitchBlinksInNearThePlayerCastsAndIsGoneAfterSevenSeconds()
    {
        GameObject spell = Engine.Prefab(Enemy<WitchSpell>(0, 0, 4));
        GameObject witch = Enemy<Witch>(0, 2);
        Set(witch.GetComponent<Witch>(), "spell", spell);
        Engine.Run(0.5f);
        // The witch starts hidden with no collider. The step after the player reaches 3, it stands
        // within 3 units of the player.
        Assert.False(witch.GetComponent<SpriteRenderer>().enabled || witch.GetComponent<BoxCollider2D>().enabled);
        PlayerAt(3);
        Engine.Step();
        Assert.InRange((witch.transform.position - player.transform.position).magnitude, 0, 3);
        Engine.Run(0.7f);
        Assert.True(witch.GetComponent<SpriteRenderer>().enabled && witch.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(0.5f);
        // It is visible with a collider by 0.7 s and has cast by 1.2 s. The spell moves 2 in 0.5
        // s, its speed of 4.
        GameObject cast = All<WitchSpell>().Single().gameObject;
        Vector3 start = cast.transform.position;
        Engine.Run(0.5f);
        Assert.Equal(2, (cast.transform.position - start).magnitude, 1);
        Engine.Run(1);
        // The witch hides 1.5 s after casting, and both witch and spell are gone about 7.2 s after
        // the player came near.
        Assert.False(witch.GetComponent<SpriteRenderer>().enabled);
        Engine.Run(4.5f);
        Assert.True(witch == null && cast == null);
    }

    [Fact]
    public void HeadPopsUpThrowsTwoFlamesHidesAndComesBack()
    {
        GameObject flame = Prefab<HeadFlame>(2);
        Set(flame.GetComponent<HeadFlame>(), "left", true);
        GameObject head = Enemy<Head>(0, 0);
        Set(head.GetComponent<Head>(), "flameLeft", flame);
        PlayerAt(-2.5f);
        Engine.Step();
        Engine.Step();
        // Two steps after the player comes to -2.5, the head shows with its collider on.
        Assert.True(head.GetComponent<SpriteRenderer>().enabled && head.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(0.75f);
        // The first flame comes by 0.75 s and the second by 1.75 s, with the first flame left of
        // -1.5. The head is hidden at 2.95 s and back by 3.95 s.
        Assert.Single(All<HeadFlame>());
        Engine.Run(1);
        Assert.Equal(2, All<HeadFlame>().Length);
        Assert.True(X(All<HeadFlame>()[0].gameObject) < -1.5f);
        Engine.Run(1.2f);
        Assert.False(head.GetComponent<SpriteRenderer>().enabled || head.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(1);
        Assert.True(head.GetComponent<SpriteRenderer>().enabled);
        Kill(head);
    }

    [Fact]
    public void FishWaterReleasesOneFishWhenThePlayerPassesItsLine()
    {
        GameObject fish = Prefab<FlyingDog>();
        FishWater water = Stage.Make("Water", 5, 0, typeof(SpriteRenderer), typeof(FishWater)).GetComponent<FishWater>();
        water.createLeft = true;
        water.distance = 2;
        Set(water, "leftFish", fish);
        // 2.9 and 3.1 lie either side of x = 3, the water's x of 5 less its distance of 2. Only
        // 3.1 shows the sprite, and 0.55 s later one fish exists and the water object is
        // destroyed.
        PlayerAt(2.9f);
        Engine.Run(1);
        Assert.Empty(All<FlyingDog>());
        PlayerAt(3.1f);
        Engine.Step();
        Assert.True(water.GetComponent<SpriteRenderer>().enabled);
        Engine.Run(0.55f);
        Assert.Single(All<FlyingDog>());
        Assert.True(water == null);
    }

    [Fact]
    public void MudDropsHangFallAndPopOnTheGround()
    {
        GameObject drop = Engine.Prefab(Stage.Make("Drop", 0, 0, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource), typeof(MudDropControl)));
        // The drop prefab is kinematic, so it cannot fall on its own.
        drop.GetComponent<Rigidbody2D>().isKinematic = true;
        MudDrop source = Stage.Make("Mud", 0, 3, typeof(MudDrop)).GetComponent<MudDrop>();
        source.delay = 0.5f;
        Set(source, "drop", drop);
        // With a delay of 0.5 s, one drop exists by 0.6 s and still hangs at y = 3 0.3 s later.
        Engine.Run(0.6f);
        GameObject hanging = All<MudDropControl>().Single().gameObject;
        Engine.Run(0.3f);
        Assert.Equal(3, Y(hanging));
        // When "pop" is set, "fall" is set too: the drop is at y = 0 with its collider off, and it
        // is gone 0.25 s later.
        RunUntil(() => hanging.GetComponent<Animator>().GetBool("pop"));
        Assert.True(hanging.GetComponent<Animator>().GetBool("fall"));
        Assert.Equal(0, Y(hanging), 1);
        Assert.False(hanging.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(0.25f);
        Assert.True(hanging == null);
    }
}
