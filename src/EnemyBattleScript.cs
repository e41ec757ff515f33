using UnityEngine;

/// <summary>
/// The turn of a common enemy: it hits the player. The story enemies add their own moves.
/// </summary>
public class EnemyBattleScript : MonoBehaviour, IBattleScript
{
    protected BattleSystem battleSystem;

    public bool StartTurn()
    {
        battleSystem = GameObject.FindGameObjectWithTag("Battle System").GetComponent<BattleSystem>();
        return ChooseMove(Random.Range(0, 4));
    }

    //Each move is tried only when its effect is not still running; otherwise the enemy hits.
    protected virtual bool ChooseMove(int move)
    {
        return Attack();
    }

    protected bool Attack()
    {
        battleSystem.dialogueText.text = battleSystem.enemyUnit.unitName + " attacks!";
        bool isDead = battleSystem.playerUnit.TakeDamage((int)battleSystem.enemyUnit.damage);
        battleSystem.playerHUD.SetHP(battleSystem.playerUnit.currentHP);
        return isDead;
    }
}
