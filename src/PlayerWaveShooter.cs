/*
 * Fires coloured waves from the player. Three joystick buttons shoot red, blue or yellow; each
 * shot adds 30 heat to TurretSlider and starts a cooldown. A fourth button repeats the last
 * coloured shot. PulseSlider fires a white wave by itself when it fills, and a PowerUpStun pickup
 * fires a long-lived stun wave. WaveFire hands the color and colorName fields to the spawned
 * WaveTest, so callers set them before the call, and it resets them afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerWaveShooter : MonoBehaviour
{
    public Slider PulseSlider;
    public GameObject WavePF;
    public float ChargeSpeed;
    private Color color;
    private string colorName;
    public Camera mainCamera;
    public Slider TurretSlider;
    public float turretRefreshSpeed;
    private bool canShoot;
    public float ShootCooldown;
    private float shootCooldown;
    private bool shootCD;
    private float fieldOfViewTimer;
    public float FieldOfViewCD = .3f;


    private bool red = false;
    private bool yellow = false;
    private bool blue = false;

    void Start()
    {
        PulseSlider.maxValue = 100;
        PulseSlider.value = 0;

        TurretSlider.maxValue = 100;
        TurretSlider.value = 0;

        color = Color.white;
        colorName = "White";

        shootCooldown = ShootCooldown;
        fieldOfViewTimer = FieldOfViewCD;
    }

    void Update()
    {
        fieldOfViewTimer -= Time.deltaTime;
        if(fieldOfViewTimer <= 0)
        {
            fieldOfViewTimer = FieldOfViewCD;
            // Every FieldOfViewCD seconds the view is pulled 0.2 lower, while CameraFocus eases it
            // back toward 55 each frame, which gives a small periodic pulse.
            mainCamera.fieldOfView -= .2f;
        }


        CameraFocus();

        PulseCharger();
               
        Debug.Log(shootCD);
        shootCooldown -= Time.deltaTime;
        if(shootCooldown <= 0)
        {
            shootCD = false;
        }

        if(TurretSlider.value > 0)
            TurretSlider.value -= Time.deltaTime * turretRefreshSpeed;
        // Heat has hysteresis: shooting locks at 99 or more and unlocks only when the slider has
        // drained to 0. Example: three quick shots reach 90 and still allow a fourth, which pushes
        // the slider to its maximum of 100 and locks shooting until it drains.
        if(TurretSlider.value >= 99)
        {
            canShoot = false;

        }else if(TurretSlider.value <= 0)
        {
            canShoot = true;
        }


        if (Input.GetKeyDown(KeyCode.Joystick1Button1) && canShoot && !shootCD)
        {
            color = Color.red;
            colorName = "Red";
            TurretSlider.value += 30;
            shootCD = true;
            shootCooldown = ShootCooldown;
            WaveFire(color, 1);
            red = true;
        }
        else if (Input.GetKeyDown(KeyCode.JoystickButton2) && canShoot && !shootCD)
        {
            color = Color.cyan;
            colorName = "Blue";
            TurretSlider.value += 30;
            shootCD = true;
            shootCooldown = ShootCooldown;
            WaveFire(color,1);
            blue = true;
        }
        else if (Input.GetKeyDown(KeyCode.JoystickButton3) && canShoot && !shootCD)
        {
            color = Color.yellow;
            colorName = "Yellow";
            TurretSlider.value += 30;
            shootCD = true;
            shootCooldown = ShootCooldown;
            WaveFire(color, 1);
            yellow = true;
        }

        
        // This repeat skips canShoot, the cooldown and the heat. WaveFire resets the flags, so it
        // works once per coloured shot, and an automatic pulse in between also clears them.
        if (Input.GetKeyDown(KeyCode.JoystickButton4))
            if (yellow || red || blue)
            {
                // The flags are set after WaveFire's reset, so they keep the last colour shot.
                color = red ? Color.red : blue ? Color.cyan : Color.yellow;
                colorName = red ? "Red" : blue ? "Blue" : "Yellow";
                WaveFire( color, 1);
            }
        
    }

    private void CameraFocus()
    {
            // With t = deltaTime*5, each frame closes that fraction of the gap to 55.
            mainCamera.fieldOfView = Mathf.Lerp(mainCamera.fieldOfView, 55, Time.deltaTime * 5);
    }

    void GainCharge()
    {

    }

    void PulseCharger()
    {

        PulseSlider.value += ChargeSpeed * Time.deltaTime;
        if (PulseSlider.value >= 100)
        {
            WaveFire(Color.white, 1);
            GainCharge();
            PulseSlider.value = 0;
        }
    }

    private void ResetColor()
    {
        red = false;
        blue = false;
        yellow = false;
        // Clearing PulseSlider here makes every shot restart the automatic pulse charge.
        PulseSlider.value = 0;
        color = Color.white;
        colorName = "White";
    }

    void WaveFire(Color waveColor,float deadTime)
    {
        var wave = Instantiate(WavePF, transform.position, Quaternion.identity);
        
        wave.GetComponent<WaveTest>().WaveColor = color;
        wave.GetComponent<WaveTest>().DeadTime = deadTime;
        wave.GetComponent<WaveTest>().ColorName = colorName;
        // Only StunWave's 3 s lifetime passes this test. The Stun tag makes EnemyController stun
        // the enemy instead of testing its colour.
        if (deadTime > 1.5f)
        {
            wave.tag = "Stun";
        }
        ResetColor();
    }
    private void StunWave()
    {
        color = new Color(1, .6f, 0);
        WaveFire(color, 3);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("PowerUpStun"))
        {
            StunWave();
            Destroy(other.gameObject);
        }
    }

}
