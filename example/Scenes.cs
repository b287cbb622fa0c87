/*
 * Loads the menu scene, then reads one command per line from standard input and turns it into axis
 * values, button presses, simulated frames or a printout of the live objects. Each scene is
 * assembled in code by a builder that SceneManager keeps by index. Engine.Load clears the old
 * scene and runs one of these builders, and Engine.Step advances the frames that Run counts out.
 * Objects passed through Prefab leave the scene list, so only their Instantiate clones start,
 * update and collide. The tests call Open and Run directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the host's part, as the editor's scenes and the Unity player would: builds scenes 0 (menu),
/// 1 (arena) and 2 (credits) out of the scripts, then runs frames from commands on standard input.
/// </summary>
public static class Scenes
{
    const float Frame = 0.02f;

    public static void Main()
    {
        Open(0);
        string line;
        // The quit flag is tested before each read, so once a script calls Application.Quit during
        // a wait, no further line is read; end of input also ends the loop.
        while (!Application.QuitCalled && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces are dropped, so an empty or all-space line gives no words;
            // FirstOrDefault then returns null and case null ignores the line.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words.FirstOrDefault())
                {
                    // Numbers use the invariant culture, so '0.5' parses the same on any locale;
                    // an axis keeps its value until it is set again or cleared by Open.
                    case "axis": Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
                    case "press": Input.Press(int.Parse(words[1])); break;
                    case "wait": Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "show": Show(); break;
                    case null: break;
                    default: Console.WriteLine("unknown command: " + line); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                // Only a missing word, as in 'press' alone (IndexOutOfRangeException), or an
                // unparsable number (FormatException) lands here; the loop then reads the next
                // line.
                Console.WriteLine("bad command: " + line);
            }
        }
        if (Application.QuitCalled)
        {
            Console.WriteLine("quit");
        }
    }

    /// <summary>Registers the scenes and loads one, with time running and no input held.</summary>
    public static void Open(int scene)
    {
        Register(0, Menu);
        Register(1, Arena);
        Register(2, () => new GameObject("Credits").AddComponent<CreditsToMenu>().TimerToReturn = 10);
        // The tests expect game over to leave timeScale at 0, so it is set back to 1 here;
        // Time.time is not reset and runs on across loads.
        Time.timeScale = 1;
        Input.ResetInputAxes();
        Application.QuitCalled = false;
        Engine.Load(scene);
    }

    /// <summary>
    /// Wraps a builder so that 'scene N loaded' is printed after its objects exist, whether the
    /// load comes from Open or from a script's LoadScene at the end of a Step.
    /// </summary>
    static void Register(int scene, Action build) => SceneManager.Register(scene, () =>
    {
        build();
        Console.WriteLine("scene " + scene + " loaded");
    });

    /// <summary>Runs frames of 0.02 s for the given time, stopping when the game quits.</summary>
    public static void Run(float seconds)
    {
        // The frame count is rounded and rechecked on each pass. Run(1) gives 50 frames, while
        // Run(0.01f) gives 0.5, which Math.Round takes to the even 0, so no frame runs. A quit
        // stops the loop after the current frame.
        for (int i = 0; i < Math.Round(seconds / Frame) && !Application.QuitCalled; i++)
        {
            Engine.Step(Frame);
        }
    }

    static void Show()
    {
        Console.WriteLine($"time {Time.time:0.00} scene {Engine.SceneIndex}");
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            // Arms are tried in order, so a LineRenderer shows as its Renderer material
            // properties; any component without an arm, such as a collider or a script, maps to
            // null and is filtered out.
            var parts = o.GetComponents<Component>().Select(c => c switch
            {
                Slider s => $"slider {s.value:0.#}/{s.maxValue}",
                Text t => $"text \"{t.text}\"",
                Image i => $"image {i.color}",
                Light l => l.enabled ? "light on" : "light off",
                Camera v => $"field of view {v.fieldOfView:0.##}",
                Renderer r => "material " + string.Join(" ", r.material.Properties.Select(p => p.Key + " " + p.Value)),
                Animator a => "animator Stun " + a.GetBool("Stun"),
                _ => null
            }).Where(p => p != null);
            Console.WriteLine($"  {o.name} [{o.tag}] at {o.transform.position} scale {o.transform.localScale} " + string.Join(", ", parts));
        }
    }

    static void Menu()
    {
        var menu = new GameObject("Menu").AddComponent<MenuController>();
        menu.Play = Button("Play", -3);
        menu.Options = Button("Options", 0);
        menu.Exit = Button("Exit", 3);
        menu.FadePanel = new GameObject("Fade").AddComponent<Image>();
    }

    static Material Button(string name, float x)
    {
        var button = new GameObject(name);
        button.transform.position = new Vector3(x, 0, 0);
        return button.AddComponent<Renderer>().material;
    }

    static void Arena()
    {
        var explosion = Prefab("Explosion", "Untagged");
        explosion.AddComponent<AutoDestroyParticles>();
        var wave = Prefab("Wave", "Wave");
        var waveTest = wave.AddComponent<WaveTest>();
        waveTest.Speed = 8;
        waveTest.segments = 32;
        waveTest.radius = 1;
        wave.AddComponent<LineRenderer>();
        // The ring's trigger radius matches waveTest.radius 1, and a collider's reach scales with
        // the object's largest scale, so the trigger grows as the ring's scale grows.
        wave.AddComponent<Collider>().radius = 1;
        var stun = Prefab("PowerUpStun", "PowerUpStun");
        stun.AddComponent<Collider>();
        stun.AddComponent<Renderer>();
        stun.AddComponent<TextureSheet>();

        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<CharacterController>();
        var controller = player.AddComponent<PlayerController>();
        controller.limitArea = 10;
        controller.Life1 = new GameObject("Life1");
        controller.Life2 = new GameObject("Life2");
        controller.Life3 = new GameObject("Life3");
        controller.ScoreValue = new GameObject("Score").AddComponent<Text>();
        controller.GameOverPanel = new GameObject("GameOver");
        controller.GameOverPanel.SetActive(false);
        var shooter = player.AddComponent<PlayerWaveShooter>();
        shooter.PulseSlider = new GameObject("Pulse").AddComponent<Slider>();
        shooter.TurretSlider = new GameObject("Turret").AddComponent<Slider>();
        shooter.WavePF = wave;
        shooter.ChargeSpeed = 20;
        shooter.turretRefreshSpeed = 10;
        shooter.ShootCooldown = 0.3f;
        shooter.mainCamera = new GameObject("Main Camera").AddComponent<Camera>();

        var spawner = new GameObject("Spawner");
        spawner.AddComponent<WaveController>();
        var enemySpawner = spawner.AddComponent<EnemySpawner>();
        enemySpawner.SpawnPoints = Enumerable.Range(0, 8).Select(Door).ToArray();
        enemySpawner.EnemyPrefabs = new[] { "Red", "Blue", "Yellow" }.Select(colour => Enemy(colour, explosion)).ToArray();
        enemySpawner.ActiveSpawnPoints = new List<GameObject>();
        enemySpawner.RadialBar = new GameObject("RadialBar").AddComponent<Slider>();
        enemySpawner.NextWave = new GameObject("NextWave");
        enemySpawner.NextWave.SetActive(false);

        new GameObject("PowerUps").AddComponent<PowerUpController>().PowerUpStun = stun;
    }

    static GameObject Prefab(string name, string tag) => Engine.Prefab(new GameObject(name) { tag = tag });

    static GameObject Door(int i)
    {
        var door = new GameObject("Door" + i);
        // The eight doors stand one every 45 degrees at distance 12, with sine giving x and cosine
        // z: Door0 is at (0, 0, 12) and Door2 at about (12, 0, 0).
        door.transform.position = new Vector3(12 * Mathf.Sin(i * 45 * Mathf.Deg2Rad), 0, 12 * Mathf.Cos(i * 45 * Mathf.Deg2Rad));
        // The light is a disabled child that marks the door; the tests read a lit door through
        // GetComponentInChildren<Light>().
        var light = new GameObject("Light" + i).AddComponent<Light>();
        light.enabled = false;
        light.transform.position = door.transform.position;
        light.transform.SetParent(door.transform);
        return door;
    }

    static EnemyController Enemy(string colour, GameObject explosion)
    {
        var enemy = Prefab(colour + "Enemy", colour);
        enemy.AddComponent<Animator>();
        enemy.AddComponent<Collider>();
        var controller = enemy.AddComponent<EnemyController>();
        controller.StartSpeed = 3;
        controller.ExplosionPF = explosion;
        // Returning the controller lets Object.Instantiate hand back the clone's EnemyController,
        // which the tests' Spawn relies on.
        return controller;
    }
}
