/*
 * Teleports the player between the classroom, hallway and office doors and switches the background
 * music. Move reads the flags on a DoorObject and sends the player to the paired door through
 * PlayerScript. The office opens only once the meathead is recorded as defeated; otherwise a small
 * dialogue explains why. Each music method replaces the audio clip and restarts playback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManagement : MonoBehaviour
{

    public static SceneManagement instance;
    [Header("GameObjects for each door")]
    [SerializeField] private GameObject doorToHallwayFromClassroom;
    [SerializeField] private GameObject doorToHallwayFromOffice;
    [SerializeField] private GameObject doorToClassroom;
    [SerializeField] private GameObject doorToOffice;

    [Header("Audio Clips")]
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip mainOverworld;
    [SerializeField] private AudioClip spookyOffice;

    public Vector3 newPos;
    public DialogueDisplayer diaglogue;
    public DialogueObject hasNotDefeatedMeathead;
 
    private void Awake()
    {
        // Only the first instance registers itself; a later one stays alive but cannot be reached
        // through instance.
        if (instance == null)
        {
            instance = this;
        }
    }

    //change music to overworld music
    public void changeClipOverworld()
    {
        audioSource.clip = mainOverworld;
        audioSource.Play();
    }
    //change music to office music
    public void changeClipOffice()
    {
        audioSource.clip = spookyOffice;
        audioSource.Play();
    }

    //moves the player to exact opposite door based on the GameObjects provided
    public void Move(DoorObject doorBools)
    {
        //If the correct door boolean is true, move the player to its corresponding door
        if(doorBools.doorToHallwayFromClassroom == true)
        {
            // Each flag is checked separately, so a DoorObject with several flags set moves the
            // player several times and ends at the last door it moved to.
            newPos = doorToClassroom.transform.position;
            PlayerScript.instance.MovePlayer(newPos);
        }
        if(doorBools.hallwayToClassroomDoor == true)
        {
            newPos = doorToHallwayFromClassroom.transform.position;
            PlayerScript.instance.MovePlayer(newPos);
        }
        if (doorBools.hallwayToOfficeDoor == true)
        {
            if(DataPersistenceManager.instance.getMeatheadAsDefeated() == true)
            {
                newPos = doorToHallwayFromOffice.transform.position;
                PlayerScript.instance.MovePlayer(newPos);
            }
            else
            {
                // Skipped while a dialogue is showing or the game is paused, so the refusal
                // message never opens over another dialogue.
                if (DialogueDisplayer.isDisplaying == false && PauseFunctions.isPaused == false)
                {
                    diaglogue.DisplaySmallDialogue(hasNotDefeatedMeathead);
                }
            }

        }
        if(doorBools.doorToHallwayFromOffice == true)
        {
            newPos = doorToOffice.transform.position;
            PlayerScript.instance.MovePlayer(newPos);
        }
        
    }

}
