/*
 * Holds a menu-creatable ScriptableObject asset that wraps one serializable record: an enemy id, a
 * fighting flag and the enemy prefab.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemyBattle/EnemyBattleScriptableObject")]
public class EnemyBattleScriptableObject : ScriptableObject {
    public EnemyBattleStuff enemyBattleStuff;
    
}

[System.Serializable]

public class EnemyBattleStuff
{
    [SerializeField]
    public string id;
    [SerializeField]
    public bool isFighting;
    [SerializeField]
    public GameObject enemyPrefab;

    
}
