/*
 * Runs effect components over simulated time and checks a light fade, an audio pitch randomiser
 * and a spin. They are tested together on a prefab instance and the spin also on its own.
 */
using EpicToonFX;
using UnityEngine;
using Xunit;

public class EffectAssetTests : SceneTest
{
    [Fact]
    public void AnEffectsLightFadesItsPitchIsRandomisedAndItSpins()
    {
        var prefab = EngineHost.Prefab("Effect");
        prefab.AddComponent<Light>().intensity = 2f;
        prefab.AddComponent<ETFXLightFade>().life = 0.5f;
        prefab.AddComponent<AudioSource>();
        prefab.AddComponent<ETFXPitchRandomizer>();
        prefab.AddComponent<ETFXRotation>().rotateVector = new Vector3(0f, 90f, 0f);

        GameObject effect = Object.Instantiate(prefab);
        EngineHost.Seconds(0.24f);
        Assert.InRange(effect.GetComponent<AudioSource>().pitch, 0.9f, 1.1f);
        Assert.NotEqual(1f, effect.GetComponent<AudioSource>().pitch);
        // The light fades linearly from 2 over its 0.5 s life, so at 0.24 s it holds 2 × (1 − 0.24
        // / 0.5) = 1.04.
        Assert.Equal(1.04f, effect.GetComponent<Light>().intensity, 3);

        EngineHost.Seconds(0.76f);
        // After a second the Light component is gone but the effect object remains, spun 90
        // degrees about y.
        Assert.False(effect.GetComponent<Light>());
        Assert.True(effect);
        Assert.Equal(90f, effect.transform.eulerAngles.y, 0);
    }

    [Theory]
    [InlineData(ETFXRotation.spaceEnum.Local, 0f, 0f, 1f)]
    [InlineData(ETFXRotation.spaceEnum.World, 1f, 0f, 0f)]
    public void ASpinTurnsAboutTheObjectsOwnOrTheWorldsAxes(ETFXRotation.spaceEnum space, float x, float y, float z)
    {
        var spinner = new GameObject("Spinner");
        spinner.transform.eulerAngles = new Vector3(90f, 0f, 0f);
        var rotation = spinner.AddComponent<ETFXRotation>();
        rotation.rotateSpace = space;
        rotation.rotateVector = new Vector3(0f, 90f, 0f);

        EngineHost.Seconds(1f);

        // Pitched 90 degrees about x, the spinner's up points along +z. A local spin about its own
        // y leaves it there, while a world spin about y turns it to +x.
        Assert.True(Vector3.Distance(new Vector3(x, y, z), spinner.transform.up) < 0.05f);
    }
}
