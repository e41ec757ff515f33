/*
 * Runs a turn-based battle as a chain of coroutines. SetupBattle spawns the enemy and starts
 * PlayerTurn, and a player action (attack, potion, or a PlayerSkills skill) starts EnemyTurn. Each
 * turn then starts the other until a Unit dies and EndBattle runs. The state field gates input,
 * and Update locks or unlocks buttons from it every frame. Timed effects are coroutines that wait
 * on start-of-turn flags raised by PlayerTurn and EnemyTurn, counting one turn per raise. Through
 * IDataPersistence it saves the enemy's HP and isStartOfBattle, so a lost battle reloads with the
 * enemy's HP kept.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BattleSystem : MonoBehaviour, IDataPersistence
{
    public GameObject playerPrefab;
    public GameObject enemyPrefab;

    public Transform playerBattleStation;
    public Transform enemyBattleStation;

    public Unit playerUnit;
    /// <summary>
    /// This is the player's HP recorded by initializeHPAndMP. EndBattle restores it on a loss so
    /// the retry starts from the same HP.
    /// </summary>
    int hpAtStartOfBattle;

    public Unit enemyUnit;
    /// <summary>
    /// Set by FindEnemyScript. EnemyTurn calls StartTurn on it and treats a true result as the
    /// player having died.
    /// </summary>
    public IBattleScript enemyScript;

    public Text dialogueText;

    public BattleHUD playerHUD;
    public BattleHUD enemyHUD;

    public GameObject combatButtons;
    public GameObject inventoryButtons;
    public GameObject hpPotButton;
    public GameObject mpPotButton;

    /// <summary>
    /// Only PLAYERTURN lets input through, both in Update's button locking and in each On...Button
    /// handler.
    /// </summary>
    public BattleState state;

    /// <summary>
    /// Only the buttons found under combatButtons when Awake runs are toggled by Update.
    /// </summary>
    Button[] buttonComponents;

    /// <summary>
    /// When true the enemy keeps its prefab HP. When false SetupBattle overwrites that HP with the
    /// saved value. LoadData sets it from the save, and SaveData writes it back.
    /// </summary>
    bool isStartOfBattle = true;

    //Keep track of which character the player won against in the overworld.
    CharacterHasBeenDefeatedInterface characterDefeation;

    /// <summary>
    /// Its SpriteRenderer sprite is replaced with officeBackgroud in OnSceneLoaded when the player
    /// is in the professor's office.
    /// </summary>
    public GameObject background;

    [Header("Different backgrounds")]
    public Sprite officeBackgroud;

    //Effect trackers
    #region EFFECTTRACKERS
    public bool playerIsAttackBuffed = false;
    /// <summary>
    /// For each timed effect, the bool marks it active. The matching startOf... flag is raised by a
    /// turn coroutine so the effect coroutine counts one turn. The amount is what gets undone when
    /// the effect ends.
    /// </summary>
    int turnsPlayerAttackBuffed = 0;
    bool startOfPlayerTurnBuffed = false;
    int playerAttackBuffAmount;

    public bool playerIsAttackDebuffed = false;
    int turnsPlayerAttackDebuffed = 0;
    bool startOfPlayerTurnDebuffed = false;
    int playerAttackDebuffAmount;

    /// <summary>
    /// While true, PlayerTurn counts turnsUntilPlanningIsDone down and releases a triple-damage hit
    /// once it reaches zero.
    /// </summary>
    public bool isPlanning = false;
    public int turnsUntilPlanningIsDone;

    public bool playerIsTakingDOT = false;
    public bool startOfPlayerTakingDOT = false;
    int playerDOTAmount;

    /// <summary>
    /// Keeps SkillButton-tagged buttons locked during the player's turn. EnemyTurn clears it on
    /// entry, so a lock set during an enemy turn lasts through the following player turn.
    /// </summary>
    public bool skillsAreDisabled = false;

    /// <summary>
    /// Enemy effects use the same pattern, but their flags are raised by EnemyTurn, so they count
    /// enemy turns.
    /// </summary>
    public bool enemyIsAttackDebuffed = false;
    int turnsEnemyAttackDebuffed = 0;
    bool startOfEnemyTurnDebuffed = false;
    int enemyAttackDebuffAmount;

    public bool enemyIsAttackBuffed = false;
    int turnsEnemyAttackBuffed = 0;
    bool startOfEnemyTurnBuffed = false;
    int enemyAttackBuffAmount;
    #endregion

    /// <summary>
    /// Start runs after Awake, so playerUnit and buttonComponents are ready before SetupBattle uses
    /// them.
    /// </summary>
    void Start()
    {
        state = BattleState.START;
        StartCoroutine(SetupBattle());
    }

    private void Awake()
    {
        //Keep track of button components to deactivate the buttons that
        //interact with the player during enemy turn.
        buttonComponents = combatButtons.GetComponentsInChildren<Button>();

        // The player Unit is looked up by the Player tag rather than taken from playerPrefab, so a
        // tagged object must already exist when this scene awakes.
        playerUnit = GameObject.FindGameObjectWithTag("Player").GetComponent<Unit>();
    }

    void Update()
    {
        //Make buttons non interactable if it is not the player's turn.
        if (state != BattleState.PLAYERTURN || playerUnit.isStunned)
        {
            for (int i = 0; i < buttonComponents.Length; i++)
            {
                buttonComponents[i].interactable = false;
            }
        }
        else
        {
            for (int i = 0; i < buttonComponents.Length; i++)
            {
                // Skipping these leaves them at the false they were given outside the player's
                // turn.
                if (buttonComponents[i].tag == "SkillButton" && skillsAreDisabled)
                {
                    continue;
                }
                buttonComponents[i].interactable = true;
                
            }
        }

        //Check if the player has a health potion or a mana potion respectively.
        if (playerUnit.amountOfHPPots <= 0)
        {
            // Potion buttons follow only the stock count here. The state checks in OnHPPotButton
            // and OnMPPotButton stop them from acting outside the player's turn.
            hpPotButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            hpPotButton.GetComponent<Button>().interactable = true;
        }

        if (playerUnit.amountOfMPPots <= 0)
        {
            mpPotButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            mpPotButton.GetComponent<Button>().interactable = true;
        }

        //Constantly update the UI in case the items are being spend.
        playerHUD.amountOfHPPotsLiteral.text = playerUnit.amountOfHPPots.ToString() + "x";
        playerHUD.amountOfMPPotsLiteral.text = playerUnit.amountOfMPPots.ToString() + "x";
    }

    /// <summary>
    /// Fills the player's numeric labels and records hpAtStartOfBattle. It does nothing at all if
    /// no player Unit was found in Awake.
    /// </summary>
    void initializeHPAndMP()
    {
        if (playerUnit != null)
        {
            hpAtStartOfBattle = playerUnit.currentHP;

            playerHUD.currentHPLiteral.text = playerUnit.currentHP.ToString();
            playerHUD.currentMPLiteral.text = playerUnit.currentMP.ToString();
            playerHUD.maxHPLiteral.text = "/" + playerUnit.maxHP.ToString();
            playerHUD.maxMPLiteral.text = "/" + playerUnit.maxMP.ToString();

            playerHUD.amountOfHPPotsLiteral.text = playerUnit.amountOfHPPots.ToString() + "x";
            playerHUD.amountOfMPPotsLiteral.text = playerUnit.amountOfMPPots.ToString() + "x";
        }
    }
    
    IEnumerator SetupBattle()
    {
        // Stats and HUD values come from the playerUnit found in Awake; the prefab is only
        // instantiated at the player station.
        GameObject playerGO = Instantiate(playerPrefab, playerBattleStation);

        initializeHPAndMP();

        // The enemy is instantiated before FindEnemyScript so that its IBattleScript component is
        // present to be found.
        GameObject enemyGO = Instantiate(enemyPrefab, enemyBattleStation);
        enemyUnit = enemyGO.GetComponent<Unit>();

        //Player can go back to start of battle and therefore we check when loading if it is the first
        //battle so that the enemy can have full health.
        if(isStartOfBattle == false)
        {
            // Reads back the HP written by SaveData. For example, an enemy left at 12 HP when the
            // player lost resumes the retry at 12.
            enemyUnit.currentHP = DataPersistenceManager.instance.GetEnemyCurrentHP();
        }

        //Find out which enemy the player is fighting and set script
        FindEnemyScript();

        dialogueText.text = enemyUnit.unitName + " approaches...";

        playerHUD.SetHUD(playerUnit);
        enemyHUD.SetHUD(enemyUnit);

        yield return new WaitForSeconds(2f);

        state = BattleState.PLAYERTURN;
        // Cleared only once setup is done, so any save from here on marks the next load as a
        // resumed battle.
        isStartOfBattle = false;
        StartCoroutine(PlayerTurn());
    }

    /// <summary>
    /// The (int) cast truncates fractional damage, so 7.9 becomes 7; the skills round instead.
    /// </summary>
    IEnumerator PlayerAttack()
    {
        //Damage enemy
        bool isDead = enemyUnit.TakeDamage((int)playerUnit.damage);

        //Update enemy hp
        enemyHUD.SetHPEnemy(enemyUnit.currentHP);
        dialogueText.text = "The attack is successful!";

        if (isDead)
        {
            //End the battle
            state = BattleState.WON;
            StartCoroutine(EndBattle());
        }
        else
        {
            //Enemy turn
            state = BattleState.ENEMYTURN;
            StartCoroutine(EnemyTurn());
        }
        // This wait begins after the next coroutine has already started, so it does not delay the
        // enemy turn; EnemyTurn's own one-second wait gives the pause.
        yield return new WaitForSeconds(2f);
    }

    /// <summary>
    /// Public so PlayerSkills can start it. It clears the skill lock, counts one turn off the
    /// enemy's damage reduction and raises the enemy effect flags. It then either spends the turn
    /// on a stun or runs the enemy script.
    /// </summary>
    public IEnumerator EnemyTurn()
    {
        if (skillsAreDisabled)
        {
            skillsAreDisabled = false;
        }

        yield return new WaitForSeconds(1f);

        if (enemyUnit.takeLessDamage)
        {
            enemyUnit.turnsToTakeLessDamage--;
        }

        if(enemyIsAttackDebuffed)
        {
            // Raising this lets a waiting SetEnemyAttackDebuff coroutine count off one enemy turn.
            startOfEnemyTurnDebuffed = true;
        }

        if(enemyIsAttackBuffed)
        {
            startOfEnemyTurnBuffed = true;
        }

        if (enemyUnit.isStunned)
        {
            dialogueText.text = enemyUnit.unitName + " is stunned!";

            // A stun lasts exactly one enemy turn because it is cleared as it is used.
            enemyUnit.isStunned = false;

            yield return new WaitForSeconds(1f);

            state = BattleState.PLAYERTURN;
            StartCoroutine(PlayerTurn());
        }
        else
        {
            // StartTurn carries out the enemy's whole action and returns whether the player died.
            bool isDead = enemyScript.StartTurn();

            //Pause before continuing
            yield return new WaitForSeconds(2f);

            if (isDead)
            {
                state = BattleState.LOST;
                StartCoroutine(EndBattle());
            }
            else
            {
                state = BattleState.PLAYERTURN;
                StartCoroutine(PlayerTurn());
            }
        }
    }

    /// <summary>
    /// A win resets the battle flags, saves and returns to SampleScene. A loss restores the
    /// player's starting HP, saves and reloads BattleScene to retry.
    /// </summary>
    public IEnumerator EndBattle()
    {
        if (state == BattleState.WON)
        {
            FindCharacterToDefeat();
            // Reset so that the next battle's enemy starts at full HP; the save below records it.
            isStartOfBattle = true;
            playerUnit.currentMP = playerUnit.maxMP;

            //Set isFight functions to false to allow the player to interact with the NPCS again in the overworld.
            PlayerInteraction.instance.isFightingMeathead = false;
            PlayerInteraction.instance.isFightingProf = false;
            PlayerInteraction.instance.enemyBattlePrefab = null;

            //Revert back the changes player made to their damage state.
            playerUnit.damage = DataPersistenceManager.instance.getDamageStat();

            enemyUnit.gameObject.GetComponent<Animator>().SetTrigger("isDead");
            dialogueText.text = "You won the battle!";
            // Saved after the flags and damage are reset, so the stored data reflects the finished
            // battle.
            DataPersistenceManager.instance.SaveGame();
            yield return new WaitForSeconds(4f);
            SceneManager.LoadScene("SampleScene");
        }
        else if (state == BattleState.LOST)
        {
            isStartOfBattle = false;

            dialogueText.text = "You were defeated.";
            playerUnit.gameObject.GetComponent<Animator>().SetTrigger("isDead");

            //Revert the HP back to what it was at the start of the battle.
            playerUnit.currentHP = hpAtStartOfBattle;
            playerUnit.currentMP = playerUnit.maxMP;

            yield return new WaitForSeconds(4f);
            DataPersistenceManager.instance.SaveGame();
            // Reloads this scene; isStartOfBattle is saved false, so the enemy keeps its HP from the
            // save.
            SceneManager.LoadScene("BattleScene");
        }
    }

    //Player Actions
    IEnumerator PlayerTurn()
    {
        //Flags for effect duration.
        if (playerIsAttackBuffed)
        {
            // These flags are raised at the very start of the turn so each waiting effect
            // coroutine counts this turn off before anything else happens.
            startOfPlayerTurnBuffed = true;
        }


        if (playerIsAttackDebuffed)
        {
            startOfPlayerTurnDebuffed = true;
        }

        if (playerIsTakingDOT)
        {
            startOfPlayerTakingDOT = true;
        }

        if (isPlanning)
        {
            // After Plan(3), the next three player turns count 3→2→1→0, and the fourth delivers
            // the hit. The decrement below still runs after the hit and leaves -1, which has no
            // effect once isPlanning is false.
            if (turnsUntilPlanningIsDone == 0)
            {
                // Triple damage, rounded: damage 7 gives 21.
                bool isDead = enemyUnit.TakeDamage((int)Mathf.Round(playerUnit.damage * 3f));
                isPlanning = false;

                enemyHUD.SetHPEnemy(enemyUnit.currentHP);
                dialogueText.text = "You deal massive damage!";
                yield return new WaitForSeconds(2f);
                // If the enemy survives the planned hit, the turn goes on and the player still
                // chooses an action.
                if (isDead)
                {
                    state = BattleState.WON;
                    StartCoroutine(EndBattle());
                    yield break;
                }
            }
            turnsUntilPlanningIsDone--;
        }

        // A stunned player loses this turn, and play passes straight to the enemy.
        if (playerUnit.isStunned)
        {
            dialogueText.text = playerUnit.unitName + " is stunned!";

            yield return new WaitForSeconds(2f);

            playerUnit.isStunned = false;
            state = BattleState.ENEMYTURN;
            StartCoroutine(EnemyTurn());
        }
        else
        {
            dialogueText.text = "Choose an action:";
        }
    }

    /// <summary>
    /// Heals a flat 5 HP and passes the turn.
    /// </summary>
    IEnumerator PlayerHeal()
    {
        playerUnit.Heal(5);

        playerHUD.SetHP(playerUnit.currentHP);
        dialogueText.text = "You feel renewed strength!";

        state = BattleState.ENEMYTURN;
        StartCoroutine(EnemyTurn());

        yield return new WaitForSeconds(2f);
    }

    IEnumerator PlayerHealUsingHPPot()
    {
        playerUnit.Heal(playerUnit.maxHP);
        playerHUD.SetHP(playerUnit.currentHP);
        // Both the battle Unit's count and the shared Inventory count drop by one so the two stay
        // in step.
        playerUnit.amountOfHPPots--;
        Inventory.instance.numOfHealthPotions--;
        dialogueText.text = "You have restored all your HP!";

        state = BattleState.ENEMYTURN;
        StartCoroutine(EnemyTurn());

        yield return new WaitForSeconds(2f);
    }

    IEnumerator PlayerRestoreMP()
    {
        playerUnit.RestoreMP(playerUnit.maxMP);
        playerHUD.SetMP(playerUnit.currentMP);
        playerUnit.amountOfMPPots--;
        Inventory.instance.numOfManaPotions--;
        dialogueText.text = "You have restored all your MP!";

        state = BattleState.ENEMYTURN;
        StartCoroutine(EnemyTurn());

        yield return new WaitForSeconds(2f);
    }

    //Buttons
    public void OnAttackButton()
    {
        // Each button handler ignores input outside PLAYERTURN, as a second check on top of
        // Update's button locking.
        if (state != BattleState.PLAYERTURN)
        {
            return;
        }

        StartCoroutine(PlayerAttack());
    }

    public void OnIventoryButton()
    {
        if (state != BattleState.PLAYERTURN)
        {
            return;
        }

        combatButtons.SetActive(false);
        inventoryButtons.SetActive(true);
    }

    public void OnHPPotButton()
    {
        if (state != BattleState.PLAYERTURN)
        {
            return;
        }

        // Panels are switched back before the potion coroutine starts, so the combat buttons are
        // the ones shown, and locked, during the enemy turn.
        inventoryButtons.SetActive(false);
        combatButtons.SetActive(true);

        StartCoroutine(PlayerHealUsingHPPot());
    }

    public void OnMPPotButton()
    {
        if (state != BattleState.PLAYERTURN)
        {
            return;
        }

        inventoryButtons.SetActive(false);
        combatButtons.SetActive(true);

        StartCoroutine(PlayerRestoreMP());
    }

    public void OnCancelButton()
    {
        if (state != BattleState.PLAYERTURN)
        {
            return;
        }

        combatButtons.SetActive(true);
        inventoryButtons.SetActive(false);
    }

    public void LoadData(GameData data)
    {
        isStartOfBattle = data.isStartOfBattle;
    }

    public void SaveData(GameData data)
    {
        // SetupBattle reads this HP back through DataPersistenceManager when isStartOfBattle is
        // false.
        data.currentEnemyHP = enemyUnit.currentHP;
        data.isStartOfBattle = isStartOfBattle;
    }

    void OnEnable()
    {
        // Unsubscribed in OnDisable so a disabled or destroyed BattleSystem no longer receives
        // scene loads.
        SceneManager.sceneLoaded += OnSceneLoaded;

    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// Runs on every scene load while this component is enabled. It notifies the defeat listeners
    /// and then picks the background.
    /// </summary>
    public void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        FindCharacterToDefeat();

        if (PlayerInteraction.instance.isInProfessorsOffice)
        {
            background.GetComponent<SpriteRenderer>().sprite = officeBackgroud;
        }
    }

    private void FindCharacterToDefeat()
    {
        // Passing true includes inactive objects, so charHasBeenDefeated is called on every
        // implementer found, enabled or not.
        var interfaces = FindObjectsOfType<MonoBehaviour>(true).OfType<CharacterHasBeenDefeatedInterface>();
        foreach (CharacterHasBeenDefeatedInterface characters in interfaces)
        {
            characters.charHasBeenDefeated();
        }
    }

    private void FindEnemyScript()
    {
        // Exactly one IBattleScript is expected. With none or several, it logs an error and leaves
        // enemyScript as it was.
        var interfaces = FindObjectsOfType<MonoBehaviour>(true).OfType<IBattleScript>();
        if (interfaces.Count() > 1)
        {
            Debug.LogError("More than one enemy was found");
            return;
        }
        else if (interfaces.Count() == 0)
        {
            Debug.LogError("No enemies were found");
            return;
        }
        foreach (IBattleScript script in interfaces)
        {
            enemyScript = script;
        }
    }

    //Metoder som adderar/subtraherar en effekt under instansierande turer
    #region EFFECTS
    public IEnumerator SetPlayerAttackBuff(int turns, int buffAmount)
    {
        // With turns 3 cast on turn T, the flag raised at T+1 runs this with 2 and T+2 with 1. T+3
        // runs it with 0, which removes the buff.
        if (turns == 0)
        {
            playerIsAttackBuffed = false;
            // Expiry subtracts exactly the amount that was added when the buff was applied.
            playerUnit.damage -= buffAmount;
        }
        else
        {
            playerIsAttackBuffed = true;
            // Cleared before waiting so a flag raised earlier does not count toward this turn.
            startOfPlayerTurnBuffed = false;

            if (!startOfPlayerTurnBuffed)
            {
                // Resumes only when PlayerTurn raises the flag, which is one turn counted.
                yield return new WaitUntil(() => startOfPlayerTurnBuffed == true);
                StartCoroutine(SetPlayerAttackBuff(turns - 1, buffAmount));
            }
        }
    }

    public IEnumerator SetPlayerAttackDebuff(int turns, int debuffAmount)
    {
        // Mirrors the buff: expiry adds back the amount that GetPlayerAttackDebuffValue took away.
        if (turns == 0)
        {
            playerIsAttackDebuffed = false;
            playerUnit.damage += debuffAmount;
        }
        else
        {
            playerIsAttackDebuffed = true;
            startOfPlayerTurnDebuffed = false;

            if (!startOfPlayerTurnDebuffed)
            {
                yield return new WaitUntil(() => startOfPlayerTurnDebuffed == true);
                StartCoroutine(SetPlayerAttackDebuff(turns - 1, debuffAmount));
            }
        }
    }

    public int GetPlayerAttackDebuffValue(float percent)
    {
        // Truncates, then applies at once: damage 10 at percent 0.25 gives 2 (2.5 cut down),
        // leaving damage 8. It returns the exact amount removed, which SetPlayerAttackDebuff needs
        // in order to restore it.
        int debuffValue = (int)(playerUnit.damage * percent);
        playerUnit.damage -= debuffValue;

        return debuffValue;
    }

    public IEnumerator SetEnemyAttackBuff(int turns, int buffAmount)
    {
        // Counts enemy turns through startOfEnemyTurnBuffed, which EnemyTurn raises.
        if (turns == 0)
        {
            enemyIsAttackBuffed = false;
            enemyUnit.damage -= buffAmount;
        }
        else
        {
            enemyIsAttackBuffed = true;
            startOfEnemyTurnBuffed = false;

            if (!startOfEnemyTurnBuffed)
            {
                yield return new WaitUntil(() => startOfEnemyTurnBuffed == true);
                StartCoroutine(SetEnemyAttackBuff(turns - 1, buffAmount));
            }
        }
    }

    public IEnumerator SetEnemyAttackDebuff(int turns, int debuffAmount)
    {
        // Each enemy turn that raises the flag counts one turn off, so MentalBreakdown's 3 reach 0
        // on the third enemy turn after casting, and the amount is added back then.
        if (turns == 0)
        {
            enemyIsAttackDebuffed = false;
            enemyUnit.damage += debuffAmount;
        }
        else
        {
            enemyIsAttackDebuffed = true;
            startOfEnemyTurnDebuffed = false;

            if (!startOfEnemyTurnDebuffed)
            {
                yield return new WaitUntil(() => startOfEnemyTurnDebuffed == true);
                StartCoroutine(SetEnemyAttackDebuff(turns - 1, debuffAmount));
            }
        }
    }

    public IEnumerator SetPlayerDOT(int turns, int damageAmount)
    {
        // Damage is dealt right away and again each time the flag is raised. With turns 3 that
        // makes three ticks, from the runs with 3, 2 and 1, while the run with 0 only clears the
        // flag.
        if (turns == 0)
        {
            playerIsTakingDOT = false;
        }
        else
        {
            playerIsTakingDOT = true;
            startOfPlayerTakingDOT = false;

            bool isDead = playerUnit.TakeDamage(damageAmount);
            playerHUD.SetHP(playerUnit.currentHP);

            if (isDead)
            {
                // Stops coroutines started on this component before the loss sequence begins.
                StopAllCoroutines();
                state = BattleState.LOST;
                StartCoroutine(EndBattle());
            }

            if (!startOfPlayerTakingDOT)
            {
                yield return new WaitUntil(() => startOfPlayerTakingDOT == true);
                StartCoroutine(SetPlayerDOT(turns - 1, damageAmount));
            }
        }
    }
    /// <summary>
    /// Only arms the countdown; PlayerTurn decrements it and fires the triple hit.
    /// </summary>
    public void Plan(int turns)
    {
        isPlanning = true;
        turnsUntilPlanningIsDone = turns;
    }
    #endregion
}
