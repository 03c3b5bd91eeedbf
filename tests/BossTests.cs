/*
 * Runs each boss script on a small built stage and checks its fight from start to clear. The
 * constructor lays down the camera, a long ground, the hero on the left and the boss music,
 * already playing. Each test builds a boss object with Boss<T> and fills the script's fields
 * through Stage.Set. It then drives time with Engine.Run, Engine.Step or RunUntil and asserts on
 * positions, velocities, animator flags, static flags and spawned clones. The shared ending is
 * checked by StageClear.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BossTests : GameTest
{
    /// <summary>
    /// The hero's controller; StageClear reads its score, and the Boss5 and warlock tests read or
    /// set its position.
    /// </summary>
    readonly PlayerController player;
    /// <summary>
    /// AudioSource of the BossMusic object, which also carries BossTheme; StageClear expects it
    /// stopped, and the warlock test expects it disabled.
    /// </summary>
    readonly AudioSource music;

    /// <summary>A boss stage: ground, the hero on the left, and the boss music playing.</summary>
    public BossTests()
    {
        Stage.Camera(0, 2);
        Stage.Ground(0, -1, 40, 1);
        player = Stage.Player(-6, 0);
        music = Stage.Make("BossMusic", 0, 0, typeof(AudioSource), typeof(BossTheme)).GetComponent<AudioSource>();
        music.Play();
    }

    /// <summary>
    /// Builds the boss as a solid 1 by 1.5 box tagged Enemy on the Default layer, named after its
    /// script type. Animator, SpriteRenderer, SpriteMask and AudioSource are added before T, so
    /// they are already on the object when the script is attached.
    /// </summary>
    static GameObject Boss<T>(float x, float y, float width = 1, float height = 1.5f) where T : Component
    {
        GameObject boss = Stage.Box(typeof(T).Name, "Enemy", "Default", x, y, width, height);
        foreach (Type type in new[] { typeof(Animator), typeof(SpriteRenderer), typeof(SpriteMask), typeof(AudioSource) })
            boss.AddComponent(type);
        boss.AddComponent<T>();
        return boss;
    }

    /// <summary>
    /// The fade object gets the field named after the boss ("boss1" to "boss6") set to true, plus a
    /// separate ScreenFade object whose activeSelf StageClear polls to see the fade start.
    /// </summary>
    static FadeScreen Fade(string boss)
    {
        FadeScreen fade = Stage.Make("FadeScreen", 0, 0, typeof(AudioSource), typeof(FadeScreen)).GetComponent<FadeScreen>();
        Stage.Set(fade, boss, true);
        fade.fadeScreen = Stage.Make("ScreenFade", 0, 0);
        return fade;
    }

    static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    /// <summary>After the boss's death: the score counts up by 100 and is saved with the level, the
    /// screen fades and the next scene loads.</summary>
    void StageClear(FadeScreen fade, int level, string scene = "StageEntry")
    {
        // The score is sampled twice, so it must count up over time rather than jump: after one
        // second it lies between 50 and 70, and after two it is exactly 100.
        Engine.Run(1);
        Assert.InRange(player.score, 50, 70);
        Engine.Run(1);
        Assert.Equal(100, player.score);
        Assert.Equal(100, ScoreData.LoadScore());
        Assert.Equal(level, LevelData.LoadLevel());
        Assert.False(music.isPlaying);
        // The scene must still be the old one when the fade object turns on, and must be the named
        // scene 1.05 s later.
        RunUntil(() => fade.fadeScreen.activeSelf);
        Assert.NotEqual(scene, SceneManager.GetActiveScene().name);
        Engine.Run(1.05f);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Boss1JumpsThrowsKnivesAndDiesToTenHits()
    {
        // One trigger knife prefab, a 0.3 box, is cloned by the boss; the same object fills all
        // three slots of "knives", and three Knife clones are expected mid-jump.
        GameObject knife = Engine.Prefab(Stage.Box("Knife", "Enemy", "Default", 0, 0, 0.3f, 0.3f, true));
        // The value Stage.Set returns is used to reach the knife's EnemyDeath component, whose
        // speed is set to 3.
        Stage.Set(knife.AddComponent<Knife>(), "mid", true).GetComponent<EnemyDeath>().speed = 3;
        GameObject boss = Boss<Boss1>(0, 0.26f);
        Rigidbody2D body = boss.AddComponent<Rigidbody2D>();
        Boss1 boss1 = boss.GetComponent<Boss1>();
        foreach (var (field, value) in new[] { ("xMin", 50f), ("xMax", 60f), ("yMin", 300f), ("yMax", 320f) })
            Stage.Set(boss1, field, value);
        Stage.Set(boss1, "knives", new[] { knife, knife, knife });
        Stage.Set(boss1, "endWall", Stage.Make("EndWall", 0, 0));
        Stage.Set(boss1, "maskElement", Stage.Make("Mask", 0, 0));
        // With resetMusic on, the SoundManager prefab is expected as a "SoundManager(Clone)"
        // object once the boss is dead.
        boss1.resetMusic = true;
        boss1.musicManager = Engine.Prefab(Stage.Make("SoundManager", 0, 0));
        boss1.healthPot = Stage.Make("HealthPot", 0, 0);
        // The health pot starts hidden and must be active after the death.
        boss1.healthPot.SetActive(false);
        FadeScreen fade = Fade("boss1");
        // Timing of the first jump: at 1.9 s the boss has no vertical velocity, by 2.1 s it rises
        // faster than 5 units a second and moves left faster than 0.9.
        Engine.Run(1.9f);
        Assert.Equal(0, body.velocity.y);
        Engine.Run(0.2f);
        Assert.True(body.velocity.y > 5 && body.velocity.x < -0.9f);
        // Waits for the top of the jump; one more step later the three knives exist, and half a
        // second on the first one is below the boss.
        RunUntil(() => body.velocity.y < 0);
        Engine.Step();
        Assert.Equal(3, All<Knife>().Length);
        Engine.Run(0.5f);
        Assert.True(All<Knife>()[0].transform.position.y < boss.transform.position.y);
        Assert.True(boss.transform.position.x < -0.5f);

        // Nine hits leave the collider on a second later; the tenth turns it off.
        Hit(boss, 9);
        Engine.Run(1);
        Assert.True(boss.GetComponent<BoxCollider2D>().enabled);
        Hit(boss, 1);
        // The death runs in stages that the asserts check in order: collider off while isDead is
        // still false, then the theme disabled with the "death" animator flag set, then isDead, a
        // hidden sprite, the health pot shown and the sound manager cloned.
        RunUntil(() => !boss.GetComponent<BoxCollider2D>().enabled);
        Assert.False(Boss1.isDead);
        RunUntil(() => BossTheme.disableTheme);
        Assert.True(boss.GetComponent<Animator>().GetBool("death"));
        RunUntil(() => Boss1.isDead);
        Assert.False(boss.GetComponent<SpriteRenderer>().enabled);
        Assert.True(boss1.healthPot.activeSelf);
        Assert.NotNull(GameObject.Find("SoundManager(Clone)"));
        StageClear(fade, 1);
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    public void Boss2AndBoss3DieToHitsAndClearTheirLevels(int level)
    {
        // Bosses 2 and 3 share one test: both die to ten hits with no waiting between them. One
        // step first lets the script start before the hits land.
        GameObject boss = level == 2 ? Boss<Boss2>(0, 0) : Boss<Boss3>(0, 0);
        FadeScreen fade = Fade("boss" + level);
        Engine.Step();
        Hit(boss, 9);
        // Only one of the two bosses is on stage, so neither static flag may be set after nine
        // hits.
        Assert.False(Boss2.isDead || Boss3.isDead);
        Hit(boss, 1);
        Assert.True(level == 2 ? Boss2.isDead : Boss3.isDead);
        Assert.False(boss.GetComponent<BoxCollider2D>().enabled);
        StageClear(fade, level);
    }

    [Fact]
    public void Boss4ThrowsFromItsCraneAndFallsAfterFifteenHits()
    {
        // The crane carries the boss and moves between the three outer positions and the inner one
        // at (0, 5).
        GameObject crane = Stage.Make("Crane", 0, 0, typeof(EdgeCollider2D), typeof(AudioSource), typeof(Boss4Crane));
        Boss4Crane craneScript = crane.GetComponent<Boss4Crane>();
        Stage.Set(craneScript, "endCol", Stage.Make("EndCol", 0, 0));
        Stage.Set(craneScript, "inCranePos", Stage.Make("In", 0, 5));
        craneScript.outCranePos = new[] { Stage.Make("Out0", -15, 5), Stage.Make("Out1", 15, 5), Stage.Make("Out2", 0, 15) };
        GameObject ammo = Engine.Prefab(Stage.Box("Ammo", "Enemy", "Default", 0, 0, 0.3f, 0.3f, true));
        ammo.AddComponent<Rigidbody2D>();
        Boss4Ammo ammoScript = ammo.AddComponent<Boss4Ammo>();
        Stage.Set(ammoScript, "xSpeed", 100f);
        Stage.Set(ammoScript, "left", true);
        GameObject boss = Boss<Boss4>(0, 0);
        // The body box becomes a trigger and a thin solid box below it acts as the feet: 0.5 by
        // 0.1, 0.7 below the centre, so its bottom is 0.75 below the boss's position.
        boss.GetComponent<BoxCollider2D>().isTrigger = true;
        BoxCollider2D feet = boss.AddComponent<BoxCollider2D>();
        feet.size = new Vector2(0.5f, 0.1f);
        feet.offset = new Vector2(0, -0.7f);
        // Kinematic, so the body neither falls nor moves in the stub while the boss hangs from the
        // crane.
        boss.AddComponent<Rigidbody2D>().isKinematic = true;
        // Parented to the crane one unit below it; the 15th hit must clear this parent.
        boss.transform.parent = crane.transform;
        boss.transform.localPosition = new Vector3(0, -1, 0);
        Stage.Make("Hand", 0, 0).transform.parent = boss.transform;
        Boss4 boss4 = boss.GetComponent<Boss4>();
        Stage.Set(boss4, "leftAmmo", new[] { ammo });
        Stage.Set(boss4, "maskElement", Stage.Make("Mask", 0, 0));
        FadeScreen fade = Fade("boss4");
        Engine.Step();
        // After one step the crane sits on one of the outer positions; canThrow turns on once it
        // reaches the inner one at (0, 5).
        Assert.Contains(crane.transform.position, craneScript.outCranePos.Select(o => o.transform.position));
        RunUntil(() => Boss4Crane.canThrow);
        Assert.Equal(new Vector3(0, 5, 0), crane.transform.position);
        // About 0.75 s after canThrow the single ammo clone exists, and with "left" set and xSpeed
        // 100 it is past x = -0.5 half a second later.
        Engine.Run(0.75f);
        GameObject thrown = All<Boss4Ammo>().Single().gameObject;
        Engine.Run(0.5f);
        Assert.True(thrown.transform.position.x < -0.5f);
        // When canThrow turns off, the crane must have left the inner position within half a
        // second.
        RunUntil(() => !Boss4Crane.canThrow);
        Engine.Run(0.5f);
        Assert.NotEqual(new Vector3(0, 5, 0), crane.transform.position);

        RunUntil(() => Boss4Crane.canThrow);
        Hit(boss, 15);
        Assert.Null(boss.transform.parent);
        Assert.True(BossTheme.disableTheme && boss.GetComponent<Animator>().GetBool("death"));
        // The boss falls once free and is frozen after landing. Worked numbers: the ground's top
        // is at -0.5 and the feet bottom is 0.75 below the boss, so the boss stops at y = -0.5 +
        // 0.75 = 0.25, checked to two decimals.
        RunUntil(() => boss.GetComponent<Rigidbody2D>().constraints == RigidbodyConstraints2D.FreezeAll);
        Assert.Equal(-0.5f + 0.75f, boss.transform.position.y, 2);
        RunUntil(() => Boss4.isDead);
        StageClear(fade, 4);
    }

    [Fact]
    public void Boss5EntersWithDecoysCastsItsSpellsDivesAndFallsAfterThirteenHits()
    {
        // Five outer and five inner points, paired by index; the boss enters from one outer point
        // to the inner point of the same index.
        GameObject[] outPos = { Stage.Make("Out0", -12, 3), Stage.Make("Out1", 12, 3), Stage.Make("Out2", -12, 1), Stage.Make("Out3", 12, 1), Stage.Make("Out4", 0, 10) };
        GameObject[] inPos = { Stage.Make("In0", -4, 3), Stage.Make("In1", 4, 3), Stage.Make("In2", -4, 1), Stage.Make("In3", 4, 1), Stage.Make("In4", 0, 4) };
        GameObject spell = Engine.Prefab(Stage.Box("Spell", "Enemy", "Default", 0, 0, 0.3f, 0.3f, true));
        spell.AddComponent<Boss5Spell>();
        // The decoy is given outer and inner points of index 1, and the test expects it at those
        // points at the matching times.
        GameObject decoy = Stage.Make("Decoy", 0, 0, typeof(SpriteRenderer), typeof(Animator), typeof(Boss5Clone));
        Stage.Set(decoy.GetComponent<Boss5Clone>(), "outPos", outPos[1]);
        Stage.Set(decoy.GetComponent<Boss5Clone>(), "inPos", inPos[1]);
        Stage.Set(decoy.GetComponent<Boss5Clone>(), "localScale", Vector3.one);
        GameObject boss = Boss<Boss5>(0, 10);
        Boss5 boss5 = boss.GetComponent<Boss5>();
        foreach (var (field, value) in new[] { ("inPos", inPos), ("outPos", outPos), ("clones", new[] { decoy }), ("bossSpell", new[] { spell, spell, spell }) })
            Stage.Set(boss5, field, value);
        Stage.Set(boss5, "maskElement", Stage.Make("Mask", 0, 0));
        boss5.deathPos = -5;
        boss5.colLeft = Stage.Make("ColLeft", 0, 0);
        boss5.colRight = Stage.Make("ColRight", 0, 0);
        FadeScreen fade = Fade("boss5");
        // After 2.5 s the boss must stand on an outer point; its index gives the inner point it
        // must reach.
        Engine.Run(2.5f);
        int entry = Array.FindIndex(outPos, o => o.transform.position == boss.transform.position);
        // moveIn switches on between 2.5 s and 3.1 s; by 5.4 s the boss and the decoy are on their
        // inner points.
        Assert.False(Boss5.moveIn);
        Engine.Run(0.6f);
        Assert.True(Boss5.moveIn);
        Engine.Run(2.3f);
        Assert.Equal(inPos[entry].transform.position, boss.transform.position);
        Assert.Equal(inPos[1].transform.position, decoy.transform.position);
        Engine.Run(0.2f);
        // The spell cast yields three Boss5Spell clones, one of which has two child objects.
        Assert.Equal(3, All<Boss5Spell>().Length);
        Assert.Equal(2, All<Boss5Spell>().Max(s => s.transform.childCount));
        Vector3 before = boss.transform.position;
        Engine.Run(2.5f);
        Assert.Equal(outPos[1].transform.position, decoy.transform.position);
        // The dive is measured as the boss's movement projected on the unit vector from its start
        // to the player, which must exceed 3 units.
        Vector3 toPlayer = (player.transform.position - before).normalized, moved = boss.transform.position - before;
        Assert.True(moved.x * toPlayer.x + moved.y * toPlayer.y > 3);

        // Thirteen hits hide the decoy and turn the boss's collider off at once; "death2" is set
        // when the boss is between -0.5 and 0.2 in height, just above the ground's top.
        Hit(boss, 13);
        Assert.False(decoy.activeSelf || boss.GetComponent<BoxCollider2D>().enabled);
        RunUntil(() => boss.GetComponent<Animator>().GetBool("death2"));
        Assert.InRange(boss.transform.position.y, -0.5f, 0.2f);
        RunUntil(() => Boss5.isDead);
        StageClear(fade, 5);
    }

    [Fact]
    public void WarlockFiresASparkChainAlongTheGroundAndDiesToFifteenHits()
    {
        GameObject end = Spark<SparkEnd>();
        GameObject bend = Spark<SparkBend>(0.5f, 0);
        GameObject diagonal = Spark<SparkDiagonal>(0.5f, 0, 0.5f, 0);
        GameObject straight = Spark<SparkStraight>(0, -0.5f, 0.5f, -0.3f, -0.5f, -0.3f);
        GameObject branch = Spark<SparkMain>(-0.5f, -0.5f, 0.5f, -0.5f);
        GameObject main = Spark<SparkMain>(0, -0.5f);
        // Wires the chain: main leads to branch, branch to straight, straight to itself and to
        // diagonal, diagonal to itself and to bend, and bend to end. The self links let straight
        // and diagonal pieces repeat.
        bend.GetComponent<SparkBend>().spark = end;
        diagonal.GetComponent<SparkDiagonal>().spark = diagonal;
        diagonal.GetComponent<SparkDiagonal>().bend = bend;
        straight.GetComponent<SparkStraight>().spark = straight;
        straight.GetComponent<SparkStraight>().spark2 = diagonal;
        branch.GetComponent<SparkMain>().spark2 = straight;
        main.GetComponent<SparkMain>().spark = branch;
        main.GetComponent<SparkMain>().main = true;
        // The player stands at x = 6, and the chain's end piece is expected between x 6 and 7.
        player.transform.position = new Vector3(6, 0.2f, 0);

        GameObject boss = Boss<Warlock>(0, 2);
        Stage.Make("Wand", 0, 1.5f).transform.parent = boss.transform;
        Warlock warlock = boss.GetComponent<Warlock>();
        Stage.Set(warlock, "spark", main);
        // Five points at x = -2 to 2, height 2; after a cycle the boss must be on one of these x
        // values.
        Stage.Set(warlock, "pos", Enumerable.Range(0, 5).Select(i => Stage.Make("Pos" + i, i - 2, 2)).ToArray());
        Stage.Set(warlock, "maskElement", Stage.Make("Mask", 0, 0));
        warlock.clipSource = boss.GetComponent<AudioSource>();
        warlock.themeSource = music;
        FadeScreen fade = Fade("boss6");
        // RunUntil compares heights exactly, so the boss must reach 2.45 and 2 as exact values;
        // the collider is off at 2.45 and back on before 2.
        RunUntil(() => boss.transform.position.y == 2.45f);
        Assert.False(boss.GetComponent<BoxCollider2D>().enabled);
        RunUntil(() => boss.GetComponent<BoxCollider2D>().enabled);
        RunUntil(() => boss.transform.position.y == 2);
        // The first spark appears with the boss at 2.05 and the "shooting" flag set.
        RunUntil(() => All<SparkMain>().Length > 0);
        Assert.Equal(2.05f, boss.transform.position.y, 3);
        Assert.True(boss.GetComponent<Animator>().GetBool("shooting"));
        RunUntil(() => All<SparkEnd>().Length > 0);
        Assert.InRange(All<SparkEnd>()[0].transform.position.x, 6, 7);
        // Every diagonal piece sits at height -0.25.
        Assert.All(All<SparkDiagonal>(), d => Assert.Equal(-0.25f, d.transform.position.y, 3));
        // The end piece is gone by the time the collider turns off again.
        RunUntil(() => !boss.GetComponent<BoxCollider2D>().enabled);
        Assert.Empty(All<SparkEnd>());
        RunUntil(() => boss.GetComponent<BoxCollider2D>().enabled);
        Assert.Contains(boss.transform.position.x, new float[] { -2, -1, 0, 1, 2 });

        RunUntil(() => All<SparkMain>().Length > 0);
        // Hits land while a spark chain exists; 0.3 s later all main, straight and diagonal pieces
        // must be gone.
        Hit(boss, 15);
        Engine.Run(0.3f);
        Assert.Empty(All<SparkMain>().Concat<MonoBehaviour>(All<SparkStraight>()).Concat(All<SparkDiagonal>()));
        Assert.True(boss.GetComponent<Animator>().GetBool("death1"));
        Assert.False(music.enabled);
        RunUntil(() => Warlock.isDead);
        Assert.True(boss.GetComponent<Animator>().GetBool("death3"));
        // The warlock's stage clear is level 6 and leads to scene "6-3" rather than "StageEntry".
        StageClear(fade, 6, "6-3");
    }

    /// <summary>A spark piece with its spawn points as children 0, 1 and 2.</summary>
    static GameObject Spark<T>(params float[] points) where T : Component
    {
        // A 0.5 trigger box tagged Enemy; each (x, y) pair in points becomes a child named Point,
        // in order, and the whole piece becomes a prefab after the script is added.
        GameObject spark = Stage.Box(typeof(T).Name, "Enemy", "Default", 0, 0, 0.5f, 0.5f, true);
        for (int i = 0; i < points.Length; i += 2)
            Stage.Make("Point", points[i], points[i + 1]).transform.parent = spark.transform;
        spark.AddComponent<T>();
        return Engine.Prefab(spark);
    }

    [Fact]
    public void WarlockSpellFliesAtThePlayerAndPopsOnTheFloor()
    {
        GameObject pop = Engine.Prefab(Stage.Make("SpellPop", 0, 0));
        // Starts at (0, 4) with a tail child at (0.3, 4); the player waits at (4, 0).
        GameObject spell = Stage.Make("WarlockSpell", 0, 4, typeof(WarlockSpell));
        Stage.Make("Tail", 0.3f, 4).transform.parent = spell.transform;
        spell.GetComponent<WarlockSpell>().spellPop = pop;
        player.transform.position = new Vector3(4, 0, 0);
        Engine.Run(0.3f);
        // Worked numbers: the path to the player runs at 45 degrees, so x gains 0.707 of the
        // speed; at 6 units a second for 0.3 s that is 0.707 × 6 × 0.3 ≈ 1.27, checked to one
        // decimal.
        Assert.Equal(0.707f * 6 * 0.3f, spell.transform.position.x, 1);
        RunUntil(() => spell == null);
        GameObject[] pops = { GameObject.Find("SpellPop(Clone)") };
        // The spell is gone once it meets the floor, leaving one pop clone at height -1.451, which
        // itself is gone 0.35 s later.
        Assert.Equal(-1.451f, pops[0].transform.position.y);
        Engine.Run(0.35f);
        Assert.Null(GameObject.Find("SpellPop(Clone)"));
    }
}
