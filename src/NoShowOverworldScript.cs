/*
 * Drives an overworld character whose defeat flag is loaded from and saved to GameData. Once
 * defeated, it swaps another character's dialogue and destroys itself. After the player leaves the
 * classroom, it turns its Interaction into a big, fight-triggering dialogue.
 */
using UnityEngine;


public class NoShowOverworldScript : MonoBehaviour, IDataPersistence{

    public bool hasBeenDefeated;

    public DialogueObject dialogueAfterLeavingClassroom;

    public bool hasDoneSwap;
    public GameObject meathead;



    // Update is called once per frame
    private void Update()
    {
        // Destroy only takes effect after this frame, so the block below can still run once.
        if (hasBeenDefeated)
        {
            meathead.GetComponent<MeatheadOverworld>().swapDialogue();
            Destroy(gameObject);
        }

        // hasDoneSwap limits this change to one frame, but the tag lookup still runs every frame.
        if (GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStoreInfo>().hasLeftClassroom && !hasDoneSwap)
        {
            GetComponent<Interaction>().smallInteraction = false;
            GetComponent<Interaction>().bigInteraction = true;
            GetComponent<Interaction>().setOfDialogue = dialogueAfterLeavingClassroom;
            GetComponent<Interaction>().triggerFight = true;
            GetComponent<Interaction>().dialogue = GameObject.FindGameObjectWithTag("BigDialogue");
            hasDoneSwap = true;
        }
    }

    public void LoadData(GameData data)
    {
        this.hasBeenDefeated = data.noShowHasBeenDefeated;
    }

    public void SaveData(GameData data)
    {
        data.noShowHasBeenDefeated = this.hasBeenDefeated;
    }
}
