using Game.Engine;
using Plugins.PhysicEngine;
using Plugins.SystemExt;
using UnityEngine;

/// <summary>
/// The pieces of a level as a scene holds them, built in code: the host's stand-in for a scene file. The example and the
/// tests build their scenes from these.
/// </summary>
public static class Level
{
    /// <summary>A solid box whose top face lies at the given height.</summary>
    public static BoxCollider Floor(float top = 0f, float size = 100f)
    {
        var floor = new GameObject("Floor").AddComponent<BoxCollider>();
        floor.size = new Vector3(size, 1f, size);
        floor.transform.position = new Vector3(0f, top - 0.5f, 0f);
        return floor;
    }

    /// <summary>The global sound player with one blank clip for every character sound.</summary>
    public static SoundManager Sounds()
    {
        var config = ScriptableObject.CreateInstance<SoundConfig>();
        foreach (string clips in new[] { "characterDeath", "characterFootstep", "characterJump", "characterPush", "characterPickup" })
        {
            Host.Set(config, clips, new[] { new AudioClip { name = clips } });
        }

        var sounds = new GameObject("SoundManager");
        sounds.SetActive(false);
        var soundManager = sounds.AddComponent<SoundManager>();
        Host.Set(soundManager, "soundConfig", config);
        sounds.SetActive(true);
        return soundManager;
    }

    /// <summary>
    /// The player character standing at the position (its feet), with its config, animator and animation event
    /// dispatcher. The scene's SoundManager must exist first: the character looks it up when it wakes.
    /// </summary>
    public static Character Player(Vector3 position, CharacterConfig config = null)
    {
        var player = new GameObject("Player");
        player.SetActive(false);
        player.transform.position = position;
        var character = player.AddComponent<Character>();
        character.GetComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
        Host.Set(character, "config", config ? config : ScriptableObject.CreateInstance<CharacterConfig>());
        Host.Set(character, "anim.animator", player.AddComponent<Animator>());
        Host.Set(character, "anim.animatorDispatcher", player.AddComponent<AnimatorDispatcher>());
        player.SetActive(true);
        return character;
    }

    /// <summary>
    /// The physics-motor character standing at the position (its feet): its capsule, motor, animator and animation event
    /// dispatcher.
    /// </summary>
    public static AtomicCharacter AtomicPlayer(Vector3 position)
    {
        var player = new GameObject("AtomicCharacter");
        player.SetActive(false);
        player.transform.position = position;
        var character = player.AddComponent<AtomicCharacter>();
        var capsule = player.GetComponent<CapsuleCollider>();
        capsule.radius = 0.5f;
        capsule.height = 2f;
        capsule.center = new Vector3(0f, 1f, 0f);
        Host.Set(character, "anim.animator", player.AddComponent<Animator>());
        Host.Set(character, "anim.animatorDispatcher", player.AddComponent<AnimatorDispatcher>());
        player.SetActive(true);
        return character;
    }
}
