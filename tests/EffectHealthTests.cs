/*
 * Checks that damage-over-time and heal-over-time effects change current health in fixed ticks for
 * a limited time. The effects are delivered by a pickup the character stands on. Touch wires the
 * pickup to its effect, and Health reads the live current-health value at each assertion. The
 * asserted numbers imply a full health of 100. Each wait falls between tick times, so the number
 * of ticks that have landed is exact.
 */
using Atomic.Elements;
using Atomic.Extensions;
using AtomicExt.Components;
using Game.Engine;
using UnityEngine;
using Xunit;

public class EffectHealthTests : EffectSceneTest
{
    private static IAtomicValue<int> Health(Character character) => character.Get<Health>("Health").currentHealth;

    /// <summary>
    /// The effect is assigned before the trigger object is activated, and the character moves onto
    /// it only afterwards. The contact therefore starts with the effect already in place.
    /// </summary>
    private static void Touch(Character character, IEffect effect)
    {
        var pickup = Trigger<PlainPickupableEffector>(Vector3.zero);
        Host.Set(pickup, "effect", effect);
        pickup.gameObject.SetActive(true);
        character.transform.position = Vector3.zero;
        EngineHost.Frame();
    }

    [Fact]
    public void PoisonDealsDamageTickByTickThenEndsAndCanBeCaughtAgain()
    {
        var character = Player(new Vector3(0f, 0f, 5f));
        Touch(character, Make<HealthDamageMechanicEffect>("timeDuration", 3, "frequencyDamage", 10));

        // With 10 damage per tick over 3 s, one tick has landed by 1.5 s (100 → 90) and three by
        // 3.5 s (70). At 5.5 s health is still 70 because the duration has ended.
        EngineHost.Seconds(1.5f);
        Assert.Equal(90, Health(character).Value);
        EngineHost.Seconds(2f);
        Assert.Equal(70, Health(character).Value);
        EngineHost.Seconds(2f);
        Assert.Equal(70, Health(character).Value);

        // Stepping off for a frame and back starts a new contact, which applies a fresh poison;
        // one tick later health drops from 70 to 60.
        character.transform.position = new Vector3(0f, 0f, 5f);
        EngineHost.Frame();
        character.transform.position = Vector3.zero;
        EngineHost.Seconds(1.5f);
        Assert.Equal(60, Health(character).Value);
    }

    [Fact]
    public void HealingRestoresTickByTickUpToTheMaximum()
    {
        var character = Player();
        character.GetAction<TakeDamageArgs>("TakeDamageAction").Invoke(new TakeDamageArgs(50));
        // From 50 health, 30 per tick gives 80 after one tick. Later ticks stop at the maximum of
        // 100 instead of reaching 140.
        Touch(character, Make<HealthRestoreMechanicEffect>("timeDuration", 3, "frequencyRestore", 30));

        EngineHost.Seconds(1.5f);
        Assert.Equal(80, Health(character).Value);
        EngineHost.Seconds(3f);
        Assert.Equal(100, Health(character).Value);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ATwoSecondPeriodTicksOnlyWithinTheSetDuration(bool damage)
    {
        var character = Player();
        character.GetAction<TakeDamageArgs>("TakeDamageAction").Invoke(new TakeDamageArgs(50));
        // Both effects use a 2 s period over 4 s, starting from 50 health. At 2.5 s one tick has
        // landed (40 or 60). By 8.5 s only a second tick has landed (30 or 70), so no tick happens
        // after the duration.
        Touch(character, damage
            ? Make<HealthDamageMechanicEffect>("timeDuration", 4, "frequencyDamage", 10, "frequency", 2)
            : Make<HealthRestoreMechanicEffect>("timeDuration", 4, "frequencyRestore", 10, "frequency", 2));

        EngineHost.Seconds(2.5f);
        Assert.Equal(damage ? 40 : 60, Health(character).Value);
        EngineHost.Seconds(6f);
        Assert.Equal(damage ? 30 : 70, Health(character).Value);
    }
}
