/*
 * Switches between the player HUD panel and the skill description panel. Each method shows one and
 * hides the other, so these calls never leave both active.
 */
using UnityEngine;

public class ChangePlayerHUDToDescription : MonoBehaviour
{

    public GameObject playerHUD;
    public GameObject skillDescriptionHUD;

    public void ChangePlayerHUDToDescriptionFunction()
    {
        playerHUD.SetActive(false);
        skillDescriptionHUD.SetActive(true);
    }

    public void ChangeDescriptionToPlayerHUDFunction()
    {
        playerHUD.SetActive(true);
        skillDescriptionHUD.SetActive(false);
    }
}
