/*
 * Places a SoundFadeSphereTrigger with radii 2 and 5 at the origin, moves characters or other
 * bodies around it, and checks when its audio source plays and how loud. Between the radii the
 * volume rises linearly from 0 at distance 5 to 1 at distance 2, and within 2 it stays at 1. Only
 * a Character starts or shapes the sound, and leaving the sphere stops it.
 */
using Atomic.Extensions;
using Atomic.Objects;
using Game.Engine;
using UnityEngine;
using Xunit;

public class SoundFadeTests : SceneTest
{
    [Fact]
    public void VolumeRisesTowardsTheCentreAndTheSoundStopsOutside()
    {
        AudioSource speaker = Speaker();
        // The character starts 8 units away, outside the 5-unit radius, so nothing plays.
        Character character = Player(new Vector3(0f, 0f, -8f));
        EngineHost.Seconds(0.2f);
        Assert.False(speaker.isPlaying);

        character.GetVariable<Vector3>("MoveDirection").Value = Vector3.forward;
        EngineHost.Seconds(1.2f);
        Assert.True(speaker.isPlaying);
        Assert.InRange(speaker.volume, 0.1f, 0.9f);
        // Expected volume is (maxRadius − distance) / (maxRadius − minRadius); at distance 3.5,
        // for example, that gives (5 − 3.5) / 3 = 0.5.
        Assert.Equal((5f - character.transform.position.magnitude) / 3f, speaker.volume, 1);

        EngineHost.Seconds(1f);
        Assert.Equal(1f, speaker.volume);

        EngineHost.Seconds(2f);
        // Walking on, the character leaves the sphere on the far side and the sound stops.
        Assert.False(speaker.isPlaying);
    }

    [Fact]
    public void VolumeFollowsTheCharacterNotOtherBodiesInTheZone()
    {
        AudioSource speaker = Speaker();
        // Standing at distance 3.5 gives volume 0.5; the crate at the centre must not change it.
        Player(new Vector3(0f, 0f, -3.5f));
        var crate = new GameObject("Crate").AddComponent<BoxCollider>();
        crate.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        crate.transform.position = new Vector3(0f, 0.5f, 0f);
        EngineHost.Seconds(0.2f);

        Assert.Equal(0.5f, speaker.volume, 2);

        crate.transform.position = new Vector3(0f, 0.5f, 9f);
        EngineHost.Seconds(0.2f);
        Assert.True(speaker.isPlaying);
        // Moving the crate out of the sphere neither stops the sound nor changes the volume.
        Assert.Equal(0.5f, speaker.volume, 2);
    }

    [Fact]
    public void AnAtomicObjectThatIsNoCharacterStartsNoSound()
    {
        AudioSource speaker = Speaker();
        var crate = new GameObject("Crate");
        crate.AddComponent<BoxCollider>();
        crate.AddComponent<Rigidbody>().isKinematic = true;
        crate.AddComponent<AtomicObject>();

        EngineHost.Seconds(0.2f);

        Assert.False(speaker.isPlaying);
    }

    private static AudioSource Speaker()
    {
        var speaker = new GameObject("Speaker");
        speaker.SetActive(false);
        var fade = speaker.AddComponent<SoundFadeSphereTrigger>();
        // Adding the fade component already provides a SphereCollider, which is made a trigger
        // here.
        speaker.GetComponent<SphereCollider>().isTrigger = true;
        Host.Set(fade, "minRadius", 2f);
        Host.Set(fade, "maxRadius", 5f);
        Host.Set(fade, "audioSource", speaker.AddComponent<AudioSource>());
        speaker.SetActive(true);
        return fade.GetComponent<AudioSource>();
    }
}
