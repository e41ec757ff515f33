/*
 * Contract for objects that restore their state from, and store it into, GameData.
 */
using UnityEngine;

public interface IDataPersistence
{
    void LoadData(GameData data);

    void SaveData(GameData data);
}
