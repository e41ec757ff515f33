/*
 * Gives the professor enemy three status moves and falls back to a normal attack when the chosen
 * status is already active. Its defeat is recorded through the persistence manager.
 */
using UnityEngine;

public class ProfessorBattleScript : EnemyBattleScript, CharacterHasBeenDefeatedInterface
{
    public void charHasBeenDefeated()
    {
        DataPersistenceManager.instance.setProfAsDefeated();
    }

    /// <summary>
    /// Move 1 stuns, 2 locks skills and 3 starts damage over time. Each status move returns false,
    /// and any other case returns Attack's result.
    /// </summary>
    protected override bool ChooseMove(int move)
    {
        if (move == 1 && !battleSystem.playerUnit.isStunned)
        {
            battleSystem.playerUnit.isStunned = true;
            battleSystem.dialogueText.text = battleSystem.enemyUnit.unitName + " gives a pop quiz. You are stunned!";
            return false;
        }
        if (move == 2 && !battleSystem.skillsAreDisabled)
        {
            battleSystem.skillsAreDisabled = true;
            battleSystem.dialogueText.text = battleSystem.enemyUnit.unitName + " bans notes. Your skills are locked!";
            return false;
        }
        if (move == 3 && !battleSystem.playerIsTakingDOT)
        {
            battleSystem.dialogueText.text = battleSystem.enemyUnit.unitName + " assigns homework. You take damage over time!";
            // The damage over time is half the enemy's damage, truncated to an int, so damage 7
            // gives 3.
            battleSystem.StartCoroutine(battleSystem.SetPlayerDOT(2, (int)(battleSystem.enemyUnit.damage / 2)));
            return false;
        }
        return Attack();
    }
}
