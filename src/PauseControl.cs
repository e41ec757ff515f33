using UnityEngine;

public class PauseControl : MonoBehaviour
{
    public static bool gameIsPaused = false;    

    // Update is called once per frame

    private void Update()
    {
        // Follows the pause menu, so Escape, Resume, Load and Quit all stop or restart game time.
        if (gameIsPaused != PauseFunctions.isPaused)
        {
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
