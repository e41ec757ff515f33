/*
 * The No-Show's turn: on a roll of 1 it lowers the player's attack for two turns unless that is
 * already in effect, and on any other roll it attacks. Its defeat is recorded in the save data.
 */
using UnityEngine;

public class NoShowBattleScript : EnemyBattleScript, CharacterHasBeenDefeatedInterface
{
    public void charHasBeenDefeated()
    {
        DataPersistenceManager.instance.setNoShowAsDefeated();
    }

    protected override bool ChooseMove(int move)
    {
        if (move == 1 && !battleSystem.playerIsAttackDebuffed)
        {
            int debuffAmount = battleSystem.GetPlayerAttackDebuffValue(0.25f);
            battleSystem.StartCoroutine(battleSystem.SetPlayerAttackDebuff(2, debuffAmount));
            battleSystem.dialogueText.text = battleSystem.enemyUnit.unitName + " never shows up to help. Your attack falls!";
            return false;
        }
        return Attack();
    }
}
