/*
 * Keeps one manager alive across scene loads, holding the GameData in memory. On every scene load
 * it rereads the save file, leaving gameData null when there is no file, and passes the data to
 * every IDataPersistence component, inactive ones included. SaveGame first lets those components
 * write into the data and then saves it as JSON under the persistent data path. NewGame must run,
 * or a file must have loaded, before the getters and setters, which read gameData directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reads the save file on every scene load and hands it to every IDataPersistence; writes it on SaveGame.
/// </summary>
public class DataPersistenceManager : MonoBehaviour
{
    [SerializeField] private string fileName = "data.game";

    private GameData gameData;

    public static DataPersistenceManager instance { get; private set; }

    private string FilePath => Path.Combine(Application.persistentDataPath, fileName);

    private void Awake()
    {
        // A second manager, such as one built when the menu loads again, destroys its own object,
        // so instance keeps the first one.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        // Only the surviving instance subscribes, so each load is handled once.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // With no file there is no data.
        gameData = File.Exists(FilePath) ? JsonUtility.FromJson<GameData>(File.ReadAllText(FilePath)) : null;
        if (gameData == null)
        {
            return;
        }

        foreach (IDataPersistence dataPersistenceObj in FindAllDataPersistenceObjects())
        {
            dataPersistenceObj.LoadData(gameData);
        }
    }

    public void NewGame()
    {
        gameData = new GameData();
    }

    public void SaveGame()
    {
        if (gameData == null)
        {
            Debug.Log("No data was found. A New Game needs to be started before data can be saved.");
            return;
        }

        // Components copy their state into the data before it is written.
        foreach (IDataPersistence dataPersistenceObj in FindAllDataPersistenceObjects())
        {
            dataPersistenceObj.SaveData(gameData);
        }

        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonUtility.ToJson(gameData));
    }

    public bool HasGameData()
    {
        return gameData != null;
    }

    public void LoadGameScene()
    {
        // sceneLevel is a build index; a new game holds 1.
        SceneManager.LoadScene(gameData.sceneLevel);
    }

    public int GetEnemyCurrentHP()
    {
        return gameData.currentEnemyHP;
    }

    public float getDamageStat()
    {
        return gameData.playerDamage;
    }

    public void setProfAsDefeated()
    {
        gameData.profHasBeenDefeated = true;
    }

    public void setMeatheadAsDefeated()
    {
        gameData.meatheadHasBeenDefeated = true;
    }

    public void setNoShowAsDefeated()
    {
        gameData.noShowHasBeenDefeated = true;
    }

    public bool getMeatheadAsDefeated()
    {
        return gameData.meatheadHasBeenDefeated;
    }

    // Inactive objects are included, as BattleSystem finds its interfaces.
    private IEnumerable<IDataPersistence> FindAllDataPersistenceObjects()
    {
        return FindObjectsOfType<MonoBehaviour>(true).OfType<IDataPersistence>();
    }
}
