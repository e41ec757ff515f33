using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class PlayerMovement : MonoBehaviour
{
    //rawInput is really what moves the player. Along with some animation
    private Vector2 rawInput;
    public static PlayerMovement instance;
    public float moveSpeed = 5f;
    private bool isMoving = false;

    //chance to encounter is the random encounter chance. Is 0 at default
    //Battle prefabs are all the "common" battle prefabs
    //Start of random encouter dialogue
    public int chanceToEncounter;
    public GameObject[] enemyPrefabs;
    public DialogueObject startOfRandomEncounterDialogue;

    private void Start()
    {
        // Started once; the coroutine restarts itself every second.
        StartCoroutine(RandomEncounter());
    }
    private void FixedUpdate()
    {
        Move();
        //isMoving used for boolean expression for moving random encouters. Should encounter when player is moving
        if (rawInput == Vector2.zero || DialogueDisplayer.isDisplaying || PauseFunctions.isPaused)
        {
            isMoving = false;
            return;
        }
        
        isMoving = true;
    }

    //Called in FixedUpdate. Moves the player, duh.
    //This method is ran if all the following booleans are false
    //DialogueDisplayer.isDisplaying, PauseFunctions.isPaused
    //Also uses raw input to move player in respected move direction. 
    //Uses animation to move player up, down, right, and left. Cannot move diagonal
    private void Move()
    {
        if(DialogueDisplayer.isDisplaying == false && PauseFunctions.isPaused == false)
        {
            // Example: moveSpeed 5 with a 0.02 s fixed step moves 0.1 units per step at full
            // input.
            Vector3 moveDir = rawInput * moveSpeed * Time.deltaTime;
            GetComponent<Rigidbody2D>().MovePosition(transform.position + moveDir);

            // Vertical input takes priority over horizontal when choosing the walk animation.
            if(rawInput.y > 0)
            {
                GetComponent<Animator>().SetBool("walkingBackward", true);
                GetComponent<Animator>().SetBool("walkingForward", false);
                GetComponent<Animator>().SetBool("walkingLeft", false);
                GetComponent<Animator>().SetBool("walkingRight", false);
            }
            else if (rawInput.y < 0)
            {
                GetComponent<Animator>().SetBool("walkingForward", true);
                GetComponent<Animator>().SetBool("walkingBackward", false);
                GetComponent<Animator>().SetBool("walkingLeft", false);
                GetComponent<Animator>().SetBool("walkingRight", false);
            }
            else if (rawInput.x > 0)
            {
                // Reached only with y at zero, so this always clears the vertical walk flags.
                if(rawInput.x > rawInput.y)
                {
                    GetComponent<Animator>().SetBool("walkingForward", false);
                    GetComponent<Animator>().SetBool("walkingBackward", false);
                }
                
                GetComponent<Animator>().SetBool("walkingRight", true);
                GetComponent<Animator>().SetBool("walkingLeft", false);
            }
            else if (rawInput.x < 0)
            {
                if (rawInput.x < rawInput.y)
                {
                    GetComponent<Animator>().SetBool("walkingForward", false);
                    GetComponent<Animator>().SetBool("walkingBackward", false);
                }
                
                GetComponent<Animator>().SetBool("walkingLeft", true);
                GetComponent<Animator>().SetBool("walkingRight", false);
            }
            else if (rawInput.y == 0 && rawInput.x == 0)
            {
                GetComponent<Animator>().SetBool("walkingBackward", false);
                GetComponent<Animator>().SetBool("walkingForward", false);
                GetComponent<Animator>().SetBool("walkingLeft", false);
                GetComponent<Animator>().SetBool("walkingRight", false);
            }
        }
    }

    //Set rawInput to the event input, which is W, A, S, or D.
    private void OnMove(InputValue value)
    {
        rawInput = value.Get<Vector2>();
    }

    //Random encounter is called on start. Is looped. Adds 5% every loop if player has left the classroom scene.
    //After adding to the chance to encounter, chech if the chance is less than a number between 0 and 100
    //If so, than 5% can be added but a random encounter will start. If not, than an encounter will not start,
    //but 5% can be added to extend the chance to encouter again.
    //I like the Pokemon system. This one is different.
    private IEnumerator RandomEncounter()
    {
        // The chance only grows once the player has left the classroom and is giving movement
        // input while able to walk: not during a dialogue, nor in battle, where this is disabled.
        if(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStoreInfo>().hasLeftClassroom == true && isMoving == true && enabled && DialogueDisplayer.isDisplaying == false)
        {
            // Example: after 4 moving checks the chance is 20, and Random.Range(0, 100) returns 0
            // to 99, so a roll below 20 triggers, a 20% chance. At 100 or more every roll
            // triggers.
            chanceToEncounter += 5;
            if(Random.Range(0, 100) < chanceToEncounter)
            {
                StartCoroutine(StartRandomEncounter());
            }
        }
        
        // Runs about once a second by restarting itself rather than looping.
        yield return new WaitForSeconds(1f);
        StartCoroutine(RandomEncounter());
    }

    //Starts the random encounter and resets the chance to 0. Fun though, to the player, its always random.
    private IEnumerator StartRandomEncounter()
    {
        // Requires an object tagged SmallDialogue.
        GameObject.FindGameObjectWithTag("SmallDialogue").GetComponent<DialogueDisplayer>().DisplaySmallDialogue(startOfRandomEncounterDialogue);
        yield return new WaitUntil(() => DialogueDisplayer.isDisplaying == false);
        // enemyPrefabs needs at least one entry; the exclusive upper bound lets any index be
        // picked.
        PlayerInteraction.instance.enemyBattlePrefab = enemyPrefabs[Random.Range(0, enemyPrefabs.Length)];
        // Saved before BattleScene replaces the current scene.
        DataPersistenceManager.instance.SaveGame();
        // Resets the chance to zero once the battle has been chosen.
        chanceToEncounter = 0;
        isMoving = false;
        SceneManager.LoadScene("BattleScene");
    }
}
