/*
 * Runs the main menu. Horizontal input moves a highlight across three button materials by lighting
 * the selected one's emission, and the first joystick button acts on the selection. The first two
 * choices start a fade to black and load scene 1 or 2 once the fade is opaque. The third choice
 * quits.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public Material Play;
    public Material Options;
    public Material Exit;
    public bool playButton;
    public bool optionButton;
    public bool exitButton;
    private List<Material> activeButtons;
    private int index = 0;
    private float timer;
    private float CD = 0.2f;
    public Image FadePanel;
    private Color ColorWithAlpha;
    private bool sceneChanging = false;

    // Start is called before the first frame update
    void Start()
    {
        playButton = true;
        optionButton = false;
        exitButton = false;
        ColorWithAlpha = Color.black;
        ColorWithAlpha.a = 0;
        // Time.timeScale carries across scene loads, and PlayerController sets it to 0 on game
        // over. Restoring it here keeps the deltaTime-driven fade and input cooldown moving.
        Time.timeScale = 1;
        index = 0;

        activeButtons = new List<Material>();
        activeButtons.Add(Play);
        activeButtons.Add(Options);
        activeButtons.Add(Exit);


        foreach (var item in activeButtons)
        {
            item.SetColor("_EmissionColor", Color.black);

        }

    }

    // Update is called once per frame
    void Update()
    {
        if (sceneChanging)
        {
            // Alpha rises by one per second, so the fade lasts about a second before the scene
            // loads.
            ColorWithAlpha.a += Time.deltaTime;
        }
        FadePanel.color = ColorWithAlpha;

        timer -= Time.deltaTime;
        if (Input.GetAxisRaw("Horizontal") > 0 && timer <= 0 && !sceneChanging)
        {
            index++;
            // CD makes a held stick move one button every 0.2 s instead of every frame.
            timer = CD;
            if (index >= activeButtons.Count)
                index = 0;
            foreach (var item in activeButtons)
            {
                item.SetColor("_EmissionColor", Color.black);

            }
        }
        else if (Input.GetAxisRaw("Horizontal") < 0 && timer <= 0 && !sceneChanging)
        {
            index--;
            timer = CD;
            // Wraps around to the last of the three buttons.
            if (index < 0)
                index = 2;
            foreach (var item in activeButtons)
            {
                item.SetColor("_EmissionColor", Color.black);

            }
        }
        if (Input.GetKeyDown(KeyCode.Joystick1Button0))
        {
            if (index == 0)
                sceneChanging = true;
            if (index == 1)
                sceneChanging = true;
            if (index == 2)
                Application.Quit();
        }

        if (sceneChanging && ColorWithAlpha.a >= 1 && index == 0)
        {
            SceneManager.LoadScene(1);
        }
        if (sceneChanging && ColorWithAlpha.a >= 1 && index == 1)
        {
            SceneManager.LoadScene(2);
        }

        // A move sets every emission to black first, so after this line only the selected button
        // glows.
        activeButtons.ElementAt(index).SetColor("_EmissionColor", Color.white);
    }

}
