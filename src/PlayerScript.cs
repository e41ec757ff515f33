using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.InputSystem;

public class PlayerScript : MonoBehaviour, IDataPersistence
{
    public static PlayerScript instance;
    public DialogueObject startOfGameDialogue; //Add an event in the editor containing the start of game dialogue.

    /// <summary>
    /// Only the first PlayerScript becomes instance; later ones keep running but are never reached
    /// through it.
    /// </summary>
    void Awake()
    {
        if (instance == null) //Singleton class declared.
        {
            instance = this;
        }
    }

    /// <summary>
    /// The component state is reapplied every frame, so toggling these elsewhere lasts only until
    /// the next Update. Scene names must match exactly.
    /// </summary>
    void Update() //Every render cycle, turn off some key components of player on Main Menu. 
    {
        if (SceneManager.GetActiveScene().name == "Main Menu") //Player can't exist on Main Menu. Keeps interfering.
        {
            gameObject.GetComponent<SpriteRenderer>().enabled = false; //Turn off sprite rendering.
            gameObject.GetComponent<PlayerInput>().enabled = false; //Turn off new player input asset.
            gameObject.GetComponentInChildren<AudioListener>().enabled = false;
            gameObject.GetComponentInChildren<Camera>().enabled = false;
        }
        else if (SceneManager.GetActiveScene().name == "BattleScene") //Player can't see the battle scene.
        {
            // In battle the PlayerInput stays active while PlayerMovement is off, so the player
            // cannot walk.
            if (gameObject.GetComponent<PlayerInput>().enabled == false)
            {
                gameObject.GetComponent<PlayerInput>().enabled = true; //Reenable the PlayerInput for battle.
            }

            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            gameObject.GetComponent<PlayerMovement>().enabled = false;
            gameObject.GetComponentInChildren<AudioListener>().enabled = false;
            gameObject.GetComponentInChildren<Camera>().enabled = false;
        }
        else //In all other scenes, turn stuff back on.
        {
            gameObject.GetComponent<SpriteRenderer>().enabled = true;
            gameObject.GetComponent<PlayerMovement>().enabled = true;
            gameObject.GetComponent<PlayerInput>().enabled = true;
            gameObject.GetComponentInChildren<AudioListener>().enabled = true;
            gameObject.GetComponentInChildren<Camera>().enabled = true;
        }
    }

    //Load/save player position. Needed for after a battle, a map is loaded where the player starts in a new place, so encapsulating
    //all in a save class helps make loading in new worlds uniform.
    public void LoadData(GameData data)
    {
        // Writes to the singleton, not necessarily this object.
        instance.transform.position = data.playerPosition;
    }

    public void SaveData(GameData data)
    {
        if (SceneManager.GetActiveScene().name != "Main Menu") //Player still has position in Main Menu, but it messes up saved pos.
        {
            data.playerPosition = instance.transform.position;
        }
    }

    public void MovePlayer(Vector3 movement)
    {
        // The argument is the destination, not an offset. Throws if no object is tagged "Player".
        GameObject.FindGameObjectWithTag("Player").transform.position = movement;
    }
}
