/*
 * Runs the player's five MP-costing battle skills as coroutines that act on BattleSystem's shared
 * units, HUDs, dialogue and state. Each spends MP, applies its effect, pauses a second, then hands
 * over to EnemyTurn, or to EndBattle after a killing blow. Buffs and debuffs change damage at
 * once, and the same amount goes to a BattleSystem effect coroutine that undoes it after three
 * turns. PlanAhead only arms BattleSystem's planning countdown.
 */
using System.Collections;
using UnityEngine;

public class PlayerSkills : MonoBehaviour
{
    public BattleSystem battleSystem;

    /// <summary>
    /// SkillButtonHandler locks a skill's button while currentMP is below its cost. DecreaseMP is
    /// called here without a further check.
    /// </summary>
    public int mindCrushCost = 25;
    public int criticalAnalysisCost = 5;
    public int planAheadCost = 12;
    public int psychicDisruptorCost = 8;
    public int mentalBreakdownCost = 5;



    #region SKILLS
    /// <summary>
    /// Deals 1.5x damage, rounded: damage 8 gives 12. Damage 7 gives 10.5, which Mathf.Round takes
    /// to the even 10.
    /// </summary>
    public IEnumerator MindCrush()
    {
        battleSystem.playerUnit.DecreaseMP(mindCrushCost);

        battleSystem.playerHUD.SetMP(battleSystem.playerUnit.currentMP);
        battleSystem.playerHUD.SetMP(battleSystem.playerUnit.currentMP);

        //Damage enemy
        bool isDead = battleSystem.enemyUnit.TakeDamage((int)Mathf.Round(battleSystem.playerUnit.damage * 1.5f));

        //Check if the stun of Mind Crush lands
        if (Random.Range(0, 100) <= 30)
        {
            // Random.Range(0, 100) yields 0–99, and <= 30 accepts 31 of those values, so the stun
            // lands 31% of the time.
            battleSystem.enemyUnit.isStunned = true;
        }

        //Update enemy hp
        battleSystem.enemyHUD.SetHPEnemy(battleSystem.enemyUnit.currentHP);

        if (battleSystem.enemyUnit.isStunned)
        {
            battleSystem.dialogueText.text = "The attack and stun are successful!";
        }
        else
        {
            battleSystem.dialogueText.text = "The attack is successful! However, the enemy is unfazed...";
        }

        // The pause comes before the turn passes so the message can be read; the kill check waits
        // for it too.
        yield return new WaitForSeconds(1f);

        if (isDead)
        {
            //End the battle
            battleSystem.state = BattleState.WON;
            StartCoroutine(battleSystem.EndBattle());
        }
        else
        {
            //Enemy turn
            battleSystem.state = BattleState.ENEMYTURN;
            StartCoroutine(battleSystem.EnemyTurn());
        }
    }

    public IEnumerator CriticalAnalysis()
    {
        battleSystem.playerUnit.DecreaseMP(criticalAnalysisCost);

        battleSystem.playerHUD.SetMP(battleSystem.playerUnit.currentMP);
        battleSystem.playerHUD.SetMP(battleSystem.playerUnit.currentMP);

        //update damage values
        int buffValue = (int)Mathf.Round((battleSystem.playerUnit.damage * 0.50f));
        battleSystem.playerUnit.damage += buffValue;
        StartCoroutine(battleSystem.SetPlayerAttackBuff(3, buffValue));
        // The animation plays on the object tagged PlayerBattle, not on the object that holds
        // playerUnit.
        GameObject.FindGameObjectWithTag("PlayerBattle").GetComponent<Animator>().SetTrigger("isBuffed");
        battleSystem.dialogueText.text = "The buff is successful!";

        yield return new WaitForSeconds(1f);

        //Enemy turn
        battleSystem.state = BattleState.ENEMYTURN;
        StartCoroutine(battleSystem.EnemyTurn());
    }

    public IEnumerator PlanAhead()
    {
        battleSystem.playerUnit.DecreaseMP(planAheadCost);

        battleSystem.playerHUD.SetMP(battleSystem.playerUnit.currentMP);
        battleSystem.playerHUD.SetMP(battleSystem.playerUnit.currentMP);

        // Three turns of countdown, after which PlayerTurn fires the triple hit.
        battleSystem.Plan(3);

        battleSystem.dialogueText.text = "You begin to plan...";

        yield return new WaitForSeconds(1f);

        //Enemy turn
        battleSystem.state = BattleState.ENEMYTURN;
        StartCoroutine(battleSystem.EnemyTurn());
    }

    public IEnumerator PsychicDisruptor()
    {
        battleSystem.playerUnit.DecreaseMP(psychicDisruptorCost);

        battleSystem.playerHUD.SetMP(battleSystem.playerUnit.currentMP);
        battleSystem.playerHUD.SetMP(battleSystem.playerUnit.currentMP);

        //Damage enemy
        bool isDead = battleSystem.enemyUnit.TakeDamage((int)Mathf.Round(battleSystem.playerUnit.damage * 1.2f));

        battleSystem.enemyHUD.SetHPEnemy(battleSystem.enemyUnit.currentHP);
        battleSystem.dialogueText.text = "The attack is successful!";

        yield return new WaitForSeconds(1f);

        if (isDead)
        {
            //End the battle
            battleSystem.state = BattleState.WON;
            StartCoroutine(battleSystem.EndBattle());
        }
        else
        {
            //Enemy turn
            battleSystem.state = BattleState.ENEMYTURN;
            StartCoroutine(battleSystem.EnemyTurn());
        }
    }

    public IEnumerator MentalBreakdown()
    {
        battleSystem.playerUnit.DecreaseMP(mentalBreakdownCost);

        battleSystem.playerHUD.SetMP(battleSystem.playerUnit.currentMP);
        battleSystem.playerHUD.SetMP(battleSystem.playerUnit.currentMP);

        //Update damage values
        int debuffValue = (int)System.Math.Round(battleSystem.enemyUnit.damage * 0.4);
        // Applied at once so the very next enemy turn is weaker, leaving damage 6 in that example.
        // The effect coroutine adds the 4 back when its count reaches zero.
        battleSystem.enemyUnit.damage -= debuffValue;
        StartCoroutine(battleSystem.SetEnemyAttackDebuff(3, debuffValue));

        battleSystem.dialogueText.text = "The debuff is successful!";
        battleSystem.enemyUnit.gameObject.GetComponent<Animator>().SetTrigger("isDebuffed");
        yield return new WaitForSeconds(1f);

        //Enemy turn
        battleSystem.state = BattleState.ENEMYTURN;
        StartCoroutine(battleSystem.EnemyTurn());
    }
    #endregion
}
