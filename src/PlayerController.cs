using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public float speed = 6.0F;
    private Vector3 moveDirection = Vector3.zero;
    public int limitArea;
    private CharacterController controller;
    private Vector3 startPosition = Vector3.zero;
    private Vector3 lastPosition = Vector3.zero;
    public int Lifes = 3;

    public GameObject Life1;
    public GameObject Life2;
    public GameObject Life3;
    
    /// <summary>
    /// Score is static so enemies can add to it directly. Start resets it because statics survive
    /// scene reloads.
    /// </summary>
    public static int Score = 0;
    public Text ScoreValue;


    public GameObject GameOverPanel;

    private bool gameOver = false;

    void Start()
    {
        controller = GetComponent<CharacterController>();
        // GameOver freezes time, and a retry reloads this scene, so time is restored here.
        Time.timeScale = 1;
        Score = 0;
    }

    void Update()
    {
        Move();
        ScoreValue.text = Score.ToString();

        // EnemyController decrements Lifes directly, and the icons are hidden by value here each
        // frame.
        if(Lifes <= 0)
        {
            Life1.SetActive(false);
            GameOver();
        }
        if(Lifes <= 2)
        {
            Life3.SetActive(false);
        }
        if(Lifes <= 1)
        {
            Life2.SetActive(false);
        }

        // Update and GetKeyDown still run at timeScale 0, so retry (button 0) and menu (button 3)
        // work on the game over screen.
        if (gameOver)
        {
            if (Input.GetKeyDown(KeyCode.Joystick1Button0))
            {
                SceneManager.LoadScene(1);
            }
            if (Input.GetKeyDown(KeyCode.Joystick1Button3))
            {
                SceneManager.LoadScene(0);
            }
        }

    }

    private void GameOver()
    {
        Time.timeScale = 0;
        gameOver = true;
        GameOverPanel.SetActive(true);
    }

    void Move()
    {
        // @parameters: Input.GetAxis("Horizontal") for touching the keys/joystick buttons left/right, and Input.GetAxis  ("Vertical")
        // to get the keys/joystick buttons Up and Down
        moveDirection = new Vector3(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxisRaw("Vertical"));

        // Input is turned into world space using the player's rotation before speed is applied.
        moveDirection = transform.TransformDirection(moveDirection);

        // Multiply the direction by speed to make the Player move faster
        moveDirection *= speed;

        // Check the distance between Player current position and Start/ Origin position, and to check if is greather then limit area
        if (Vector3.Distance(startPosition, transform.position) > limitArea)
        {
            Debug.Log("Ets al límit del moviment");
            // Then The Player can go to position if his position is less then the limit area, and you can't walk around in the
            // map
            transform.position = lastPosition;
        }
        else
        {
            lastPosition = transform.position;
            controller.Move(moveDirection * Time.deltaTime);
        }
    }

}
