using UnityEngine;
using UnityEngine.SceneManagement;

//It is different from PlayerScript in that it doesn't affect the player (like position) at all.
//It is just a set of fields representing game progress.
public class PlayerStoreInfo : MonoBehaviour, IDataPersistence
{
    public bool hasLeftClassroom;

    public void LoadData(GameData data) //For loading in these fields from the game state.
    {
        hasLeftClassroom = data.hasLeftClassroom;
    }

    public void SaveData(GameData data) //For saving these fields into the actual game state.
    {
        // On the Main Menu the stored flag is left as it was, so the menu never overwrites saved
        // progress.
        if (SceneManager.GetActiveScene().name != "Main Menu")
        {
            data.hasLeftClassroom = this.hasLeftClassroom;
        }
    }
}
