using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using TMPro;

//Player script
public class PlayerInteraction : MonoBehaviour, IDataPersistence
{
    private bool pressedInteraction = false;
    //Used to check if player pressed interaction in an area they can actually interact in
    private bool inInteractableArea = false;
    //Singleton for enemyBattlePrefab. Used to transfer data to BattleScene object, which has the BattleSystem script
    public static PlayerInteraction instance;
    public GameObject floatingText;

    //Used to know which battle to start. Is set by NPC interactable when player interacts with an object,
    //enemy will have its own interactable components such as battle file. Sets enemyBattlePrefab to the battle that
    //has been set by player. Is transfered to battle scene when that is loaded
    //(SO MAKE SURE TO SET THE CORRECT PREFAB BY INTERACTING WITH AN OBJECT BEFORE INTERACTING WITH NEXT OBJECT IN THE SAME SCENE)
    public GameObject enemyBattlePrefab;
    //Used to set which battle to trigger if the player gets attacked. Set elsewhere
    public GameObject profBattlePrefab;
    //Used to set which battle to trigger if the player gets attacked. Set elsewhere
    public GameObject meatheadBattlePrefab;

    //Allows for upping encounter chances after scene transistion. Used in PlayerMovement
    public bool isInProfessorsOffice;

    //help with setting correct enemies
    public bool isFightingProf;
    public bool isFightingMeathead;

    //dialogue for when the player leaves the classroom (tutorial)
    public DialogueObject leftClassroomDialgue;

    private void Awake()
    {
        //If not called yet by another script, sets instance to this instance
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Update()
    {
        // Back in SampleScene with no dialogue open, the story-fight flags are cleared so the next
        // battle uses enemyBattlePrefab.
        if (SceneManager.GetActiveScene().name == "SampleScene" && DialogueDisplayer.isDisplaying == false)
        {
            isFightingMeathead = false;
            isFightingProf = false;
        }
    }

    //Event handling for if a new scene is loaded. Used to set the battle correctly for the player if scene loaded is fight scene
    private void OnEnable()
    {
        // Paired with OnDisable so a disabled or destroyed player stops receiving scene-load
        // events.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }
    //just in case
    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    //Always called when a scene is loaded, so we check if the scene is a Battle scene. If so, we tell
    //the battle system what to load
    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "BattleScene")
        {
            // Story-fight flags override any prefab chosen earlier; Prof wins if both are set.
            if (isFightingProf == true)
            {
                enemyBattlePrefab = profBattlePrefab;
            }
            else if (isFightingMeathead == true)
            {
                enemyBattlePrefab = meatheadBattlePrefab;
            }

            // With no prefab chosen, the battle system keeps the enemyPrefab it already has.
            if (enemyBattlePrefab != null)
            {
                // Requires an object tagged Battle System in the loaded battle scene.
                GameObject.FindGameObjectWithTag("Battle System").GetComponent<BattleSystem>().enemyPrefab = enemyBattlePrefab;
            }
        }
    }

