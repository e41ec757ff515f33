/*
 * Plays the overworld through the host's text commands, with each test booting fresh at the Main
 * Menu and reading the returned screen text or live objects. Most tests call NewGame first,
 * because the player, inventory and scene objects they inspect exist only once SampleScene is
 * loaded. Progress flows from talking and doors into battles, whose outcomes set flags that later
 * doors, fog and saves read back. Saving writes data.game in the test's temporary folder, which
 * Saved parses directly to check what was written.
 */
using UnityEngine;
using Xunit;

public class OverworldTests : GameTest
{
    [Fact]
    public void MenuLocksItsButtonsThenStartsContinuesAndQuits()
    {
        // The menu keeps New Game locked for about three seconds: still locked at 2.9 s, open
        // after 0.2 s more (3.1 s total).
        Assert.Contains("[New Game] (locked)", Do("wait 2.9"));
        string menu = Do("wait 0.2");
        // The trailing newline proves no "(locked)" suffix follows the button name.
        Assert.Contains("[New Game]\n", menu);
        // With the fresh, empty save folder there is nothing to continue, so Continue stays
        // locked.
        Assert.Contains("[Continue] (locked)", menu);

        Assert.Contains("== SampleScene ==\nPlayer at (0, 0)", Do("button New Game", "wait 0.1"));
        Assert.Equal((1, 1), (Inventory.instance.numOfHealthPotions, Inventory.instance.numOfManaPotions));

        Teleport(3, -1);
        // Quitting to the menu restarts the lock, so the test waits another 3.1 s before pressing
        // Continue.
        Assert.Contains("[New Game] (locked)", Do("press Escape", "button Save", "button Quit", "button Yes"));
        Do("wait 3.1");
        // Continue restores the position saved just before quitting, (3, -1), rather than the
        // new-game start at (0, 0).
        Assert.Contains("Player at (3, -1)", Do("button Continue", "wait 0.1"));

        // The final Quit is the Main Menu's own button, which sets Engine.quit.
        Do("press Escape", "button Quit", "button Yes", "wait 3.1", "button Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void WalkingMovesAndSetsFlagsButNotWhileTalkingOrPaused()
    {
        NewGame();
        Animator animator = Player.GetComponent<Animator>();
        Do("move 1 0", "wait 0.5");
        // Walking right from x = 0 for 0.5 s reaches x = 2.6, that is 5.2 units per second,
        // checked to three decimals.
        Assert.Equal(2.6f, Player.transform.position.x, 3);
        Assert.True(animator.GetBool("walkingRight"));
        Do("move 0 -1");
        Assert.True(animator.GetBool("walkingForward"));
        Do("move 0 0");
        Assert.False(animator.GetBool("walkingForward") || animator.GetBool("walkingRight"));

        Vector3 still = Player.transform.position;
        // Escape pauses, so input given while paused must leave the player where they stood.
        Do("press Escape", "move 1 0", "wait 0.5");
        Assert.Equal(still, Player.transform.position);
        Do("move 0 0", "press Escape");

        Teleport(-1.6f, 0);
        // Pressing F next to the classmate opens a dialogue, and the player must not move while it
        // is showing.
        Do("press F", "move 0 1", "wait 0.5");
        Assert.Equal(new Vector3(-1.6f, 0, 0), Player.transform.position);
    }

    [Fact]
    public void TalkingShowsThePromptTypesSkipsAndMovesOn()
    {
        NewGame();
        Assert.Contains("Prompt: Press F", Do("move 0 1", "wait 0.3", "move 0 0"));
        // After 0.1 s the line is only partly typed, so just its first letters show.
        string typing = Do("press F", "wait 0.1");
        Assert.Contains("Line: No", typing);
        Assert.DoesNotContain("Line: No-Show: Hey, partner.", typing);
        // A click while typing completes the whole line at once.
        Assert.Contains("Line: No-Show: Hey, partner.", Do("click"));
        // The second click moves on; 3 s is enough for the next line to finish typing.
        Assert.Contains("Line: No-Show: I will do my part of the project later. Promise.", Do("wait 0.1", "click", "wait 3"));
        // Clicking after the last line closes the dialogue.
        Assert.DoesNotContain("Line:", Do("click", "wait 0.1"));
        Assert.DoesNotContain("Prompt", Do("move 0 -1", "wait 0.3", "move 0 0"));
    }

    [Fact]
    public void BigDialoguePortraitsFollowTheSideOfEachLine()
    {
        NewGame();
        Animator animator = GameObject.FindGameObjectWithTag("BigDialogue").GetComponent<Animator>();
        Teleport(5.5f, 0);
        Assert.Contains("Left Portrait: sprite Student", Do("press F", "wait 0.1"));
        // The door dialogue opens with the left-hand speaker, so both left flags are set.
        Assert.True(animator.GetBool("ifLeftStart") && animator.GetBool("isLeft"));
        // Two clicks reach a right-side line, which flips the animator from isLeft to isRight.
        Assert.Contains("Right Portrait: sprite Voice", Do("click", "wait 0.1", "click", "wait 0.1"));
        Assert.True(animator.GetBool("isRight") && !animator.GetBool("isLeft"));
    }

    [Fact]
    public void ClassmateGivesOnePotionOnceThenSaysTheAfterLine()
    {
        NewGame();
        Teleport(-1.6f, 0);
        Talk();
        Talk();
        // Two talks give one potion: the count goes from 1 to 2, not 3.
        Assert.Equal(2, Inventory.instance.numOfHealthPotions);
        Assert.Contains("Classmate: That was my only potion", Do("press F", "wait 2"));
    }

    [Fact]
    public void PickingUpAHealthPotionHidesItsSprite()
    {
        NewGame();
        Teleport(0, -2.5f);
        Assert.Contains("Potion Sprite: sprite health potion", Do("wait 0.1"));
        // The first F picks up the potion and removes its sprite; the second F must not add
        // another, leaving 2.
        Assert.DoesNotContain("Potion Sprite", Do("press F", "wait 0.1"));
        Do("press F", "wait 0.1");
        Assert.Equal(2, Inventory.instance.numOfHealthPotions);
    }

    [Fact]
    public void DoorsLeadToTheirTwinsAndTheOfficeOpensOnceMeatheadIsBeaten()
    {
        NewGame();
        Teleport(5.5f, 0);
        Do("press F", "wait 0.1");
        // The classroom door moves the player to (20, 0) at once, but hasLeftClassroom is set only
        // when its dialogue ends.
        Assert.Equal(new Vector3(20, 0, 0), Player.transform.position);
        Assert.False(Player.GetComponent<PlayerStoreInfo>().hasLeftClassroom);
        ClickThrough();
        Assert.True(Player.GetComponent<PlayerStoreInfo>().hasLeftClassroom);
        Assert.Contains("Fog: sprite fog", Do("wait 0.1"));
        Do("press F", "wait 0.1");
        // The hall door leads back to (6, 0), just beside the classroom door at 5.5.
        Assert.Equal(new Vector3(6, 0, 0), Player.transform.position);

        Teleport(29.5f, 0);
        // Before Meathead is beaten the office door only shows a locked message.
        Assert.Contains("The office is locked", Do("press F", "wait 2"));
        ClickThrough();
        DataPersistenceManager.instance.setMeatheadAsDefeated();
        Do("press F", "wait 0.1");
        Assert.Equal(new Vector3(40, 0, 0), Player.transform.position);
        Do("press F", "wait 0.1");
        // The office's own door returns to (30, 0), not to the 29.5 where the player stood.
        Assert.Equal(new Vector3(30, 0, 0), Player.transform.position);
    }

    [Fact]
    public void TheOfficePlaysItsMusicAndGivesTheBattleItsBackground()
    {
        NewGame();
        Teleport(40, 0);
        // Walking right from x = 40 for 0.4 s crosses into the office music zone; walking back
        // restores the overworld theme.
        Assert.Contains("Music: spooky office theme", Do("move 1 0", "wait 0.4", "move 0 0"));
        Assert.Contains("Music: overworld theme", Do("move -1 0", "wait 0.4", "move 0 0"));
        FightProfessor();
        Assert.Contains("Background: sprite office background", Do("wait 0.1"));
    }

    [Fact]
    public void WalkingAfterTheClassroomRaisesTheChanceOfAnEncounter()
    {
        NewGame();
        LeaveClassroom();
        Do("move 0 1");
        // Keeps walking for up to 30 s, stopping as soon as an encounter dialogue opens.
        for (int i = 0; i < 30 && !DialogueDisplayer.isDisplaying; i++) Do("wait 1");
        Assert.True(Player.GetComponent<PlayerMovement>().chanceToEncounter > 0);
        Assert.Contains("Line: Student: Something blocks your way!", Do("wait 3"));
        ClickThrough();
        Do("wait 2.1");
        // A random encounter fights one of these two enemies.
        Assert.Contains(Battle.enemyUnit.unitName, new[] { "Pop Quiz", "Overdue Essay" });
        Assert.DoesNotContain("Line:", Do("wait 20"));
    }

    [Fact]
    public void BeatingTheNoShowLeadsToMeatheadWhoseDefeatOpensTheOffice()
    {
        NewGame();
        LeaveClassroom();
        Teleport(0, 1.6f);
        Talk();
        Do("wait 2.1");
        Assert.Equal("No-Show", Battle.enemyUnit.unitName);
        WinBattle();
        // The beaten No-Show is gone from the scene; true also searches inactive objects.
        Assert.Empty(Object.FindObjectsOfType<NoShowOverworldScript>(true));

        Teleport(24, 0);
        Talk();
        Do("wait 2.1");
        Assert.Equal("Meathead", Battle.enemyUnit.unitName);
        WinBattle();
        Teleport(29.5f, 0);
        Do("press F", "wait 0.1");
        // Winning the real battle opens the office without calling setMeatheadAsDefeated by hand.
        Assert.Equal(new Vector3(40, 0, 0), Player.transform.position);
    }

    [Fact]
    public void BeatingTheProfessorLiftsTheFogAndEndsTheGame()
    {
        NewGame();
        LeaveClassroom();
        FightProfessor();
        WinBattle();
        // The win is written to the save file and the fog object is switched off.
        Assert.True(Saved().profHasBeenDefeated);
        Assert.False(Find<FogScript>().gameObject.activeSelf);
        Assert.Contains("Professor: You passed.", Do("wait 1"));
        ClickThrough();
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void PauseStopsTimeAndOffersResumeSaveLoadAndQuit()
    {
        // No trailing wait, so the first Escape lands on the pause menu straight after the scene
        // loads.
        Do("wait 3", "button New Game");
        Assert.Contains("[Resume]", Do("press Escape"));
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("[Resume]", Do("button Resume"));
        Assert.Equal(1f, Time.timeScale);

        Teleport(2, -1);
        Do("press Escape", "button Save", "button Resume");
        Teleport(4, -1);
        Do("press Escape", "button Load", "wait 0.1");
        // Load returns the player to the saved (2, -1), not the current (4, -1), and leaves time
        // running.
        Assert.Equal(new Vector3(2, -1, 0), Player.transform.position);
        Assert.Equal(1f, Time.timeScale);

        Assert.Contains("[Yes]", Do("press Escape", "button Quit"));
        // No closes the confirmation and leaves the pause menu open.
        string kept = Do("button No");
        Assert.DoesNotContain("[Yes]", kept);
        Assert.Contains("[Resume]", kept);
        Do("button Quit", "button Yes");
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void EverySavedFieldComesBackAfterSaveAndLoad()
    {
        NewGame();
        Teleport(-1.6f, 0);
        Talk();
        // Set directly, so the save covers this flag without going through the door.
        Player.GetComponent<PlayerStoreInfo>().hasLeftClassroom = true;
        Teleport(42, 0);
        Do("press Escape", "button Save", "button Resume");
        GameData saved = Saved();
        Assert.Equal((1, 2, 1), (saved.sceneLevel, saved.numOfHpPots, saved.numOfMpPots));
        Assert.True(saved.classmateHasGivenHP && saved.hasLeftClassroom && saved.isInProfessorsOffice);

        // Each restored value is changed first, so only Load can bring it back.
        Inventory.instance.numOfHealthPotions = 0;
        Player.GetComponent<PlayerStoreInfo>().hasLeftClassroom = false;
        Teleport(3, 3);
        Do("press Escape", "button Load", "wait 0.1");
        Assert.Equal(new Vector3(42, 0, 0), Player.transform.position);
        Assert.Equal(2, Inventory.instance.numOfHealthPotions);
        Assert.True(Player.GetComponent<PlayerStoreInfo>().hasLeftClassroom);
        Assert.True(Find<HealthPotClassmateScript>().HasGivenHealthPots);
        Assert.True(PlayerInteraction.instance.isInProfessorsOffice);

        Teleport(0, -1);
        EnterBattle();
        Battle.enemyUnit.currentHP = 7;
        // Saving mid-battle clears isStartOfBattle, so the next entry keeps the enemy's HP at 7
        // instead of resetting it.
        Do("press Escape", "button Save", "button Load", "wait 0.1");
        Assert.False(Saved().isStartOfBattle);
        EnterBattle();
        Assert.Equal(7, Battle.enemyUnit.currentHP);
    }
}
