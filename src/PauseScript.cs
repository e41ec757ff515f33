using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class PauseScript : MonoBehaviour
{
    //Canvas for the pause menu
    //This script is tied to the pause menu prefab, however it is its own GameObject.
    //Because of this, this script is the one that finds the pause menu's canvas
    private GameObject pauseMenu;

    private void Update()
    {
        //If the pause menu is not found it tries to relocate it
        if (pauseMenu == null)
        {
            // Looked up every frame until found, since the menu may not exist yet or may have been
            // replaced.
            pauseMenu = GameObject.FindGameObjectWithTag("PauseMenu");
        }

    }
    //What happens when the command is given somehow (either by pressing Escape or from controller)
    private void OnPause()
    {
        if (PauseFunctions.isPaused == true)
        {
            pauseMenu.GetComponent<PauseFunctions>().Unpause();
        }
        else
        {
            pauseMenu.GetComponent<PauseFunctions>().Pause();
        }
    }
}