    //If in an interactable area, activate the interactable and check if interactable button is pressed
    private IEnumerator OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Interactable")
        {
            inInteractableArea = true;
            if (pressedInteraction == true && DialogueDisplayer.isDisplaying == false && PauseFunctions.isPaused == false)
            {
                //These ifs are rough. It sets the fight to the correct person for them to fight after the player
                //presses interact.
                if (other.GetComponent<Interaction>().id == "Professor")
                {
                    isFightingProf = true;
                }
                else if (other.GetComponent<Interaction>().id == "Meathead")
                {
                    isFightingMeathead = true;
                }
                else
                {
                    // Any other interactable clears both flags so an earlier story fight is not
                    // reused.
                    isFightingMeathead = false;
                    isFightingProf = false;
                }

                other.GetComponent<Interaction>().StartInteract();

                yield return new WaitUntil(() => DialogueDisplayer.isDisplaying == false);

               
                pressedInteraction = false;
            }

        }
        else if (other.tag == "HealthPot")
        {
            inInteractableArea = true;
            if (pressedInteraction == true && DialogueDisplayer.isDisplaying == false && PauseFunctions.isPaused == false)
            {
                other.GetComponent<HealthPot>().Collect();
                pressedInteraction = false;
            }
        }
        else if (other.tag == "Door")
        {
            inInteractableArea = true;
            if (pressedInteraction == true && DialogueDisplayer.isDisplaying == false && PauseFunctions.isPaused == false)
            {
                
                // The player moves first; the tutorial dialogue then plays the first time any door
                // is used.
                SceneManagement.instance.Move(other.GetComponent<DoorScript>().doorBools);
                pressedInteraction = false;
                if(gameObject.GetComponent<PlayerStoreInfo>().hasLeftClassroom == false)
                {
                    GameObject.FindGameObjectWithTag("BigDialogue").GetComponent<DialogueDisplayer>().DisplayBigDialogue(leftClassroomDialgue);
                    yield return new WaitUntil(() => DialogueDisplayer.isDisplaying == false);
                    // Set only once the dialogue closes; random encounters start counting only
                    // after this flag is true.
                    gameObject.GetComponent<PlayerStoreInfo>().hasLeftClassroom = true;
                }
            }

        }
        else if (other.tag == "GivesHPPot")
        {
            inInteractableArea = true;
            if (pressedInteraction == true && DialogueDisplayer.isDisplaying == false && PauseFunctions.isPaused == false)
            {
                other.GetComponent<Interaction>().StartInteract();
                yield return new WaitUntil(() => DialogueDisplayer.isDisplaying == false);
                pressedInteraction = false;
            }
        }
    }

    //if not in an interactable area, than the pressed interaction button does nothing. Also destroy floating text if it exists
    //and change music if leave professor's office
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Interactable")
        {
            inInteractableArea = false;
        }
        else if (other.tag == "HealthPot")
        {
            inInteractableArea = false;
        }
        else if (other.tag == "Door")
        {
           
            inInteractableArea = false;
            // Removes the "Press F to leave" prompt created in OnTriggerEnter2D.
            Destroy(GetComponentInChildren<FloatingText>().gameObject);
           
        }
        else if (other.tag == "ProfessorOffice")
        {
            // Leaving the office trigger switches back to overworld music and clears the saved
            // office flag.
            SceneManagement.instance.changeClipOverworld();
            isInProfessorsOffice = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "ProfessorOffice")
        {
            SceneManagement.instance.changeClipOffice();
            isInProfessorsOffice = true;
        }
        else if (other.tag == "Door")
        {
            // The prompt is a child of the player, which is where the Door exit branch looks for
            // it.
            Instantiate(floatingText, transform.position + new Vector3(0, 1, 0), Quaternion.identity, transform).GetComponent<TMP_Text>().text = "Press F to leave";
        }
    }

    //Checks if the player has pressed the interactable button
    private void OnInteract()
    {
        // Presses outside an interactable area or while paused are dropped, not queued.
        if (inInteractableArea == true && PauseFunctions.isPaused == false)
        {
            pressedInteraction = true;
        }
    }

    //Loads the bool for if the player is in the professor's office. Used for triggering fights and knowing which music to play
    public void LoadData(GameData data)
    {
        this.isFightingProf = data.isFightingProf;
        this.isFightingMeathead = data.isFightingMeathead;
        this.isInProfessorsOffice = data.isInProfessorsOffice;
    }

    //Saves the bool for if the player is in the professor's office. Used for triggering fights and knowing which music to play
    public void SaveData(GameData data)
    {
        // Skipped in the main menu so a save made there keeps the stored fight and office flags.
        if (SceneManager.GetActiveScene().name != "Main Menu")
        {
            data.isFightingProf = this.isFightingProf;
            data.isFightingMeathead = this.isFightingMeathead;
            data.isInProfessorsOffice = this.isInProfessorsOffice;
        }
    }
}
