/*
 * Fires character events and expects the matching clips to play. Playing searches every
 * AudioSource in the scene for one that is playing a clip of the given name, and returns null if
 * there is none.
 */
using System;
using Atomic.Extensions;
using AtomicExt.Components;
using Game.Engine;
using Plugins.SystemExt;
using UnityEngine;
using Xunit;

public class CharacterSoundTests : SceneTest
{
    [Fact]
    public void FootstepJumpLandingAndDeathPlayTheirClips()
    {
        Level.Floor();
        var config = Host.Get<SoundConfig>(Level.Sounds(), "soundConfig");
        Character character = Level.Player(Vector3.zero);
        EngineHost.Seconds(0.2f);
        // Standing still plays no footstep; only the animator event does.
        Assert.Null(Playing("characterFootstep"));

        character.GetComponent<AnimatorDispatcher>().AnimatorEvent("IsAnimationFootstepLeft");
        Assert.NotNull(Playing("characterFootstep"));
        EngineHost.Frame();

        Host.Set(config.characterFootstep[0], "lengthSeconds", 5f);
        // The jump plays its clip, and the test expects the earlier footstep to be silent. After
        // landing, a footstep plays again.
        character.InvokeAction("JumpAction");
        Assert.NotNull(Playing("characterJump"));
        Assert.Null(Playing("characterFootstep"));
        EngineHost.Seconds(1.2f);
        Assert.NotNull(Playing("characterFootstep"));

        character.InvokeAction("TakeDamageAction", new TakeDamageArgs(100));
        Assert.NotNull(Playing("characterDeath"));
    }

    [Fact]
    public void SoundsPlayAtTheMainCamera()
    {
        var camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(3f, 4f, 5f);
        camera.AddComponent<Camera>();
        Level.Sounds().PlaySoundCharacterPickup();

        // The pickup sound is placed at the MainCamera-tagged camera, not at the origin.
        Assert.Equal(camera.transform.position, Playing("characterPickup").transform.position);
    }

    internal static AudioSource Playing(string clip)
    {
        return Array.Find(UnityEngine.Object.FindObjectsByType<AudioSource>(FindObjectsSortMode.None),
            source => source.isPlaying && source.clip.name == clip);
    }
}
