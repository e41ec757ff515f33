using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseFunctions : MonoBehaviour
{
    public Canvas pauseMenu;
    //Will be used to stop the entire game in different scripts when true. Check in update
    public static bool isPaused;
    public GameObject quitGamePopUp;

    public static PauseFunctions instance;

    private void Awake()
    {
        // Requires an object tagged PauseMenu with a Canvas when this wakes.
        pauseMenu = GameObject.FindGameObjectWithTag("PauseMenu").GetComponent<Canvas>();
    }

    private void Update()
    {
        if (pauseMenu == null)
        {
            // Looked up again if the reference is lost, such as after a scene load.
            pauseMenu = GameObject.FindGameObjectWithTag("PauseMenu").GetComponent<Canvas>();
        }
        if (quitGamePopUp == null)
        {
            // Tag lookups only find active objects, so the pop-up has to be active when it is
            // first found.
            quitGamePopUp = GameObject.FindGameObjectWithTag("QuitGamePopUp");
        }
        // While unpaused, the quit confirmation is forced hidden every frame.
        if (quitGamePopUp != null && (isPaused == false))
        {
            quitGamePopUp.SetActive(false);
        }

        
    }

    //The game wants confirmation if the player wants to quit the game
    public void QuitGame()
    {
        quitGamePopUp.SetActive(true);
    }

    //Save the game. Will save persistent variables in each script
    public void SaveGame()
    {
        DataPersistenceManager.instance.SaveGame();
    }

    //Load the game. Will load persistent variables in each script and
    //disable the pause canvas
    public void LoadGame()
    {
        // Cleared before the reload because the static flag would otherwise carry over into the
        // loaded scene.
        isPaused = false;
        pauseMenu.enabled = false;
        DataPersistenceManager.instance.LoadGameScene();
    }

    //Confirmation button for if the player wants to quit the game. Yes functionality
    public void QuitGameYes()
    {
        // Cleared before leaving, since the static flag would otherwise keep the next session
        // paused.
        isPaused = false;
        pauseMenu.enabled = false;
        SceneManager.LoadScene("Main Menu");
    }

    //Confirmation button for if the player wants to quit the game. No functionality
    public void QuitGameNo()
    {
        quitGamePopUp.SetActive(false);
    }

    //Enables the pause menu
    public void Pause()
    {
        pauseMenu.enabled = true;
        isPaused = true;
    }

    //Disables the pause menu
    public void Unpause()
    {
        pauseMenu.enabled = false;
        quitGamePopUp.SetActive(false);
        isPaused = false;
    }
}
