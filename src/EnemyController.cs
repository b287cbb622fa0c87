/*
 * Drives one enemy. Each frame it moves along its facing toward the Player-tagged object, stays
 * still while a stun countdown runs, and reacts to triggers from the player and from waves.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{

    public GameObject Player;
    private float speed;
    public float StartSpeed;
    private float stunTimer;
    private float stunDuration = 2;
    public GameObject ExplosionPF;

    private void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        // Speed is still 0 here, so starting the countdown holds each new enemy in place for
        // stunDuration (2 s) before WakeUp first gives it StartSpeed.
        stunTimer = stunDuration;
    }

    private void Update()
    {
        transform.position += transform.forward * speed * Time.deltaTime;
        transform.LookAt(Player.transform.position);

        if (stunTimer <= 0)
        {
            // Once the timer is spent this runs every frame, so speed keeps being reset to
            // StartSpeed until the next Stun.
            WakeUp();
        }
        else
        {
            stunTimer -= Time.deltaTime;
        }
    }



    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerController>().Lifes--;
            DestroyEffects();

        }
        else if (other.CompareTag("Wave"))
        {
            var wave = other.GetComponent<WaveTest>();
            // Only a wave whose ColorName equals this enemy's tag destroys it. Stun-tagged waves
            // take the branch below instead.
            if (wave.ColorName.Equals(tag))
            {
                DestroyEffects();
            }
        }
        else if (other.CompareTag("Stun"))
        {
            Stun();
        }
    }

    private void Stun()
    {
        GetComponent<Animator>().SetBool("Stun",true);
        speed = 0;
        stunTimer = stunDuration;
    }

    private void WakeUp()
    {
        speed = StartSpeed;
        GetComponent<Animator>().SetBool("Stun", false);
    }
    private void DestroyEffects()
    {
        Instantiate(ExplosionPF, transform.position, Quaternion.identity);
        // Score is awarded on every destruction, including contact with the player.
        PlayerController.Score += 10;
        Destroy(gameObject);
    }
}
