using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh at the Main Menu, with an empty save folder, and plays it through the host's commands.
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "rpg-test-" + Guid.NewGuid());
        DialogueDisplayer.isDisplaying = false;
        PauseFunctions.isPaused = false;
        PauseControl.gameIsPaused = false;
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        Engine.Boot();
    }

    public void Dispose()
    {
        if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
    }

    // Runs the commands and returns the last screen.
    protected static string Do(params string[] commands)
    {
        string screen = "";
        foreach (string command in commands) screen = Game.Command(command);
        return screen;
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    protected static Unit PlayerUnit => Player.GetComponent<Unit>();
    protected static BattleSystem Battle => GameObject.FindGameObjectWithTag("Battle System").GetComponent<BattleSystem>();
    protected static T Find<T>() => UnityEngine.Object.FindObjectsOfType<T>(true).First();
    protected static GameData Saved() =>
        JsonUtility.FromJson<GameData>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "data.game")));

    protected static void NewGame() => Do("wait 3", "button New Game", "wait 0.1");

    protected static void Teleport(float x, float y)
    {
        PlayerScript.instance.MovePlayer(new Vector3(x, y, 0));
        Do("wait 0.1");
    }

    // Presses F, then clicks through the dialogue that opens.
    protected static void Talk()
    {
        Do("press F", "wait 0.1");
        ClickThrough();
    }

    protected static void ClickThrough()
    {
        for (int i = 0; i < 20 && DialogueDisplayer.isDisplaying; i++) Do("click", "wait 0.1");
        Do("wait 0.1");
    }

    protected static void LeaveClassroom()
    {
        Teleport(5.5f, 0);
        Talk();
    }

    // The game saves, then opens the battle, as every way into one does; the enemy is the battle's own Pop Quiz.
    protected static void EnterBattle()
    {
        DataPersistenceManager.instance.SaveGame();
        SceneManager.LoadScene("BattleScene");
        Do("wait 2.1");
    }

    protected static void FightProfessor()
    {
        Teleport(45, 0);
        Talk();
        Do("wait 2.1");
    }

    // Makes the next Random.Range(0, max) return value.
    protected static void Next(int max, int value)
    {
        int seed = Enumerable.Range(0, 1000).First(s => new System.Random(s).Next(0, max) == value);
        UnityEngine.Random.InitState(seed);
    }

    // Attacks until the battle is over and the game is back in SampleScene.
    protected static void WinBattle()
    {
        for (int i = 0; i < 40 && Scene == "BattleScene"; i++)
        {
            Battle.enemyUnit.currentHP = 1;
            Do("button Attack", "wait 3");
        }
        Do("wait 2");
    }
}
