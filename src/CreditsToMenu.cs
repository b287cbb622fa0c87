using UnityEngine;
using UnityEngine.SceneManagement;
public class CreditsToMenu : MonoBehaviour
{
    private float timertoReturn;
    public float TimerToReturn = 20;
    // Start is called before the first frame update
    void Start()
    {
        timertoReturn = TimerToReturn;
    }

    // Update is called once per frame
    void Update()
    {
        timertoReturn -= Time.deltaTime;
        // TimerToReturn is copied only in Start, so changing it later has no effect; at zero scene
        // 0 is loaded.
        if (timertoReturn <= 0)
        {
            SceneManager.LoadScene(0);
        }
    }
}
