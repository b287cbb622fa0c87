/*
 * Drives the arena scene through Scenes.Open and Scenes.Run, feeding buttons and the Horizontal
 * axis through Input. Each test then checks what the game scripts leave behind: positions, lives,
 * score, sliders, rings, doors, power-ups and scene changes. Every test starts with Open, which
 * rebuilds the scene and resets time scale and input. Engine state is static, though, and
 * Time.time is never reset, so the clock keeps running from one test to the next. xUnit runs the
 * tests of one class one at a time, so they don't race over that state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ArenaTests
{
    static T Find<T>() where T : Component => Object.FindObjectOfType<T>();

    static GameObject Player => Find<PlayerController>().gameObject;

    static EnemyController Spawn(int prefab, Vector3 position) =>
        Object.Instantiate(Find<EnemySpawner>().EnemyPrefabs[prefab], position, Quaternion.identity);

    /// <summary>
    /// With the spawner disabled before the first frame, its Start and Update never run, so no
    /// doors open; that first frame starts every other enabled script.
    /// </summary>
    static void Arena(bool doors = true)
    {
        Scenes.Open(1);
        Find<EnemySpawner>().enabled = doors;
        Scenes.Run(0.02f);
    }

    static PlayerController LoseAllLives()
    {
        Arena(false);
        var player = Find<PlayerController>();
        // Each red enemy placed on the player is expected to cost one life and add 10 to the score
        // within two frames, ending at 0 lives and a score of 30.
        for (int i = 1; i <= 3; i++)
        {
            Spawn(0, player.transform.position);
            Scenes.Run(0.04f);
            Assert.Equal(3 - i, player.Lifes);
            Assert.Equal(10 * i, PlayerController.Score);
        }
        Assert.NotNull(Find<AutoDestroyParticles>());
        return player;
    }

    [Fact]
    public void PlayerMovesAtSpeedWithinLimitArea()
    {
        Arena(false);
        Input.SetAxis("Horizontal", 1);
        Scenes.Run(1);
        Assert.InRange(Player.transform.position.x, 5.8f, 6.2f);
        Scenes.Run(2);
        // At about 6 units per second, two more seconds would carry the player to about 18 units
        // from the centre, so ending near 10 shows that limitArea holds it.
        Assert.InRange(Vector3.Distance(Vector3.zero, Player.transform.position), 9.8f, 10.2f);
    }

    [Fact]
    public void EnemiesTakeLivesUntilGameOverThenRetry()
    {
        PlayerController player = LoseAllLives();
        Assert.False(player.Life1.activeSelf || player.Life2.activeSelf || player.Life3.activeSelf);
        Assert.True(player.GameOverPanel.activeSelf);
        // Frames still run at timeScale 0, since Run counts frames, but each has a deltaTime of 0;
        // Input still advances, so the retry press below is read.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("30", player.ScoreValue.text);

        // Button 0 counts as Joystick1Button0, since (350 − 330) % 20 = 0.
        Input.Press(0);
        Scenes.Run(0.04f);
        Assert.Equal(1, Engine.SceneIndex);
        var retried = Find<PlayerController>();
        Assert.Equal(3, retried.Lifes);
        Assert.Equal(0, PlayerController.Score);
        Assert.Equal(1, Time.timeScale);

        // Two enemies in one frame take two lives and hide both icons.
        Spawn(0, retried.transform.position);
        Spawn(1, retried.transform.position);
        Scenes.Run(0.04f);
        Assert.Equal(1, retried.Lifes);
        Assert.False(retried.Life3.activeSelf || retried.Life2.activeSelf);
    }

    [Fact]
    public void GameOverButtonThreeGoesToMenu()
    {
        LoseAllLives();
        // Button 3 matches Joystick1Button3, as (353 − 330) % 20 = 3, and the scene change takes
        // effect at the end of that frame.
        Input.Press(3);
        Scenes.Run(0.02f);
        Assert.Equal(0, Engine.SceneIndex);
    }

    [Fact]
    public void ColourShotsFireRingsAndThePulseFiresWhite()
    {
        Arena(false);
        var shooter = Find<PlayerWaveShooter>();
        Input.Press(1);
        Scenes.Run(0.02f);
        var ring = GameObject.FindGameObjectWithTag("Wave").GetComponent<WaveTest>();
        Assert.Equal("Red", ring.ColorName);
        Assert.Equal(Color.red, ring.WaveColor);
        Assert.InRange(shooter.TurretSlider.value, 29, 30);

        // Button 4 fires the last colour shot again.
        Input.Press(4);
        Scenes.Run(0.02f);
        Assert.Equal(2, Engine.Objects.Count(o => o.GetComponent<WaveTest>()?.ColorName == "Red"));

        // The shot empties the pulse bar, which fills at ChargeSpeed 20 and fires in 5 s.
        Scenes.Run(5.1f);
        Assert.Equal("White", GameObject.FindGameObjectWithTag("Wave").GetComponent<WaveTest>().ColorName);
        Assert.InRange(shooter.mainCamera.fieldOfView, 54, 56);
    }

    [Fact]
    public void HeatLocksAtNinetyNineUntilZeroAndEachShotHasACooldown()
    {
        Arena(false);
        var heat = Find<PlayerWaveShooter>().TurretSlider;
        Input.Press(1);
        // 0.1 s is inside the 0.3 s ShootCooldown, so the press of 2 is expected to fire nothing
        // and leave the heat near 30.
        Scenes.Run(0.1f);
        Input.Press(2);
        Scenes.Run(0.02f);
        Assert.InRange(heat.value, 28, 30);

        // Three more shots 0.3 s apart make four in all, about 120 heat, which the test expects to
        // be held at 100.
        foreach (int button in new[] { 2, 3, 1 })
        {
            Scenes.Run(0.3f);
            Input.Press(button);
            Scenes.Run(0.02f);
        }
        Assert.Equal(100, heat.value, 1);
        Scenes.Run(0.4f);
        Input.Press(2);
        Scenes.Run(0.02f);
        Assert.InRange(heat.value, 90, 97);

        // Waits heat / 10 + 0.1 s, for example 9.6 s from 95, so that cooling at the 10 per second
        // the test assumes takes the heat to 0 and lifts the lock.
        Scenes.Run(heat.value / 10 + 0.1f);
        Input.Press(3);
        Scenes.Run(0.02f);
        Assert.InRange(heat.value, 29, 30);
    }

    [Fact]
    public void RingIsAClosedCircleThatGrowsFadesAndGoes()
    {
        Arena(false);
        Input.Press(1);
        Scenes.Run(0.04f);
        var ring = GameObject.FindGameObjectWithTag("Wave");
        var line = ring.GetComponent<LineRenderer>();
        // 32 segments give 33 points, with the last repeating the first to close the circle.
        Assert.Equal(33, line.positionCount);
        Assert.All(Enumerable.Range(0, 33), i => Assert.Equal(1, line.GetPosition(i).magnitude, 3));
        Assert.Equal(0, Vector3.Distance(line.GetPosition(0), line.GetPosition(32)), 3);

        Scenes.Run(0.5f);
        Assert.InRange(ring.transform.localScale.x, 3.9f, 4.3f);
        Assert.InRange((float)line.material.Properties["_Intensity"], 0.9f, 1.1f);
        Scenes.Run(0.5f);
        Assert.Null(GameObject.FindGameObjectWithTag("Wave"));
    }

    [Fact]
    public void EnemyWaitsThenChasesAndDiesToItsOwnColour()
    {
        Arena(false);
        EnemyController enemy = Spawn(0, new Vector3(6, 0, 0));
        Scenes.Run(1.9f);
        Assert.Equal(6, enemy.transform.position.x, 3);
        Scenes.Run(0.3f);
        Assert.InRange(enemy.transform.position.x, 5, 5.9f);

        Input.Press(1);
        Scenes.Run(0.7f);
        Assert.False(enemy);
        Assert.Equal(10, PlayerController.Score);
        Assert.Equal(3, Find<PlayerController>().Lifes);
        Assert.NotNull(Find<AutoDestroyParticles>());
    }

    [Fact]
    public void OtherColourLeavesAnEnemyAndAStunRingStopsIt()
    {
        Arena(false);
        EnemyController enemy = Spawn(1, new Vector3(6, 0, 0));
        Scenes.Run(2.3f);
        Input.Press(1);
        Scenes.Run(0.7f);
        Assert.True(enemy);

        Object.Instantiate(Find<PowerUpController>().PowerUpStun, Vector3.zero, Quaternion.identity);
        Scenes.Run(0.5f);
        // Reading .tag throws if no object is tagged Stun, so this line checks that the power-up's
        // stun ring exists.
        Assert.Equal("Stun", GameObject.FindGameObjectWithTag("Stun").tag);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Stun"));
        Vector3 stopped = enemy.transform.position;
        Scenes.Run(1.3f);
        Assert.Equal(0, Vector3.Distance(stopped, enemy.transform.position), 3);
        Scenes.Run(0.7f);
        Assert.False(enemy.GetComponent<Animator>().GetBool("Stun"));
        Assert.True(Vector3.Distance(stopped, enemy.transform.position) > 0.3f);
    }

    [Fact]
    public void DoorsOpenInOrderAndANewWaveWaitsForTheLastEnemy()
    {
        Arena();
        var spawner = Find<EnemySpawner>();
        Find<PlayerController>().Lifes = 1000;
        // Doors have no Light of their own, so this finds the disabled child light that
        // Scenes.Door adds.
        bool Lit(int door) => spawner.SpawnPoints[door].GetComponentInChildren<Light>().enabled;
        Scenes.Run(3.02f);
        Assert.Equal(new[] { true, true, true, true, false, false, false, false }, Enumerable.Range(0, 8).Select(Lit));
        Scenes.Run(0.6f);
        var enemies = Engine.Objects.Where(o => o.GetComponent<EnemyController>()).ToList();
        Assert.NotEmpty(enemies);
        Assert.All(enemies, e => Assert.Contains(e.transform.position, spawner.ActiveSpawnPoints.Select(d => d.transform.position)));

        Scenes.Run(3);
        Assert.All(Enumerable.Range(0, 8), door => Assert.True(Lit(door)));
        Scenes.Run(10.1f);
        Assert.Equal(100, spawner.RadialBar.value);
        Assert.DoesNotContain(true, Enumerable.Range(0, 8).Select(Lit));
        Assert.NotNull(Find<EnemyController>());
        Assert.False(spawner.NextWave.activeSelf);

        while (Find<EnemyController>())
        {
            Scenes.Run(0.02f);
        }
        Assert.True(spawner.NextWave.activeSelf);
        Assert.Equal(0, spawner.RadialBar.value);
    }

    [Fact]
    public void StunPowerUpAppearsEveryTwentyFiveSecondsAndFiresAStunRing()
    {
        Arena(false);
        // Moving off the origin first, where the power-up is expected to appear, keeps it from
        // touching the player the moment it arrives.
        Input.SetAxis("Horizontal", 1);
        Scenes.Run(0.5f);
        Input.SetAxis("Horizontal", 0);
        Scenes.Run(24.5f);
        var powerUp = GameObject.FindGameObjectWithTag("PowerUpStun");
        Assert.Equal(Vector3.zero, powerUp.transform.position);

        Input.SetAxis("Horizontal", -1);
        Scenes.Run(0.5f);
        Assert.False(powerUp);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Stun"));
    }

    [Fact]
    public void ExplosionGoesAfterItsDuration()
    {
        Arena(false);
        Object.Instantiate(Find<EnemySpawner>().EnemyPrefabs[0].ExplosionPF, Vector3.zero, Quaternion.identity);
        Scenes.Run(0.9f);
        Assert.NotNull(Find<AutoDestroyParticles>());
        Scenes.Run(0.2f);
        Assert.Null(Find<AutoDestroyParticles>());
    }

    [Fact]
    public void TextureSheetStepsThroughItsTiles()
    {
        Arena(false);
        // Cloning the TextureSheet copies its whole object, and the clone's Renderer gets its own
        // Material, so the prefab's material stays untouched; (5, 0, 5) keeps the clone away from
        // the player.
        var sheet = Object.Instantiate(Find<PowerUpController>().PowerUpStun.GetComponent<TextureSheet>(), new Vector3(5, 0, 5), Quaternion.identity);
        sheet.uvTileX = 4;
        sheet.uvTileY = 2;
        // Because Time.time carries over between tests, the starting tile is unknown; this steps
        // until (int)(time × fps) % 8, the tile among 4 × 2 = 8, falls on 3.
        do
        {
            Scenes.Run(0.02f);
        }
        while ((int)(Time.time * sheet.fps) % 8 != 3);
        var material = sheet.GetComponent<Renderer>().material;
        var offset = (Vector2)material.Properties["_MainTex offset"];
        var scale = (Vector2)material.Properties["_MainTex scale"];
        // Tiles are a quarter wide and a half high (scale 0.25 by 0.5), and tile 3 is expected in
        // column 3, giving an x offset of 3 × 0.25 = 0.75.
        Assert.Equal(new[] { 0.75f, 0.5f, 0.25f, 0.5f }, new[] { offset.x, offset.y, scale.x, scale.y });
    }
}
