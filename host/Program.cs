/*
 * Reads commands from standard input until input ends or Engine.quit is set, and after each one
 * prints a text picture of the active scene. Game.Command splits a line into words and turns it
 * into an engine action, a direct button click or a call to an event trigger's listeners, then
 * moves frames forward through Engine and calls Screen. Screen and the button and hover lookups
 * all use Visible. Visible keeps only components on active objects that have no disabled Canvas on
 * themselves or any parent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The console host: builds the scenes in the engine's stead, loads the Main Menu, then runs one typed command a line.
Scenes.Register();
Engine.Boot();
Engine.Frame();
// The first screen is printed only after Boot and one Frame, so the Main Menu is already set up
// when it is shown.
Console.WriteLine(Game.Screen());
string line;
// ReadLine returns null at the end of input, which ends the loop just as a quit does.
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    Console.WriteLine(Game.Command(line));
}

public static class Game
{
    const string Help = "Commands: wait S | move X Y | press F | press Escape | click | button NAME | hover NAME | unhover NAME | quit";

    // Runs one command, then one frame (wait runs S seconds of frames) and the first frame of a scene they loaded, and returns the screen.
    public static string Command(string line)
    {
        // Runs of spaces collapse, so "move  2   3" gives three words; a blank line gives no
        // words, FirstOrDefault yields null, and the switch falls to the help text.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The words after the command, joined with single spaces, so names that contain spaces
        // still match: "button New Game" gives rest "New Game".
        string rest = string.Join(" ", words.Skip(1));
        switch (words.FirstOrDefault())
        {
            case "wait":
                // The invariant culture makes "wait 0.5" parse with a dot as the decimal separator
                // whatever the machine's locale is.
                Engine.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                // Wait runs its own frames, so this skips the single Frame after the switch.
                return Settled();
            case "move":
                // Takes exactly the next two words as x and y: "move 1 0" sends the Move action
                // the vector (1, 0).
                Engine.Act("Move", new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
                break;
            // Only F and Escape are known keys; "press Q" matches neither guard and reaches
            // default.
            case "press" when rest == "F":
                Engine.Act("Interact");
                break;
            case "press" when rest == "Escape":
                Engine.Act("Pause");
                break;
            case "click":
                Engine.Click();
                break;
            case "button":
                // Matches on the exact GameObject name, and only a visible and interactable
                // button; if several share the name, the first one found is used.
                Button button = Visible<Button>().FirstOrDefault(b => b.gameObject.name == rest && b.interactable);
                if (button == null) return "No clickable button " + rest;
                button.onClick.Invoke();
                break;
            case "hover":
            case "unhover":
                EventTrigger trigger = Visible<EventTrigger>().FirstOrDefault(t => t.gameObject.name == rest);
                if (trigger == null) return "Nothing to hover named " + rest;
                EventTriggerType type = words[0] == "hover" ? EventTriggerType.PointerEnter : EventTriggerType.PointerExit;
                // Runs every entry registered for that event type, so a skill button's enter entry
                // fills in its description and swaps the HUD in one step.
                foreach (EventTrigger.Entry entry in trigger.triggers.Where(e => e.eventID == type)) entry.callback.Invoke();
                break;
            case "quit":
                // Returns at once and skips the frame, so the reply is "Bye." and not a screen.
                Application.Quit();
                return "Bye.";
            default:
                return Help;
        }
        // One frame lets the action take effect before the screen is read.
        Engine.Frame();
        return Settled();
    }

    // A player sees a new scene only after its first frame, as at boot.
    static string Settled()
    {
        if (Engine.sceneIsNew) Engine.Frame();
        return Screen();
    }

    // The scene's name, the player's place, every visible text, slider, sprite and button, and the music.
    public static string Screen()
    {
        string scene = SceneManager.GetActiveScene().name;
        StringBuilder screen = new StringBuilder($"== {scene} ==\n");
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // The position line is left out on the Main Menu, and when nothing is tagged Player;
        // Unity's bool conversion also counts a destroyed player as missing.
        if (player && scene != "Main Menu") screen.AppendLine("Player at " + player.transform.position);
        // Goes through Transform because every GameObject has exactly one, so each visible object
        // is visited once.
        foreach (GameObject g in Visible<Transform>().Select(t => t.gameObject))
        {
            // Legacy Text wins over TextMeshPro, and empty text is not listed.
            string text = g.GetComponent<Text>()?.text ?? g.GetComponent<TMP_Text>()?.text;
            if (!string.IsNullOrEmpty(text)) screen.AppendLine($"{g.name}: {text}");
            if (g.GetComponent<Slider>() is Slider slider) screen.AppendLine($"{g.name}: {slider.value}/{slider.maxValue}");
            // An enabled SpriteRenderer gives the sprite. A disabled one falls back to an Image,
            // which the fog does not have, so the hidden fog shows no sprite.
            Sprite sprite = g.GetComponent<SpriteRenderer>() is SpriteRenderer renderer && renderer.enabled ? renderer.sprite : g.GetComponent<Image>()?.sprite;
            if (sprite) screen.AppendLine($"{g.name}: sprite {sprite.name}");
            // Brackets mark the names that the button command takes; a "(locked)" button is not
            // interactable, and that command will not click it.
            if (g.GetComponent<Button>() is Button button) screen.AppendLine($"[{g.name}]" + (button.interactable ? "" : " (locked)"));
            // Only a playing AudioSource is listed, by the name of its clip.
            if (g.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying) screen.AppendLine("Music: " + audio.clip.name);
        }
        return screen.ToString();
    }

    /// <summary>
    /// Passing false leaves out components on inactive objects; Hidden then drops objects under a
    /// disabled canvas, such as the closed pause menu.
    /// </summary>
    static IEnumerable<T> Visible<T>() where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>(false).Where(c => !Hidden(c.transform));

    /// <summary>
    /// Climbs from t to the root and is true once any Transform on the way has a disabled Canvas;
    /// passing the root reaches null, which means visible.
    /// </summary>
    static bool Hidden(Transform t) =>
        t != null && ((t.GetComponent<Canvas>() is Canvas canvas && !canvas.enabled) || Hidden(t.parent));
}
