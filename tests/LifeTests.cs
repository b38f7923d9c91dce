/*
 * Tests LifeCommon. Damage and restore change current health, and damage is scaled by a multiply
 * chain and rounded. Death happens only once and blocks further damage or healing. Dummy builds an
 * inactive object, adds the component and subscribes to its health string event before activation,
 * so the first reported value, 100, is captured too.
 */
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Extensions;
using AtomicExt.Components;
using AtomicExt.Expression;
using Plugins.AtomicExt;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class LifeTests : SceneTest
{
    [Fact]
    public void DamageLowersHealthRestoreRaisesItAndZeroDiesOnce()
    {
        var shown = new List<string>();
        LifeCommon life = Dummy(shown);
        int deaths = 0;
        life.lifeComponent.deathEvent.Subscribe(() => deaths++);

        life.InvokeAction("TakeDamageAction", new TakeDamageArgs(30));
        life.lifeComponent.restoreAction.Invoke(20);
        life.InvokeAction("TakeDamageAction", new TakeDamageArgs(200));

        // Health goes 100 → 70 after 30 damage and → 90 after restoring 20. Then 200 damage stops
        // at 0 and triggers exactly one death.
        Assert.Equal(new[] { "100", "70", "90", "0" }, shown);
        Assert.Equal(1, deaths);
        Assert.False(life.GetValue<bool>("IsAlive").Value);
    }

    /// <summary>
    /// 10 × 0.5 = 5 gives 95 with one damage event. 10 × 0.04 = 0.4 rounds to 0, which leaves 100
    /// and raises no event.
    /// </summary>
    [Theory]
    [InlineData(0.5f, 95, 1)]
    [InlineData(0.04f, 100, 0)]
    public void DamageIsScaledByTheMultiplierAndRounded(float multiplier, int health, int hits)
    {
        LifeCommon life = Dummy(new List<string>());
        int damageEvents = 0;
        life.lifeComponent.takeDamageEvent.Subscribe(args => damageEvents++);
        life.Get<FloatMultiplyExpression>("TakeDamageMultiplyExpression").Append(new AtomicValue<float>(multiplier));

        life.InvokeAction("TakeDamageAction", new TakeDamageArgs(10));

        Assert.Equal(health, life.lifeComponent.health.currentHealth.Value);
        Assert.Equal(hits, damageEvents);
    }

    [Fact]
    public void DeathActionDiesOnceAndTheDeadTakeNoDamageNorHealing()
    {
        LifeCommon life = Dummy(new List<string>());
        int deaths = 0, hits = 0;
        life.lifeComponent.deathEvent.Subscribe(() => deaths++);
        life.lifeComponent.takeDamageEvent.Subscribe(args => hits++);

        // The second DeathAction raises no further death. Health is 0, and the later damage and
        // restore change nothing.
        life.InvokeAction("DeathAction");
        life.InvokeAction("DeathAction");
        life.InvokeAction("TakeDamageAction", new TakeDamageArgs(10));
        life.lifeComponent.restoreAction.Invoke(50);

        Assert.Equal(1, deaths);
        Assert.Equal(0, hits);
        Assert.Equal(0, life.lifeComponent.health.currentHealth.Value);
    }

    private static LifeCommon Dummy(List<string> shown)
    {
        var dummy = new GameObject("Dummy");
        dummy.SetActive(false);
        var life = dummy.AddComponent<LifeCommon>();
        Host.Get<UnityEvent<string>>(life, "onHealthChangedAsString").AddListener(shown.Add);
        dummy.SetActive(true);
        return life;
    }
}
