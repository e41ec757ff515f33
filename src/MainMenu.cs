/*
 * Drives the main menu buttons. All buttons start disabled for three seconds and are then enabled,
 * with Continue turned back off when no save exists. New Game creates fresh data, saves it and
 * loads the game scene, while Continue saves and then loads it. Each choice disables the buttons
 * first, so no second click lands while the scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    [Header("Menu Buttons")]
    [SerializeField] private Button newGameButton;
    [SerializeField] private Button continueGameButton;
    [SerializeField] private Button quitGameButton;

    
    private IEnumerator Start()
    {
        DisableMenuButtons();
        yield return new WaitForSeconds(3.0f);
        EnableMenuButtons();

        // This runs after EnableMenuButtons, so it has the final say on Continue's state.
        if (!DataPersistenceManager.instance.HasGameData())
        {
            continueGameButton.interactable = false;
        }

    }

    public void OnNewGameClicked()
    {
        DisableMenuButtons();
        DataPersistenceManager.instance.NewGame();
        DataPersistenceManager.instance.SaveGame();
        DataPersistenceManager.instance.LoadGameScene();

    }

    public void OnContinueGameClicked()
    {
        DisableMenuButtons();
        DataPersistenceManager.instance.SaveGame();
        DataPersistenceManager.instance.LoadGameScene();
    }

    public void OnQuitGameClicked()
    {
        Application.Quit();
    }

    private void DisableMenuButtons()
    {
        newGameButton.interactable = false;
        continueGameButton.interactable = false;
        quitGameButton.interactable = false;
    }

    private void EnableMenuButtons()
    {
        newGameButton.interactable = true;
        continueGameButton.interactable = true;
        quitGameButton.interactable = true;
    }
}
