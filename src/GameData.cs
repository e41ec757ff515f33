using UnityEngine;

/// <summary>
/// Everything that is written to the save file.
/// </summary>
[System.Serializable]
public class GameData
{
    public int sceneLevel;
    public Vector3 playerPosition;
    public bool hasLeftClassroom;

    public int numOfHpPots;
    public int numOfMpPots;
    public bool classmateHasGivenHP;

    public bool noShowHasBeenDefeated;
    public bool meatheadHasBeenDefeated;
    public bool profHasBeenDefeated;

    public bool isFightingProf;
    public bool isFightingMeathead;
    public bool isInProfessorsOffice;

    public bool isStartOfBattle;
    public int currentEnemyHP;
    public float playerDamage;

    //The values of a new game.
    public GameData()
    {
        sceneLevel = 1;
        isStartOfBattle = true;
        playerDamage = 10;
        numOfHpPots = 1;
        numOfMpPots = 1;
    }
}
