using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test afresh and drives the game as the start does: scenes loaded through
/// SceneManager, the gamepad, clicks and frames.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        EngineHost.Reset();
        Scenes.Register();
    }

    protected static GameObject Player => GameObject.FindWithTag("Player");
    protected static CharacterMovement Movement => Player.GetComponent<CharacterMovement>();
    protected static HealthManager Health => Player.GetComponent<HealthManager>();
    protected static WinningScript Winning => Player.GetComponent<WinningScript>();
    protected static InventoryManager Inventory => Get<InventoryManager>("Inventory");
    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Step(2);
    }

    protected static void Step(int frames = 1) => EngineHost.Step(frames);
    protected static void Stick(float x, float y) => EngineHost.SetControl("<Gamepad>/leftStick", new Vector2(x, y));

    protected static void Press(string button)
    {
        EngineHost.SetControl("<Gamepad>/" + button, true);
        Step();
        EngineHost.SetControl("<Gamepad>/" + button, false);
    }

    protected static void Place(float x, float y, float z)
    {
        Player.transform.position = new Vector3(x, y, z);
        Step(5);
    }

    protected static void Click(string name) => Assert.True(EngineHost.Click(name), name);

    /// <summary>What the stand-in prints while the action runs: sounds, loads, log lines.</summary>
    protected static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return writer.ToString();
    }

    /// <summary>Jumps, waits past the coyote time, then jumps again in the air.</summary>
    protected static void DoubleJump()
    {
        Press("buttonSouth");
        Step(30);
        Press("buttonSouth");
        Step(90);
    }

    /// <summary>Pushes the stick up for a frame in an NPC's trigger, then presses Jump until the
    /// dialogue closes.</summary>
    protected static void Talk()
    {
        Stick(0, 1);
        Step();
        Stick(0, 0);
        for (int i = 0; i < 20 && Shown("DialoguePanel"); i++)
        {
            Press("buttonSouth");
        }
        Assert.False(Shown("DialoguePanel"));
    }
}
