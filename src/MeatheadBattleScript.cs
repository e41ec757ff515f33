/*
 * Meathead's turn: on a roll of 1 he raises his damage by half unless a buff is running, on a roll
 * of 2 he guards for two turns unless he is already guarding, and on any other roll he attacks.
 * His defeat is recorded in the save data.
 */
using UnityEngine;

public class MeatheadBattleScript : EnemyBattleScript, CharacterHasBeenDefeatedInterface
{
    public void charHasBeenDefeated()
    {
        DataPersistenceManager.instance.setMeatheadAsDefeated();
    }

    protected override bool ChooseMove(int move)
    {
        if (move == 1 && !battleSystem.enemyIsAttackBuffed)
        {
            // With damage 5, 5 × 0.5 = 2.5, which Mathf.Round takes to the even 2, so damage
            // becomes 7 and 2 goes to the buff coroutine.
            int buffAmount = (int)Mathf.Round(battleSystem.enemyUnit.damage * 0.5f);
            battleSystem.enemyUnit.damage += buffAmount;
            battleSystem.StartCoroutine(battleSystem.SetEnemyAttackBuff(2, buffAmount));
            battleSystem.dialogueText.text = battleSystem.enemyUnit.unitName + " flexes. His attack rises!";
            return false;
        }
        if (move == 2 && battleSystem.enemyUnit.turnsToTakeLessDamage <= 0)
        {
            battleSystem.enemyUnit.takeLessDamage = true;
            battleSystem.enemyUnit.turnsToTakeLessDamage = 2;
            battleSystem.dialogueText.text = battleSystem.enemyUnit.unitName + " guards!";
            return false;
        }
        return Attack();
    }
}
