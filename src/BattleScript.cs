/*
 * Battle phase enum and a turn-start contract returning a bool.
 */
using UnityEngine;

public enum BattleState { START, PLAYERTURN, ENEMYTURN, WON, LOST}

public interface IBattleScript
{

    bool StartTurn();
   
}
