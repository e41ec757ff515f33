using UnityEngine;

/// <summary>
/// One fighter: the persistent player carries one, and so does each enemy's battle prefab.
/// </summary>
public class Unit : MonoBehaviour, IDataPersistence
{
    public string unitName;
    public float damage;

    public int maxHP;
    public int currentHP;
    public int maxMP;
    public int currentMP;

    public int amountOfHPPots;
    public int amountOfMPPots;

    public bool isStunned;
    public bool takeLessDamage;
    public int turnsToTakeLessDamage;

    //Returns true when the unit has died.
    public bool TakeDamage(int dmg)
    {
        // Guarding halves the damage while turns are left; once they have run out the guard ends here.
        if (takeLessDamage && turnsToTakeLessDamage > 0)
        {
            dmg /= 2;
        }
        else
        {
            takeLessDamage = false;
        }

        currentHP -= dmg;

        //Show the damage number over the side that was hit.
        foreach (BattleFloatingText floatingText in FindObjectsOfType<BattleFloatingText>(false))
        {
            if (tag == "Player" ? floatingText.isPlayer : floatingText.isEnemy)
            {
                floatingText.StartCoroutine(floatingText.InstantiateFloatingText(dmg));
            }
        }

        return currentHP <= 0;
    }

    public void Heal(int amount)
    {
        currentHP += amount;
        if (currentHP > maxHP)
        {
            currentHP = maxHP;
        }
    }

    public void RestoreMP(int amount)
    {
        currentMP += amount;
        if (currentMP > maxMP)
        {
            currentMP = maxMP;
        }
    }

    public void DecreaseMP(int amount)
    {
        currentMP -= amount;
    }

    //Every way into a battle saves first, so the battle's potion counts start equal to the Inventory's.
    public void LoadData(GameData data)
    {
        amountOfHPPots = data.numOfHpPots;
        amountOfMPPots = data.numOfMpPots;
    }

    //The Inventory writes the potion counts.
    public void SaveData(GameData data)
    {
    }
}
