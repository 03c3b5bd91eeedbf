using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays a small stage: ground, a one-way platform, the hero, a Zombie, Boss1 with its FadeScreen,
/// and the exit. Each line of standard input is a command (right 1.5, left 1, crouch 0.5, jump (held
/// 0.3 s), hit, wait 2); after each the frame loop has run and the hero's state is printed.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Directory.CreateDirectory leaves an existing folder as it is, so repeated runs share the
        // same saves.
        string saves = Path.Combine(Path.GetTempPath(), "play-saves");
        Directory.CreateDirectory(saves);
        // Reset clears objects, time, input and PlayerPrefs but not the game's statics, and the
        // stage starts in scene 1-1.
        Engine.Reset(saves, "1-1");

        PlayerController player = Stage.Player(0, 1);
        GameObject camera = Stage.Camera(0, 0);
        Level1Cam cam = camera.AddComponent<Level1Cam>();
        Stage.Set(cam, "xMax", 100f);
        Stage.Set(cam, "yMin", 0f);
        Stage.Set(cam, "yMax", 5f);
        Stage.Set(cam, "player", player.gameObject);
        Stage.Set(cam, "clampRef", Stage.Box("ClampRef", "Untagged", "Default", 60, 0, 1, 1));
        Stage.Set(cam, "backCol", Stage.Box("BackCol", "Untagged", "Default", -9, 0, 0.2f, 10));

        Stage.Ground(20, -1, 60, 1);
        Stage.Platform(3, 1.5f, 2);
        GameObject zombie = Stage.Box("Zombie", "Enemy", "Default", 12, 0, 0.6f, 1, true);
        zombie.AddComponent<Zombie>().GetComponent<EnemyDeath>().speed = 1;

        // As a prefab the knife gets no messages and is not found; only copies of it take part in
        // the scene.
        GameObject knife = Engine.Prefab(Stage.Box("Knife", "Enemy", "Default", 0, 0, 0.3f, 0.3f, true));
        Stage.Set(knife.AddComponent<Knife>(), "mid", true).GetComponent<EnemyDeath>().speed = 4;
        GameObject boss = Stage.Box("Boss1", "Untagged", "Default", 25, 1, 1, 1.5f);
        boss.AddComponent<Rigidbody2D>();
        boss.AddComponent<Animator>();
        boss.AddComponent<SpriteRenderer>();
        boss.AddComponent<SpriteMask>();
        boss.AddComponent<AudioSource>();
        // Parented to the boss, the hurt box keeps its world position and from then on moves with
        // the boss.
        Stage.Box("BossHurtBox", "Enemy", "Default", 25, 1, 1, 1.5f, true).transform.parent = boss.transform;
        Boss1 boss1 = boss.AddComponent<Boss1>();
        Stage.Set(boss1, "xMin", 50f);
        Stage.Set(boss1, "xMax", 100f);
        Stage.Set(boss1, "yMin", 300f);
        Stage.Set(boss1, "yMax", 400f);
        Stage.Set(boss1, "knives", new[] { knife });
        Stage.Set(boss1, "playerSprite", new Sprite[0]);
        Stage.Set(boss1, "maskSprite", new Sprite[0]);
        Stage.Set(boss1, "endWall", Stage.Make("EndWall", 0, 0));
        Stage.Set(boss1, "maskElement", Stage.Make("BossMask", 0, 0));
        GameObject fade = Stage.Make("FadeScreen", 0, 0, typeof(AudioSource), typeof(FadeScreen));
        fade.GetComponent<FadeScreen>().boss1 = true;
        fade.GetComponent<FadeScreen>().fadeScreen = Stage.Make("BossFade", 0, 0);

        GameObject exit = Stage.Box("Exit", "Exit", "Default", 45, 0, 1, 2, true);
        Exit exitScript = exit.AddComponent<Exit>();
        exitScript.fadeScreen = Stage.Make("ScreenFade", 0, 0);
        exitScript.nextScene = "1-2";

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // A destroyed hero tests false, so once it is gone each command only prints the scene.
            if (!player)
            {
                Console.WriteLine($"{line}: the stage has ended; scene {SceneManager.GetActiveScene().name}");
                continue;
            }
            // Without a number a command lasts 1 s. The invariant culture reads 1.5 the same on
            // every locale, and a malformed number throws.
            float seconds = words.Length > 1 ? float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) : 1f;
            FixedController pad = player.fixedController.GetComponent<FixedController>();
            switch (words[0])
            {
                case "right":
                case "left":
                    Input.SetAxisRaw("Horizontal", words[0] == "right" ? 1 : -1);
                    Play(player, seconds);
                    // The axis goes back to 0, or the hero would keep walking through later
                    // commands.
                    Input.SetAxisRaw("Horizontal", 0);
                    break;
                case "crouch":
                    pad.Touching();
                    pad.Crouch();
                    Play(player, seconds);
                    pad.TouchingFalse();
                    break;
                case "jump":
                    JumpButton jump = GameObject.Find("JumpButton").GetComponent<JumpButton>();
                    jump.PointerEnter();
                    // The jump is always held 0.3 s, and a number given with it is ignored.
                    Play(player, 0.3f);
                    jump.PointerExit();
                    break;
                case "hit":
                    GameObject.Find("HitButton").GetComponent<HitButton>().Hit();
                    Play(player, 0.5f);
                    break;
                case "wait":
                    Play(player, seconds);
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    // continue skips the state line for an unknown command.
                    continue;
            }
            // The hero may be destroyed inside Play, so each read of it is guarded.
            Vector3 p = player ? player.transform.position : Vector3.zero;
            Console.WriteLine($"{line}: player {p} grounded {(player && player.GetComponent<Controller2D>().collisions.below)} hearts {PlayerController.hearts} score {(player ? player.score : 0)} boss1 dead {Boss1.isDead} scene {SceneManager.GetActiveScene().name}");
        }
    }

    /// <summary>
    /// Steps the frame loop, doing the engine's part for the hero's animations: a swing reaches its
    /// last frame after 0.3 s, and a hurt shows its last frame, which end the hit and the hurt.
    /// </summary>
    static void Play(PlayerController player, float seconds)
    {
        float swing = 0;
        // The 1e-4 margin keeps float drift from adding a frame, so 1 s gives 60 steps of 1/60,
        // not 61.
        for (float t = 0; t < seconds - 1e-4f; t += 1f / 60f)
        {
            if (player)
            {
                // swing counts hitting time within this call only. It passes 0.3 after 18 or 19
                // frames of 1/60, since float sums land near 0.3, well inside the 0.5 s a hit is
                // played.
                swing = PlayerController.hitting ? swing + 1f / 60f : 0;
                string frame = swing > 0.3f ? "StandHit_6" : PlayerController.damaged ? "Damaged_4" : "Idle_0";
                player.GetComponent<SpriteRenderer>().sprite = Stage.Sprite(frame);
            }
            Engine.Step();
        }
    }
}
