/*
 * Writes the active scene's build index into the save data, except while on the "Main Menu" scene;
 * loading restores nothing here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManagerScript : MonoBehaviour, IDataPersistence
{
    public void LoadData(GameData data)
    {
    }

    public void SaveData(GameData data)
    {
        if (SceneManager.GetActiveScene().name != "Main Menu")
        {
            data.sceneLevel = SceneManager.GetActiveScene().buildIndex;
        }
    }
}
