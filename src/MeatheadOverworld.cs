using UnityEngine;

public class MeatheadOverworld : MonoBehaviour
{
    //Dialogue for after the no-show has been defeated. It leads to Meathead's fight.
    public DialogueObject dialogueAfterNoShow;

    public void swapDialogue()
    {
        GetComponent<Interaction>().setOfDialogue = dialogueAfterNoShow;
        GetComponent<Interaction>().triggerFight = true;
    }
}
