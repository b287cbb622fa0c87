using UnityEngine;

/// <summary>
/// 
///  DoorsOpen utilitza la sintaxi d'un array d'ints per quedar-se amb quines portes ha d'obrir
///  
///  SimultaneousDoors, indica quantes portes han d'obrir-se alhora
///  
///  OpenFrequency, temps que passa entre l'obertura de diverses portes
///  enemySpawnF, indica quanta diferencia hi ha de cada enemic que ix
/// </summary>

public class WaveConfiguration{
    /// <summary>
    /// These values index EnemySpawner.SpawnPoints, listed in opening order.
    /// </summary>
    public int[] DoorsOpen;
    public int SimultaneousDoors;
    public float OpenFrequency;
    public float WaveDuration;
    /// <summary>
    /// This is the number of seconds between two enemy spawns while at least one door is lit.
    /// </summary>
    public float EnemySpawnFrequency;

    public WaveConfiguration( int[] doorsOpen, int simultaneousDoors,float openFrequency, float waveDuration, float enemySpawnFrequency)
    {
        // The array is stored by reference, not copied.
        DoorsOpen = doorsOpen;
        SimultaneousDoors = simultaneousDoors;
        OpenFrequency = openFrequency;
        WaveDuration = waveDuration;
        EnemySpawnFrequency = enemySpawnFrequency;
    }
}
