// The start: loads MainMenu, then reads gamepad and UI commands, one a line, runs the frames and
// prints what a player would see. It does the engine's part and nothing more.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The only button names press and release accept; each becomes the control path
    /// &lt;Gamepad&gt;/NAME, which is the binding PlayerInputs gives Jump, Run, Pause and
    /// Inventory.
    /// </summary>
    static readonly string[] Buttons = { "buttonSouth", "buttonWest", "start", "select" };
    /// <summary>
    /// Panels are printed in this order when GameObject.Find returns them, which it does only for
    /// active objects, so the status shows which of these are open.
    /// </summary>
    static readonly string[] Panels = { "MainMenuPanel", "HowToPlayPanel", "AuthorPanel", "TutorPanel", "HUD", "PausePanel",
        "OptionsPanel", "DeathScreen", "VictoryScreen", "InventoryMenu", "DialoguePanel" };
    static readonly string[] Signs = { "NPC1Sign", "NPC2Sign", "NPC3Sign", "LabelX", "LabelZ" };
    static readonly string[] States = { "isRunning", "isSprinting", "isJumping", "isFalling", "hasBeenHit", "hasDied" };

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        // The scene load completes inside a frame, so one frame runs before the first status line.
        EngineHost.Step();
        Console.WriteLine(Status());
        string line;
        // Reading stops at the end of input, on a line that is just quit (spaces around it
        // allowed), or once the game has called Application.Quit.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Runs of spaces give no empty words, and a blank line gives no words at all, so it
            // reaches the default case and prints the usage.
            string answer = Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            if (answer != null)
            {
                Console.WriteLine(answer);
            }
            Console.WriteLine(Status());
        }
    }

    /// <summary>
    /// The invariant culture makes 0.5 read as a half on any machine, while 0,5 fails and the
    /// command falls to the usage text.
    /// </summary>
    static bool Number(string text, out float value) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    static string Run(string[] words)
    {
        string name = words.Length > 1 ? words[1] : null;
        switch (words.FirstOrDefault())
        {
            // A case whose when clause fails falls through to default, so stick 1 or stick a 0
            // gets the usage text.
            case "stick" when words.Length == 3 && Number(words[1], out float x) && Number(words[2], out float y):
                EngineHost.SetControl("<Gamepad>/leftStick", new Vector2(x, y));
                return null;
            case "press" or "release" when words.Length == 2 && Buttons.Contains(name):
                EngineHost.SetControl("<Gamepad>/" + name, words[0] == "press");
                return null;
            // step alone runs one frame, and step 60 runs one second at timeScale 1; a count of 0
            // or less runs none.
            case "step" when words.Length == 1 || int.TryParse(name, out _):
                EngineHost.Step(words.Length == 1 ? 1 : int.Parse(name));
                return null;
            case "click" when words.Length == 2:
                // Click gives false when no active object has that name, or when it has neither a
                // Button nor a click handler.
                return EngineHost.Click(name) ? null : $"nothing active to click named {name}";
            case "slide" when words.Length == 3 && Number(words[2], out float value):
                Slider slider = GameObject.Find(name)?.GetComponent<Slider>();
                if (slider == null)
                {
                    return $"no active slider named {name}";
                }
                slider.value = value;
                return null;
            default:
                return $"unknown command: {string.Join(' ', words)} (stick X Y, press C, release C, step N, click NAME, slide NAME V, quit)";
        }
    }

    static string Status()
    {
        string scene = SceneManager.GetActiveScene().name;
        string panels = string.Join(" ", Panels.Where(p => GameObject.Find(p) != null));
        GameObject player = GameObject.FindWithTag("Player");
        // The main menu has no Player, so there only the scene and its panels are printed.
        if (player == null)
        {
            return $"[{scene}] panels: {panels}";
        }
        CharacterMovement movement = player.GetComponent<CharacterMovement>();
        HealthManager health = player.GetComponent<HealthManager>();
        WinningScript winning = player.GetComponent<WinningScript>();
        Animator animator = player.GetComponent<Animator>();
        // One mark is printed per enabled heart image, filled when its sprite is named fullHeart,
        // so three shown hearts with two full print ♥♥♡.
        string hearts = string.Concat(health.hearts.Where(h => h.enabled).Select(h => h.sprite?.name == "fullHeart" ? "♥" : "♡"));
        string states = string.Join(" ", States.Where(animator.GetBool));
        string flags = string.Join(" ", new[] { ("mission1", winning.mission1), ("mission2", winning.mission2), ("mission3", winning.mission3),
            ("mushroom", winning.mushroom), ("doubleJumpDone", winning.doubleJumpDone) }.Where(f => f.Item2).Select(f => f.Item1));
        string dialogue = GameObject.Find("DialogueText")?.GetComponent<TMP_Text>().text;
        string signs = string.Join(" ", Signs.Where(s => GameObject.Find(s)?.GetComponent<MeshRenderer>().enabled == true));
        // A filled slot prints as Potion×2 and an empty one as -, with * after the selected one,
        // e.g. Potion×3* - - - - -.
        string slots = string.Join(" ", GameObject.Find("Inventory").GetComponent<InventoryManager>().itemSlot
            .Select(s => (s.quantity > 0 ? $"{s.itemName}×{s.quantity}" : "-") + (s.thisItemSelected ? "*" : "")));
        return $"[{scene}] player {player.transform.position} axis {(movement.xAxis ? "X" : "Z")} | hearts {hearts} | anim {states} | "
            + $"enemies {winning.enemies} | flags {flags} | panels {panels} | dialogue \"{dialogue}\" | signs {signs} | slots {slots} | time {Time.timeScale}";
    }
}
