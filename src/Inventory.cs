using UnityEngine;
using UnityEngine.SceneManagement;

//Inventory will have to count and hold all consumable items for the player, to include health and mana potions
public class Inventory : MonoBehaviour, IDataPersistence
{

    //Health and Mana potions
    public int numOfHealthPotions;
    public int numOfManaPotions;

    //This class uses a singleton to make sure there is one instance of it in the game
    public static Inventory instance { get; private set; }
    /// <summary>
    /// Later copies are not destroyed; instance keeps pointing at the first Inventory.
    /// </summary>
    private void Awake()
    {
        if (instance != null)
        {
            Debug.LogError("Found more than one Inventory in the scene");
            return;
        }
        instance = this;
    }

    //This function loads the health and mana potions persistent variables
    public void LoadData(GameData data)
    {
        // Writes through instance, so a load on any copy lands on the first Inventory.
        Inventory.instance.numOfHealthPotions = data.numOfHpPots;
        Inventory.instance.numOfManaPotions = data.numOfMpPots;

    }

    //This function saves the health and mana potions persistent variables
    public void SaveData(GameData data)
    {
        // Skipped in the main menu so a save made there keeps the stored potion counts.
        if (SceneManager.GetActiveScene().name != "Main Menu")
        {
            data.numOfHpPots = Inventory.instance.numOfHealthPotions;
            data.numOfMpPots = Inventory.instance.numOfManaPotions;
        }

    }
}
