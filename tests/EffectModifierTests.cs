/*
 * Tests modifiers that change a character's stats only while they are applied: a jump-height
 * multiplier given by an area, and armor given by a timed pickup. JumpPeak measures the highest
 * point of one jump by sampling 60 frames. Heights inside and outside the area can then be
 * compared with the character's own unmodified jump.
 */
using Atomic.Elements;
using Atomic.Extensions;
using AtomicExt.Components;
using Game.Engine;
using Plugins.SystemExt;
using UnityEngine;
using Xunit;

public class EffectModifierTests : EffectSceneTest
{
    private static float JumpPeak(Character character)
    {
        // The short wait before jumping and the same 60-frame window each time keep the three
        // measurements comparable.
        EngineHost.Seconds(0.2f);
        character.InvokeAction("JumpAction");
        float peak = 0f;
        for (int i = 0; i < 60; i++)
        {
            EngineHost.Frame();
            peak = System.Math.Max(peak, character.transform.position.y);
        }

        return peak;
    }

    [Fact]
    public void AHighJumpAreaRaisesTheJumpOnlyWhileTheCharacterIsInside()
    {
        var character = Player(new Vector3(0f, 0f, 8f));
        var boots = ScriptableObject.CreateInstance<JumpFullHeightMultiplierEffect>();
        Host.Set(boots, "range", new AtomicValue<float>(2f));
        var area = Trigger<ScriptableAreaEffector>(Vector3.zero);
        // Scaling the trigger to 4 × 8 × 4 keeps the character inside it for the whole jump.
        area.transform.localScale = new Vector3(4f, 8f, 4f);
        Host.Set(area, "effect", boots);
        area.gameObject.SetActive(true);
        float normal = JumpPeak(character);

        character.transform.position = Vector3.zero;
        // A range of 2 roughly doubles the peak; the 1.8–2.2 bounds absorb the frame sampling.
        Assert.InRange(JumpPeak(character), normal * 1.8f, normal * 2.2f);

        character.transform.position = new Vector3(0f, 0f, 8f);
        Assert.InRange(JumpPeak(character), normal * 0.95f, normal * 1.05f);
    }

    [Fact]
    public void TimedArmorHalvesDamageUntilItsTimerEnds()
    {
        var character = Player();
        var timer = Make<TimeDown>("duration", 1f, "currentTime", 1f);
        var pickup = Trigger<CompositePrefabPickupableEffector>(Vector3.zero);
        Host.Set(pickup, "effectPrefab", Composite(new ArmorMechanicEffect(), Make<TimeDownMechanicEffect>("timeDown", timer)));
        Host.Set(pickup, "destroyOnApply", true);
        pickup.gameObject.SetActive(true);
        EngineHost.Frame();
        // Assert.False on a Unity object holds once it is destroyed, which confirms
        // destroyOnApply. The composite now sits as the character's first child.
        Assert.False(pickup);
        Assert.NotNull(character.transform.GetChild(0).GetComponent<CompositeEffect>());
        var hit = character.GetAction<TakeDamageArgs>("TakeDamageAction");
        var health = character.Get<Health>("Health").currentHealth;

        // While armored, 20 damage costs only 10 (100 → 90). Once the 1 s timer ends, the same hit
        // costs the full 20 (90 → 70).
        hit.Invoke(new TakeDamageArgs(20));
        Assert.Equal(90, health.Value);
        EngineHost.Seconds(1.1f);
        hit.Invoke(new TakeDamageArgs(20));
        Assert.Equal(70, health.Value);
    }
}
