using System;
using Atomic.Objects;
using Game.Engine;
using Plugins.SystemExt;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test plays one scene: the engine stand-in is unloaded before and after it. The scene pieces that several test
/// classes build are here.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        EngineHost.Reset();
    }

    public void Dispose()
    {
        EngineHost.Reset();
    }

    /// <summary>The target with the given serialized field, value pairs set.</summary>
    protected static T Set<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            Host.Set(target, (string)fields[i], fields[i + 1]);
        }

        return target;
    }

    /// <summary>The player character standing on a floor, with the scene's SoundManager.</summary>
    protected static Character Player(Vector3 position = default)
    {
        Level.Floor();
        Level.Sounds();
        return Level.Player(position);
    }

    /// <summary>The player whose interact key is E.</summary>
    protected static Character InteractPlayer()
    {
        Character character = Player();
        var input = new GameObject("Input");
        input.SetActive(false);
        Controller<InteractController>(input, "interactInput", Button(input, KeyCode.E), character);
        input.SetActive(true);
        return character;
    }

    protected static KeyboardInputButton Button(GameObject input, KeyCode key)
    {
        return Set(input.AddComponent<KeyboardInputButton>(), "key", key);
    }

    protected static T Controller<T>(GameObject input, string inputField, MonoBehaviour source, params AtomicObject[] targets)
        where T : BaseController
    {
        return Set(input.AddComponent<T>(), inputField, source, "targets", targets);
    }

    protected static PassiveInteract Passive(Vector3 position, InteractObjectEnum kind, Transform parent = null)
    {
        var go = new GameObject(kind.ToString());
        go.SetActive(false);
        go.transform.SetParent(parent);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 0.2f);
        var passive = Set(go.AddComponent<PassiveInteract>(), "passiveInteractComponent.interactObjectEnum.value", kind);
        go.SetActive(true);
        return passive;
    }

    protected static void Press(KeyCode key)
    {
        EngineHost.SetKey(key, true);
        EngineHost.Frame();
        EngineHost.SetKey(key, false);
        EngineHost.Frame();
    }

    /// <summary>The animation events the playing clip raises, in order.</summary>
    protected static void Clip(Character character, params string[] events)
    {
        foreach (string animEvent in events)
        {
            character.GetComponent<AnimatorDispatcher>().AnimatorEvent(animEvent);
            EngineHost.Frame();
        }
    }
}
