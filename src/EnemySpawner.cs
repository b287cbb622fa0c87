/*
 * Runs the door-and-wave cycle of a level. The current wave configuration opens spawn doors in
 * batches on a timer, and while any door is open, enemies appear at random open doors at a fixed
 * interval. Once the last batch is open, the radial bar fills over ten seconds. The doors then
 * close, and when no enemy remains, a random entry of Waves takes over and the cycle restarts.
 * GlobalSpeed is static and rises for the whole run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EnemySpawner : MonoBehaviour
{
    public GameObject[] SpawnPoints;
    public EnemyController[] EnemyPrefabs;
    public Slider RadialBar;
    public List<GameObject> ActiveSpawnPoints;
    private GameObject spawnPoint;
    private WaveController waveController;
    private WaveConfiguration currentWave;

    public GameObject NextWave;
    private float nextWaveTimer = 20;
    private int nextWave = 0;

    private float InterfaseSleepTimerBase = 5;
    private float interfaseSleepTimer = 0;
    public float DoorOpeningTimerRatio = 5;
    private float doorOpeningTimer = 0;
    private float enemySpawnFrequency = 0;
    private int lastDoorOpen = 0;
    private int randomSpawn = 0;
    private int DoorOpenOffset = 0;
    private bool doorsOpened = false;
    /// <summary>
    /// Update raises this by 0.2 per second, and this class never resets it.
    /// </summary>
    public static float GlobalSpeed = 10f;

    //Aquest array indica quines portes s'obriran i amb quina sincronia
    public WaveConfiguration Wave01 = new WaveConfiguration(new int[] { 0, 1, 2, 3, 4, 5, 6, 7 }, 4, 3, 25, .6f);
    public WaveConfiguration Wave02 = new WaveConfiguration(new int[] { 4, 1, 7, 5, 0, 3, 6, 2 }, 2, 1f, 40, .6f);
    public WaveConfiguration Wave03 = new WaveConfiguration(new int[] { 0, 1, 2, 3, 4, 5, 6, 7 }, 1, .5f, 20, .6f);
    public WaveConfiguration Wave04 = new WaveConfiguration(new int[] { 0, 1, 2, 3, 4, 5, 6, 7 }, 2, 1f, 20, .6f);
    public WaveConfiguration Wave05 = new WaveConfiguration(new int[] { 0, 2, 4, 6, 1, 3, 5, 7 }, 2, .5f, 30, .6f);
    public WaveConfiguration Wave06 = new WaveConfiguration(new int[] { 7, 6, 5, 4, 3, 2, 1, 0 }, 2, 1f, 20, .6f);
    public WaveConfiguration Wave07 = new WaveConfiguration(new int[] { 5, 2, 3, 0, 1, 4, 7, 6 }, 2, 5f, 8f, .4f);
    public WaveConfiguration Wave08 = new WaveConfiguration(new int[] { 2, 1, 6, 4, 3, 7, 0, 5 }, 2, .5f, 30, .6f);
    public WaveConfiguration Wave09 = new WaveConfiguration(new int[] { 3, 4, 5, 6, 7, 0, 1, 2 }, 4, 2f, 15, .6f);
    public WaveConfiguration Wave10 = new WaveConfiguration(new int[] { 5, 3, 0, 2, 1, 4, 6, 7 }, 2, 5f, 10, .4f);
    public List<WaveConfiguration> Waves = new List<WaveConfiguration>();
    

    void Start()
    {
        RadialBar.value = 0;
        RadialBar.maxValue = 100;

        Waves.Add(Wave01);
        Waves.Add(Wave02);
        Waves.Add(Wave03);
        Waves.Add(Wave04);
        Waves.Add(Wave05);
        Waves.Add(Wave06);
        Waves.Add(Wave07);
        // The level always starts with the first wave added. Later waves are drawn at random from
        // this list.
        currentWave = Waves.ElementAt(0);
        nextWaveTimer = currentWave.WaveDuration;
        enemySpawnFrequency = currentWave.EnemySpawnFrequency;

        waveController = GetComponent<WaveController>();
        doorOpeningTimer = currentWave.OpenFrequency; // Base del temporitzador 

    }

    private void Update()
    {
        GlobalSpeed += Time.deltaTime / 5;
        // While no door is open the spawn timer keeps counting below zero, so an enemy appears on
        // the first frame after a door opens.
        enemySpawnFrequency -= Time.deltaTime;
        if (enemySpawnFrequency <= 0 && ActiveSpawnPoints.Count > 0)
        {
            SummonEnemy();
            enemySpawnFrequency = currentWave.EnemySpawnFrequency;
        }
        if (doorsOpened)
        {
            // At 10 units per second, the bar goes from 0 to its maximum of 100 in ten seconds.
            RadialBar.value += Time.deltaTime * 10;
            if (RadialBar.value >= 100)
            {
                // This runs on every frame the bar stays full. While enemies are alive the doors
                // stay shut and the cycle waits here until they are gone.
                CloseDoors();
                if (!FindObjectOfType<EnemyController>())
                {
                    Debug.Log("NO HAY ENEMIGOS");
                    NextWave.SetActive(true);
                    // Integer Random.Range excludes the upper bound, so any index of Waves can
                    // come up, including the wave just played.
                    nextWave = Random.Range(0, Waves.Count());
                    RadialBar.value = 0;
                    currentWave = Waves.ElementAt(nextWave);
                    nextWaveTimer = currentWave.WaveDuration;
                    // Clearing doorsOpened sends the following frames back to the door countdown,
                    // which now uses the new wave's OpenFrequency.
                    doorsOpened = false;
                    doorOpeningTimer = currentWave.OpenFrequency;
                    DoorOpenOffset = 0;
                    enemySpawnFrequency = currentWave.EnemySpawnFrequency;

                }
            }
            else
            {
                NextWave.SetActive(false);
            }

        }
        else
        {
            doorOpeningTimer -= Time.deltaTime;
            if (doorOpeningTimer <= 0)
            {
                OpenDoors();
            }
        }
        
    }

    private void Initialize()
    {
        nextWave = Random.Range(0, Waves.Count());
        currentWave = Waves.ElementAt(0);
        nextWaveTimer = currentWave.WaveDuration;
        enemySpawnFrequency = currentWave.EnemySpawnFrequency;
        doorOpeningTimer = currentWave.OpenFrequency;
    }

    private void SummonEnemy()
    {
        // Rerolls until the index is in range for the current list and, when more than one door is
        // open, differs from the previous spawn door. The range test is needed because randomSpawn
        // keeps its value after CloseDoors empties the list. Update only calls this with at least
        // one active door; with none, no index would pass.
        while ((lastDoorOpen == randomSpawn && ActiveSpawnPoints.Count > 1) || randomSpawn >= ActiveSpawnPoints.Count)
        {
            randomSpawn = Random.Range(0, ActiveSpawnPoints.Count);
        }
        lastDoorOpen = randomSpawn;
        Debug.Log(lastDoorOpen);

        int randomEnemy = Random.Range(0, EnemyPrefabs.Length);
        Instantiate(EnemyPrefabs[randomEnemy], ActiveSpawnPoints[randomSpawn].transform.position, Quaternion.identity);

    }

    private void CloseDoors()
    {
        for (int i = 0; i < SpawnPoints.Length; i++)
        {
            SpawnPoints[i].GetComponentInChildren<Light>().enabled = false;
        }
        // An empty list also stops SummonEnemy, because Update requires at least one active point.
        ActiveSpawnPoints.Clear();
        DoorOpenOffset = 0;
    }

    private void OpenDoors()
    {
        // Each call appends SimultaneousDoors entries from the wave's DoorsOpen, continuing at
        // DoorOpenOffset. Example with eight spawn points and Wave01 (4 doors every 3 s): after 3
        // s doors 0–3 open and the offset is 4; after 6 s doors 4–7 open, the offset reaches 8 and
        // doorsOpened is set. DoorsOpen needs as many entries as the offset can reach.
        for (int i = 0; i < currentWave.SimultaneousDoors; i++)
        {
            ActiveSpawnPoints.Add(SpawnPoints[currentWave.DoorsOpen[DoorOpenOffset]]);
            // The list and the offset grow together and are cleared together, so the entry at
            // DoorOpenOffset is the one just added.
            ActiveSpawnPoints[DoorOpenOffset].GetComponentInChildren<Light>().enabled = true;
            DoorOpenOffset++;
        }
        doorOpeningTimer = currentWave.OpenFrequency;
        if (DoorOpenOffset >= SpawnPoints.Length)
        {
            doorsOpened = true;
        }
    }
}
