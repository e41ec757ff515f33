/*
 * Register makes the shared prefabs first and only then registers one builder method for each
 * scene name with Engine, so the static prefab fields are already set whenever a builder reads
 * them. Each builder wires components the way the editor would: it assigns public fields directly,
 * fills private serialized fields through Set's reflection, and hooks up clicks and pointer events
 * as listeners. Small helpers create tagged and positioned objects, parse dialogue from "Name:
 * text" strings, and build doors, people, enemies, battle stations, HUDs and skill buttons that
 * show a description on hover.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Builds the three scenes (build order Main Menu, SampleScene, BattleScene) and the prefabs in code, as the
/// scene files would set them up in the Unity editor. Dialogue lines are placeholders, art is blank sprites.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Prefabs shared by the builders: the prompt and damage-number texts, the battle sprite of the
    /// student, and five enemies.
    /// </summary>
    static GameObject prompt, damageNumber, playerBattle, popQuiz, overdueEssay, meathead, noShow, professor;

    public static void Register()
    {
        prompt = Engine.Prefab("Prompt");
        prompt.AddComponent<TextMeshProUGUI>().text = "Press F";
        prompt.AddComponent<FloatingText>();
        damageNumber = Engine.Prefab("Damage Number");
        damageNumber.AddComponent<TextMeshProUGUI>();
        playerBattle = Engine.Prefab("Student");
        // The PlayerBattle tag keeps this battle sprite apart from the overworld object tagged
        // Player, which Screen looks up.
        playerBattle.tag = "PlayerBattle";
        playerBattle.AddComponent<SpriteRenderer>().sprite = Blank("student");
        playerBattle.AddComponent<Animator>();
        // The numbers are max HP and damage, so Pop Quiz starts at 20 of 20 HP and hits for 3; the
        // type argument chooses the enemy's turn logic.
        popQuiz = Enemy<EnemyBattleScript>("Pop Quiz", 20, 3);
        overdueEssay = Enemy<EnemyBattleScript>("Overdue Essay", 25, 3);
        noShow = Enemy<NoShowBattleScript>("No-Show", 30, 4);
        meathead = Enemy<MeatheadBattleScript>("Meathead", 40, 5);
        professor = Enemy<ProfessorBattleScript>("Professor", 50, 6);

        // Registered in the build order named above.
        Engine.AddScene("Main Menu", MainMenuScene);
        Engine.AddScene("SampleScene", SampleScene);
        Engine.AddScene("BattleScene", BattleScene);
    }

    static void MainMenuScene()
    {
        GameObject menuObject = Make("Main Menu");
        MainMenu menu = menuObject.AddComponent<MainMenu>();
        Label("Title", menuObject, "The Student: a classroom RPG");
        // The menu's button fields are private, so Set finds them by their exact field name; a
        // name that matches no field makes GetField return null and SetValue throw.
        Set(menu, "newGameButton", MakeButton("New Game", menuObject, menu.OnNewGameClicked));
        Set(menu, "continueGameButton", MakeButton("Continue", menuObject, menu.OnContinueGameClicked));
        Set(menu, "quitGameButton", MakeButton("Quit", menuObject, menu.OnQuitGameClicked));
        // The persistence manager's Awake keeps only the first instance, so when the menu is built
        // again the new copy destroys itself.
        Make("Data Persistence Manager").AddComponent<DataPersistenceManager>();
    }

    static void SampleScene()
    {
        // Kept across scenes, each root with its *DND script.
        GameObject player = Make("Player", null, "Player");
        player.AddComponent<SpriteRenderer>().sprite = Blank("student");
        player.AddComponent<PlayerInput>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<Animator>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        // The two common enemies are handed to the movement script; the story enemies are wired
        // through PlayerInteraction and the people below.
        movement.enemyPrefabs = new[] { popQuiz, overdueEssay };
        movement.startOfRandomEncounterDialogue = Dialogue("Student: Something blocks your way!");
        PlayerInteraction interaction = player.AddComponent<PlayerInteraction>();
        interaction.floatingText = prompt;
        interaction.profBattlePrefab = professor;
        interaction.meatheadBattlePrefab = meathead;
        // A leading < or > sets the portrait side: the Student speaks on the left and the Voice on
        // the right.
        interaction.leftClassroomDialgue = Dialogue("<Student: Out of the classroom at last.", ">Voice: Careful, the hallway is full of trouble.");
        player.AddComponent<PlayerScript>();
        player.AddComponent<PlayerStoreInfo>();
        Unit unit = player.AddComponent<Unit>();
        unit.unitName = "Student";
        unit.damage = 10;
        // Chained assignment starts the student at full health, 60 of 60, and full mana, 40 of 40.
        unit.maxHP = unit.currentHP = 60;
        unit.maxMP = unit.currentMP = 40;
        player.AddComponent<PauseScript>();
        player.AddComponent<PlayerDND>();
        // The camera is a child of the player, so it moves with the player.
        GameObject camera = Make("Camera", player);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();

        GameObject managers = Make("Managers");
        managers.AddComponent<Inventory>();
        managers.AddComponent<ManagersDND>();

        // The small box has only a box and a line of text; the big one also gets an Animator and
        // left and right portrait images.
        DialogueDisplayer small = DialogueBox("Small Dialogue", "SmallDialogue", false);
        small.gameObject.AddComponent<SmallDialogueDND>();
        DialogueDisplayer big = DialogueBox("Big Dialogue", "BigDialogue", true);
        big.gameObject.AddComponent<BigDialogueDND>();

        GameObject pauseMenu = Make("Pause Menu", null, "PauseMenu");
        // The pause canvas starts disabled, so Screen lists none of the pause buttons, and the
        // button command cannot reach them, until it is enabled.
        pauseMenu.AddComponent<Canvas>().enabled = false;
        PauseFunctions pause = pauseMenu.AddComponent<PauseFunctions>();
        pauseMenu.AddComponent<PauseControl>();
        pauseMenu.AddComponent<PauseDND>();
        MakeButton("Resume", pauseMenu, pause.Unpause);
        MakeButton("Save", pauseMenu, pause.SaveGame);
        MakeButton("Load", pauseMenu, pause.LoadGame);
        MakeButton("Quit", pauseMenu, pause.QuitGame);
        // The quit pop-up is a child of the pause menu, so the disabled pause canvas hides it as
        // well.
        GameObject quitPopUp = Make("Quit Pop-Up", pauseMenu, "QuitGamePopUp");
        Label("Question", quitPopUp, "Quit to the main menu?");
        MakeButton("Yes", quitPopUp, pause.QuitGameYes);
        MakeButton("No", quitPopUp, pause.QuitGameNo);

        Make("Event System").AddComponent<EventSystemDND>();

        GameObject doors = Make("Doors");
        doors.AddComponent<DoorDND>();
        SceneManagement sceneManagement = doors.AddComponent<SceneManagement>();
        // Each door is a collider tagged Door at its own x, with exactly one DoorObject flag set:
        // the classroom exit at 6, the hallway doors at 20 and 30, and the office exit at 40.
        Set(sceneManagement, "doorToHallwayFromClassroom", Door("Classroom Door", doors, 6, new DoorObject { doorToHallwayFromClassroom = true }));
        Set(sceneManagement, "doorToClassroom", Door("Hallway Classroom Door", doors, 20, new DoorObject { hallwayToClassroomDoor = true }));
        Set(sceneManagement, "doorToOffice", Door("Hallway Office Door", doors, 30, new DoorObject { hallwayToOfficeDoor = true }));
        Set(sceneManagement, "doorToHallwayFromOffice", Door("Office Door", doors, 40, new DoorObject { doorToHallwayFromOffice = true }));
        Set(sceneManagement, "audioSource", doors.AddComponent<AudioSource>());
        // The clips carry only a name, which Screen prints after "Music:" while the source is
        // playing.
        Set(sceneManagement, "mainOverworld", new AudioClip { name = "overworld theme" });
        Set(sceneManagement, "spookyOffice", new AudioClip { name = "spooky office theme" });
        sceneManagement.diaglogue = small;
        sceneManagement.hasNotDefeatedMeathead = Dialogue("Student: The office is locked. Meathead guards the key.");

        Make("Test Thing").AddComponent<TestThingDND>();

        // This visit only.
        Make("Game Manager").AddComponent<GameManagerScript>();

        // The classroom, around the origin.
        Interaction classmate = Person("Classmate", "GivesHPPot", -3, 0, Dialogue("Classmate: Take this health potion for the road."));
        // The classmate is the one person tagged GivesHPPot and not Interactable; afterHP holds a
        // second dialogue beside the starting one.
        classmate.gameObject.AddComponent<HealthPotClassmateScript>().afterHP = Dialogue("Classmate: That was my only potion. Good luck!");

        // The hallway, from x 20 to 30.
        Interaction meatheadPerson = Person("Meathead", "Interactable", 25, 0, Dialogue("Meathead: Nobody gets to the office. Go bother the no-show."));
        meatheadPerson.gameObject.AddComponent<MeatheadOverworld>().dialogueAfterNoShow = Dialogue("Meathead: You beat the no-show? Then face me!");
        // The fog hangs at (25, 2), above Meathead, with its renderer disabled, so it stays off
        // the screen until something enables it.
        GameObject fog = Make("Fog", null, "Fog", 25, 2);
        fog.AddComponent<SpriteRenderer>().sprite = Blank("fog");
        fog.GetComponent<SpriteRenderer>().enabled = false;
        fog.AddComponent<FogScript>();

        // The No-Show stands 3 units above the classroom's origin and is the one person given a
        // battlePrefab here.
        Interaction noShowPerson = Person("No-Show", "Interactable", 0, 3, Dialogue("No-Show: Hey, partner.", "No-Show: I will do my part of the project later. Promise."));
        noShowPerson.battlePrefab = noShow;
        NoShowOverworldScript noShowScript = noShowPerson.gameObject.AddComponent<NoShowOverworldScript>();
        // The no-show script gets a reference to Meathead's object, so it can act on the hallway
        // guard.
        noShowScript.meathead = meatheadPerson.gameObject;
        noShowScript.dialogueAfterLeavingClassroom = Dialogue(">No-Show: You left without me? Then let's settle the project!", "<Student: Fine. Let's go.");

        // The potion's sprite sits on a child object, so the Health Potion object itself lists
        // only its name under its child's sprite line.
        GameObject potion = Make("Health Potion", null, "HealthPot", 0, -3);
        potion.AddComponent<BoxCollider2D>();
        potion.AddComponent<HealthPot>();
        Make("Potion Sprite", potion).AddComponent<SpriteRenderer>().sprite = Blank("health potion");

        // The professor's office, from x 40 to 48.
        GameObject office = Make("Professor's Office", null, "ProfessorOffice", 45, 0);
        // A 6 by 6 collider centred on (45, 0) spans x 42 to 48 and y -3 to 3.
        office.AddComponent<BoxCollider2D>().size = new Vector2(6, 6);
        Interaction professorPerson = Person("Professor", "Interactable", 46, 0,
            Dialogue(">Professor: So you want to pass my class?", "<Student: I do.", ">Professor: Then prove it!"));
        // Unlike the other people, the professor uses the big dialogue box and has triggerFight
        // set from the start.
        professorPerson.smallInteraction = false;
        professorPerson.bigInteraction = true;
        professorPerson.triggerFight = true;
        professorPerson.gameObject.AddComponent<ProfessorOverworldScript>().winGameDialogue =
            Dialogue(">Professor: You passed. The fog lifts.", "<Student: I won!");
    }

    static void BattleScene()
    {
        // EnemyBattleScript.StartTurn finds this BattleSystem through the Battle System tag, so
        // the tag must stay as it is.
        GameObject systemObject = Make("Battle System", null, "Battle System");
        BattleSystem battle = systemObject.AddComponent<BattleSystem>();
        PlayerSkills skills = systemObject.AddComponent<PlayerSkills>();
        skills.battleSystem = battle;
        SkillButtonHandler handler = systemObject.AddComponent<SkillButtonHandler>();
        ChangePlayerHUDToDescription swap = systemObject.AddComponent<ChangePlayerHUDToDescription>();
        battle.playerPrefab = playerBattle;
        // Pop Quiz is the default enemy prefab.
        battle.enemyPrefab = popQuiz;

        battle.background = Make("Background");
        battle.background.AddComponent<SpriteRenderer>().sprite = Blank("classroom background");
        battle.officeBackgroud = Blank("office background");
        battle.playerBattleStation = Station("Player Station", -4, true);
        battle.enemyBattleStation = Station("Enemy Station", 4, false);
        // The dialogue label starts empty, so Screen lists it only once the battle writes a line
        // into it, as Attack does.
        battle.dialogueText = Label("Dialogue", systemObject);
        battle.playerHUD = Hud("Player HUD", true);
        battle.enemyHUD = Hud("Enemy HUD", false);

        GameObject combat = Make("Combat Buttons");
        MakeButton("Attack", combat, battle.OnAttackButton);
        // The skills button is the only combat button that gets a tag.
        MakeButton("Skills", combat, handler.OnSkillButton).tag = "SkillButton";
        MakeButton("Inventory", combat, battle.OnIventoryButton);
        battle.combatButtons = combat;
        battle.inventoryButtons = Make("Inventory Buttons");
        battle.hpPotButton = MakeButton("HP Potion", battle.inventoryButtons, battle.OnHPPotButton).gameObject;
        battle.mpPotButton = MakeButton("MP Potion", battle.inventoryButtons, battle.OnMPPotButton).gameObject;
        MakeButton("Cancel", battle.inventoryButtons, battle.OnCancelButton);
        // Inventory buttons start hidden, so only the combat buttons show at first.
        battle.inventoryButtons.SetActive(false);

        swap.playerHUD = battle.playerHUD.gameObject;
        swap.skillDescriptionHUD = Make("Skill Description");
        // All skill buttons share this one description text, and each hover overwrites it.
        TextMeshProUGUI description = Make("Description", swap.skillDescriptionHUD).AddComponent<TextMeshProUGUI>();
        swap.skillDescriptionHUD.SetActive(false);

        handler.battleSystem = battle;
        handler.playerSkills = skills;
        handler.combatButtons = combat;
        handler.skillButtons1 = Make("Skills Page 1");
        // Page 1 holds Mind Crush and Critical Analysis with Next and Cancel, page 2 holds two
        // skills with Next and Previous, and page 3 holds one skill with Previous.
        handler.mindCrushButton = Skill("Mind Crush", handler.skillButtons1, handler.OnMindCrushButton, swap, description,
            "Mind Crush (25 MP): 1.5 times your damage, and a chance to stun.");
        handler.criticalAnalysisButton = Skill("Critical Analysis", handler.skillButtons1, handler.OnCriticalAnalysisButton, swap, description,
            "Critical Analysis (5 MP): half again your damage for 3 turns.");
        MakeButton("Next", handler.skillButtons1, handler.OnFirstNextButton);
        MakeButton("Cancel", handler.skillButtons1, handler.OnCancelButton);
        handler.skillButtons2 = Make("Skills Page 2");
        handler.planAheadButton = Skill("Plan Ahead", handler.skillButtons2, handler.OnPlanAheadButton, swap, description,
            "Plan Ahead (12 MP): triple damage on your fourth turn from now.");
        handler.psychicDisruptorButton = Skill("Psychic Disruptor", handler.skillButtons2, handler.OnPsychicDisruptorButton, swap, description,
            "Psychic Disruptor (8 MP): 1.2 times your damage.");
        MakeButton("Next", handler.skillButtons2, handler.OnSecondNextButton);
        MakeButton("Previous", handler.skillButtons2, handler.OnFirstPreviousButton);
        handler.skillButtons3 = Make("Skills Page 3");
        handler.mentalBreakdownButton = Skill("Mental Breakdown", handler.skillButtons3, handler.OnMentalBreakdownButton, swap, description,
            "Mental Breakdown (5 MP): the enemy's damage falls by 40% for 3 turns.");
        MakeButton("Previous", handler.skillButtons3, handler.OnSecondPreviousButton);
        // All three skill pages are built and then hidden.
        handler.skillButtons1.SetActive(false);
        handler.skillButtons2.SetActive(false);
        handler.skillButtons3.SetActive(false);
    }

    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0)
    {
        // The position is set after parenting and is in world space, so x and y hold wherever the
        // parent is; a null parent leaves the object at the scene root.
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent?.transform);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    // Sets a private [SerializeField] as the scene asset would.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// A blank sprite carries only a name, which Screen prints after "sprite".
    /// </summary>
    static Sprite Blank(string name) => new Sprite { name = name };

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, GameObject parent, UnityAction onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    // Each line is "Name: text"; a leading < or > puts the speaker's portrait on the left or the right.
    static DialogueObject Dialogue(params string[] lines)
    {
        DialogueObject dialogue = ScriptableObject.CreateInstance<DialogueObject>();
        // Each line becomes a DialogueLine: ">Professor: Then prove it!" gives name Professor,
        // text "Then prove it!", right true and left false.
        dialogue.dialogueLines = lines.Select(line =>
        {
            // Splits at the first ": " only, so the text may hold more colons; every line needs
            // that separator, or parts[1] does not exist.
            string[] parts = line.TrimStart('<', '>').Split(": ", 2);
            return new DialogueLine { name = parts[0], dialogue = parts[1], left = line[0] == '<', right = line[0] == '>', characterImage = Blank(parts[0]) };
        }).ToArray();
        // The side the portrait starts on comes from the first line only; a first line with
        // neither < nor > leaves both flags false.
        dialogue.dialogueImages = new DialogueImages { leftStart = lines[0][0] == '<', rightStart = lines[0][0] == '>' };
        return dialogue;
    }

    static DialogueDisplayer DialogueBox(string name, string tag, bool big)
    {
        GameObject root = Make(name, null, tag);
        DialogueDisplayer displayer = root.AddComponent<DialogueDisplayer>();
        // isSmall is the opposite of big.
        displayer.isSmall = !big;
        displayer.textAnimator = root.AddComponent<AnimateText>();
        GameObject box = Make("Box", root);
        Set(displayer, "dialogueBox", box);
        Set(displayer, "dialogueText", Make("Line", box).AddComponent<TextMeshProUGUI>());
        if (big)
        {
            root.AddComponent<Animator>();
            displayer.leftCharacterObject = Make("Left Portrait", box);
            displayer.leftCharacterObject.AddComponent<Image>();
            displayer.rightCharacterObject = Make("Right Portrait", box);
            displayer.rightCharacterObject.AddComponent<Image>();
        }
        return displayer;
    }

    static GameObject Door(string name, GameObject parent, float x, DoorObject doorBools)
    {
        GameObject door = Make(name, parent, "Door", x);
        door.AddComponent<BoxCollider2D>();
        door.AddComponent<DoorScript>().doorBools = doorBools;
        return door;
    }

    static Interaction Person(string name, string tag, float x, float y, DialogueObject dialogue)
    {
        GameObject person = Make(name, null, tag, x, y);
        person.AddComponent<SpriteRenderer>().sprite = Blank(name);
        person.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        Interaction interaction = person.AddComponent<Interaction>();
        // The person's object name also serves as its Interaction id, such as "No-Show".
        interaction.id = name;
        interaction.floatingText = prompt;
        interaction.smallInteraction = true;
        interaction.setOfDialogue = dialogue;
        return interaction;
    }

    /// <summary>
    /// The constraint makes T an EnemyBattleScript or a subclass of it, so the enemy gets either
    /// the common turn or a story override.
    /// </summary>
    static GameObject Enemy<T>(string name, int hp, float damage) where T : EnemyBattleScript, new()
    {
        GameObject enemy = Engine.Prefab(name);
        enemy.AddComponent<SpriteRenderer>().sprite = Blank(name);
        enemy.AddComponent<Animator>();
        Unit unit = enemy.AddComponent<Unit>();
        unit.unitName = name;
        unit.damage = damage;
        // Enemies start at full health; damage stays a float on Unit, and EnemyBattleScript.Attack
        // cuts it to an int when it hits.
        unit.maxHP = unit.currentHP = hp;
        enemy.AddComponent<T>();
        return enemy;
    }

    static Transform Station(string name, float x, bool isPlayer)
    {
        GameObject station = Make(name, null, "Untagged", x);
        BattleFloatingText floatingText = station.AddComponent<BattleFloatingText>();
        floatingText.floatingTextPrefab = damageNumber;
        // The player station at x -4 and the enemy station at x 4 each get exactly one of the two
        // flags.
        floatingText.isPlayer = isPlayer;
        floatingText.isEnemy = !isPlayer;
        return station.transform;
    }

    static BattleHUD Hud(string name, bool isPlayer)
    {
        GameObject hudObject = Make(name);
        BattleHUD hud = hudObject.AddComponent<BattleHUD>();
        hud.isPlayer = isPlayer;
        hud.nameText = Label("Name", hudObject);
        hud.hpSlider = Make("HP", hudObject).AddComponent<Slider>();
        // Only the player's HUD gets an MP slider and the number labels for HP, MP and potions.
        if (isPlayer)
        {
            hud.mpSlider = Make("MP", hudObject).AddComponent<Slider>();
            hud.currentHPLiteral = Label("Current HP", hudObject);
            hud.maxHPLiteral = Label("Max HP", hudObject);
            hud.currentMPLiteral = Label("Current MP", hudObject);
            hud.maxMPLiteral = Label("Max MP", hudObject);
            hud.amountOfHPPotsLiteral = Label("HP Potions", hudObject);
            hud.amountOfMPPotsLiteral = Label("MP Potions", hudObject);
        }
        return hud;
    }

    static Button Skill(string name, GameObject page, UnityAction onClick, ChangePlayerHUDToDescription swap, TMP_Text descriptionText, string description)
    {
        Button button = MakeButton(name, page, onClick);
        SkillDescriptions skill = button.gameObject.AddComponent<SkillDescriptions>();
        skill.skillDescription = descriptionText;
        skill.descriptionText = ScriptableObject.CreateInstance<SkillDescriptionObject>();
        skill.descriptionText.Description = description;
        // Pointer enter first writes this skill's text and then swaps the player HUD for the
        // description panel; pointer exit swaps back and leaves the text in place. Program's hover
        // and unhover commands fire exactly these entries.
        EventTrigger trigger = button.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry enter = new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
        enter.callback.AddListener(skill.setSkillDescriptionText);
        enter.callback.AddListener(swap.ChangePlayerHUDToDescriptionFunction);
        EventTrigger.Entry exit = new EventTrigger.Entry { eventID = EventTriggerType.PointerExit };
        exit.callback.AddListener(swap.ChangeDescriptionToPlayerHUDFunction);
        trigger.triggers.Add(enter);
        trigger.triggers.Add(exit);
        return button;
    }
}
