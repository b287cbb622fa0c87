/*
 * Spawns a PowerUpStun copy at the world origin every 25 seconds, the first one 25 seconds after
 * Start.
 */
using UnityEngine;

public class PowerUpController : MonoBehaviour
{
    public GameObject PowerUpStun;
    private GameObject player;
    private float stunPowerUpTimer;
    private float stunPowerUpCD = 25;
    void Start()
    {
        stunPowerUpTimer = stunPowerUpCD;
        player = GameObject.FindGameObjectWithTag("Player");
    }


    void Update()
    {
        stunPowerUpTimer -= Time.deltaTime;
        if (stunPowerUpTimer <= 0)
        {
            SpawnPowerUps();
            stunPowerUpTimer = stunPowerUpCD;
        }
    }

    void SpawnPowerUps()
    {
        Instantiate(PowerUpStun, Vector3.zero, Quaternion.identity);
    }
}
