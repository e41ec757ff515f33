/*
 * Ends the game once the professor's saved defeat flag is set. It hides the Fog-tagged objects,
 * shows the win dialogue in the big dialogue box, waits for it to close and then loads the Main
 * Menu scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ProfessorOverworldScript : MonoBehaviour, IDataPersistence
{
    public bool hasBeenDefeated;

    public DialogueObject winGameDialogue;


    // Update is called once per frame
    void Update()
    {
        if (hasBeenDefeated)
        {
            StartCoroutine(winGame());
            // Clearing the flag right away stops later frames from starting the coroutine again.
            hasBeenDefeated = false;
        }
    }


    
    private IEnumerator winGame()
    {
        var fogs = GameObject.FindGameObjectsWithTag("Fog");

        foreach(GameObject fog in fogs)
        {
            fog.SetActive(false);
        }


        GameObject.FindGameObjectWithTag("BigDialogue").GetComponent<DialogueDisplayer>().DisplayBigDialogue(winGameDialogue);

        // Checks the static isDisplaying flag each frame until the dialogue has finished.
        yield return new WaitUntil(() => !DialogueDisplayer.isDisplaying);
        SceneManager.LoadScene("Main Menu");

    }


    public void LoadData(GameData data)
    {
        this.hasBeenDefeated = data.profHasBeenDefeated;
    }

    public void SaveData(GameData data)
    {
        data.profHasBeenDefeated = this.hasBeenDefeated;
    }
}
