/*
 * Gives the player one health potion and then switches this NPC's Interaction dialogue to afterHP.
 * The given flag is saved and loaded, and Update reapplies the switch every frame, so a loaded
 * true flag also takes effect.
 */
using UnityEngine;

public class HealthPotClassmateScript : MonoBehaviour, IDataPersistence
{
    public bool HasGivenHealthPots = false;

    public DialogueObject afterHP;

    private void Update()
    {
        if (HasGivenHealthPots == true)
        {
            GetComponent<Interaction>().setOfDialogue = afterHP;
        }
    }

    public void GiveHPPot()
    {
        // Because of this guard, repeated calls add only one potion in total.
        if (HasGivenHealthPots == false)
        {
            Inventory.instance.numOfHealthPotions++;
        }
        HasGivenHealthPots = true;
        GetComponent<Interaction>().setOfDialogue = afterHP;
    }

    public void LoadData(GameData data)
    {
        this.HasGivenHealthPots = data.classmateHasGivenHP;
    }

    public void SaveData(GameData data)
    {
        data.classmateHasGivenHP = this.HasGivenHealthPots;
    }
}
