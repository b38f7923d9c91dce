using System;
using Atomic.Objects;
using Game.Engine;
using Plugins.SystemExt;
using UnityEngine;

/// <summary>
/// Builds one small level in code, as a scene would hold it: a floor, the player character and the
/// controllers that feed it keyboard input. Then it runs the player loop, holding W and later pressing
/// the jump key, and prints where the character is.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Level.Floor();
        Level.Sounds();
        var character = Level.Player(Vector3.zero);

        var input = new GameObject("Input");
        input.SetActive(false);
        var direction = input.AddComponent<KeyboardInputDirection>();
        var jumpButton = input.AddComponent<KeyboardInputButton>();
        Host.Set(jumpButton, "key", KeyCode.Space);
        var moveController = input.AddComponent<MoveController>();
        Host.Set(moveController, "moveInput", direction);
        Host.Set(moveController, "targets", new AtomicObject[] { character });
        var jumpController = input.AddComponent<JumpController>();
        Host.Set(jumpController, "jumpInput", jumpButton);
        Host.Set(jumpController, "targets", new AtomicObject[] { character });
        input.SetActive(true);

        EngineHost.Seconds(0.5f);
        Print(character, "standing");

        EngineHost.SetKey(KeyCode.W, true);
        for (int i = 0; i < 4; i++)
        {
            EngineHost.Seconds(0.25f);
            Print(character, "walking forward");
        }

        EngineHost.SetKey(KeyCode.Space, true);
        EngineHost.Frame();
        EngineHost.SetKey(KeyCode.Space, false);
        for (int i = 0; i < 8; i++)
        {
            EngineHost.Seconds(0.1f);
            Print(character, "jumping");
        }

        EngineHost.SetKey(KeyCode.W, false);
        EngineHost.Seconds(1f);
        Print(character, "landed");
    }

    private static void Print(Character character, string what)
    {
        Vector3 position = character.transform.position;
        Console.WriteLine($"t={Time.time,5:0.00}s  {what,-16} x={position.x,6:0.00} y={position.y,6:0.00} z={position.z,6:0.00}");
    }
}
