/*
 * Tests how effectors hand an effect to a character. A pickup applies on touch and can hide
 * itself, and a plain pickup applies its single effect once. An area applies while the character
 * is inside and removes the effect on exit. An effector can also target an object directly when it
 * starts. Haste doubles the speed multiplier, so Speed reads 3.5 unmodified and 7 while hasted.
 */
using Atomic.Behaviours;
using Atomic.Elements;
using Atomic.Extensions;
using AtomicExt.Components;
using Game.Engine;
using UnityEngine;
using Xunit;

public class EffectPickupTests : EffectSceneTest
{
    private static MoveFullSpeedMultiplierEffect Haste()
    {
        var haste = ScriptableObject.CreateInstance<MoveFullSpeedMultiplierEffect>();
        Host.Set(haste, "multiplier", new AtomicValue<float>(2f));
        return haste;
    }

    /// <summary>
    /// Reads the character's speed-multiply chain, whose value changes only while a haste effect is
    /// applied.
    /// </summary>
    private static float Speed(AtomicBehaviour character) => character.GetValue<float>("SpeedMultiplyExpression").Value;

    [Fact]
    public void WalkingIntoAPickupAppliesItsEffectAndHidesIt()
    {
        var character = Player();
        // The pickup sits 2 units ahead, so one second of walking forward reaches it.
        var pickup = Trigger<ScriptablePickupableEffector>(new Vector3(0f, 0.5f, 2f));
        Host.Set(pickup, "effect", Haste());
        Host.Set(pickup, "hideOnApply", true);
        pickup.gameObject.SetActive(true);

        character.GetVariable<Vector3>("MoveDirection").Value = Vector3.forward;
        EngineHost.Seconds(1f);
        Assert.False(pickup.gameObject.activeSelf);
        Assert.Equal(7f, Speed(character));
    }

    [Fact]
    public void APlainPickupTouchedTwiceAppliesItsOneEffectOnce()
    {
        var character = Player();
        var pickup = Trigger<PlainPickupableEffector>(Vector3.zero);
        Host.Set(pickup, "effect", new ArmorMechanicEffect());
        pickup.gameObject.SetActive(true);
        // The character touches the pickup, leaves for a frame and touches it again. The armor
        // then halves 20 damage to 10, giving 90.
        EngineHost.Frame();
        character.transform.position = new Vector3(0f, 0f, 5f);
        EngineHost.Frame();
        character.transform.position = Vector3.zero;
        EngineHost.Frame();

        character.GetAction<TakeDamageArgs>("TakeDamageAction").Invoke(new TakeDamageArgs(20));
        Assert.Equal(90, character.Get<Health>("Health").currentHealth.Value);
    }

    [Fact]
    public void AnAreaAppliesItsEffectWhileTheCharacterIsInside()
    {
        var character = Player(new Vector3(0f, 0f, 5f));
        var area = Trigger<ScriptableAreaEffector>(Vector3.zero);
        Host.Set(area, "effect", Haste());
        area.gameObject.SetActive(true);

        character.transform.position = Vector3.zero;
        EngineHost.Frame();
        Assert.Equal(7f, Speed(character));
        character.transform.position = new Vector3(0f, 0f, 5f);
        EngineHost.Frame();
        // Leaving the area removes the doubling, so the speed returns to 3.5.
        Assert.Equal(3.5f, Speed(character));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AnEffectorAppliesToItsTargetOnStartAndDiscardsOnlyFromOneWithAnEffectManager(bool character)
    {
        // A bare AtomicBehaviour box has no effect manager, unlike the player.
        AtomicBehaviour target = character ? Player() : new GameObject("Box").AddComponent<AtomicBehaviour>();
        var go = new GameObject("Effector");
        // Fields are set while the object is inactive, because Unity does not run a component's
        // Awake or OnEnable until its GameObject is active.
        go.SetActive(false);
        var effector = go.AddComponent<CompositePrefabEffector>();
        Host.Set(effector, "target", target);
        Host.Set(effector, "effectPrefab", Composite(new ArmorMechanicEffect()));
        go.SetActive(true);
        EngineHost.Frame();
        // Only the character receives the composite as a child. After DiscardEffect neither target
        // has one.
        Assert.Equal(character ? 1 : 0, target.transform.childCount);

        effector.DiscardEffect();
        EngineHost.Frame();
        Assert.Equal(0, target.transform.childCount);
    }
}
