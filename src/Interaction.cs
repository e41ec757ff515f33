/*
 * Runs this object's dialogue in either the small or the big dialogue displayer, which Awake finds
 * by tag, and can start a battle afterward. StartInteract runs Interact as a coroutine. Interact
 * waits until DialogueDisplayer.isDisplaying turns false, then passes battlePrefab to
 * PlayerInteraction, saves and loads BattleScene. When the Player enters the trigger, floating
 * text is spawned as a child; when the Player leaves, that text is removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Interaction : MonoBehaviour
{
    public string id;
    public GameObject floatingText;
    public bool smallInteraction = false;
    public bool bigInteraction = false;

    [Header("Fight Stuff (Leave default if interaction does not trigger a fight)")]
    public bool triggerFight = false;
    public GameObject battlePrefab;

    [Header("Set of dialogue that is ran through")]
    public DialogueObject setOfDialogue;

    //This is the dialogue prefab that when called in the scene runs the set of dialogue
    public GameObject dialogue;

    //This is used to find the sure dialogue prefab. Is tag dependent
    private void Awake()
    {
        // If both flags are set, small wins; if neither is set, dialogue keeps whatever the
        // Inspector assigned.
        if (smallInteraction == true)
        {
            dialogue = GameObject.FindGameObjectWithTag("SmallDialogue");
        }
        else if (bigInteraction == true)
        {
            dialogue = GameObject.FindGameObjectWithTag("BigDialogue");
        }

    }

    public IEnumerator Interact()
    {
        if (smallInteraction == true)
        {
            dialogue.GetComponent<DialogueDisplayer>().DisplaySmallDialogue(setOfDialogue);
            // An object tagged GivesHPPot must also carry a HealthPotClassmateScript; the potion
            // is granted as the dialogue opens, not after it closes.
            if (this.gameObject.tag == "GivesHPPot")
            {
                this.GetComponent<HealthPotClassmateScript>().GiveHPPot();
            }

            yield return new WaitUntil(() => DialogueDisplayer.isDisplaying == false);
            if (triggerFight == true)
            {
                PlayerInteraction.instance.enemyBattlePrefab = battlePrefab;
                // The prefab is set before saving and loading BattleScene, where PlayerInteraction
                // hands it to the battle system when the scene loads.
                DataPersistenceManager.instance.SaveGame();
                SceneManager.LoadScene("BattleScene");
            }

        }
        else if (bigInteraction == true)
        {
            dialogue.GetComponent<DialogueDisplayer>().DisplayBigDialogue(setOfDialogue);
            yield return new WaitUntil(() => DialogueDisplayer.isDisplaying == false);
            if (triggerFight == true)
            {
                PlayerInteraction.instance.enemyBattlePrefab = battlePrefab;
                DataPersistenceManager.instance.SaveGame();
                SceneManager.LoadScene("BattleScene");
            }
        }
        else
        {
            Debug.Log("Did not set type of interaction");
        }
    }

    //Starts the interact method
    public void StartInteract()
    {
        StartCoroutine("Interact");
    }

    private Vector3 Offset = new Vector3(0f, 1f, 0f);
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Instantiate(floatingText, transform.position + Offset, Quaternion.identity, transform);
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // Assumes the FloatingText child spawned by the matching enter event still exists.
            GetComponentInChildren<FloatingText>().DestoryThis();
        }
    }
}
