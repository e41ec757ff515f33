using UnityEngine;

public class PauseControl : MonoBehaviour
{
    public static bool gameIsPaused = false;    

    // Update is called once per frame

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles, so pressing it twice resumes.
            gameIsPaused = !gameIsPaused;

            PauseGame();
        }
    }

    private void PauseGame()
    {
        if (gameIsPaused)
        {
            // A time scale of zero stops scaled time; unscaled time and Update still run.
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }


}
