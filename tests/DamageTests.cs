/*
 * Damages LifeCommon targets made by Target, each a box collider starting at full health, read
 * through Health. Ray, sphere, capsule and sector actions must hit by shape and mode. A direct hit
 * must pass its context on to the target's event.
 */
using Atomic.Elements;
using Atomic.Extensions;
using Atomic.Objects;
using AtomicExt.Components;
using Plugins.AtomicExt;
using UnityEngine;
using Xunit;

public class DamageTests : SceneTest
{
    [Theory]
    [InlineData(DamageHitMode.First)]
    [InlineData(DamageHitMode.All)]
    public void RaySphereAndCapsuleDamageTheFirstOrAllLifeableObjectsHit(DamageHitMode mode)
    {
        Level.Floor();
        LifeCommon near = Target(new Vector3(0f, 1f, 2f)), far = Target(new Vector3(0f, 1f, 4f));
        var nozzle = new GameObject("Nozzle").transform;
        nozzle.position = Vector3.up;
        var ray = new DamageHitRayAction();
        ray.Compose(mode, nozzle, 10f.AsValue(), 1.AsValue());
        var sphere = new DamageHitSphereAction();
        sphere.Compose(mode, new Vector3(0f, 1f, 3f).AsValue(), 1.6f.AsValue(), 2.AsValue());
        var capsule = new DamageHitCapsuleAction();
        // From the nozzle at (0, 1, 0) facing +z, the ray (1), the sphere between the targets (2)
        // and the capsule out to the far target (4) all reach both targets. Near loses 1 + 2 + 4 =
        // 7, down to 93. Far loses the same only in All mode, since First hits only the near one.
        capsule.Compose(mode, nozzle, far.transform, 0.2f.AsValue(), 4.AsValue());

        ray.Invoke();
        sphere.Invoke();
        capsule.Invoke();
        Assert.Equal(93, Health(near));
        Assert.Equal(mode == DamageHitMode.All ? 93 : 100, Health(far));
    }

    [Fact]
    public void SectorDamagesLifeableObjectsWithinItsAngleAtAnyHeight()
    {
        LifeCommon ahead = Target(new Vector3(0f, 1f, 2f)), above = Target(new Vector3(0f, 4f, 2f));
        LifeCommon aside = Target(new Vector3(3f, 1f, 0.5f)), behind = Target(new Vector3(0f, 1f, -2f));
        var nozzle = new GameObject("Nozzle").transform;
        nozzle.position = Vector3.up;
        var sector = new DamageHitSectorAction();
        // The 90 degree sector is measured flat, so the target 3 units above is still hit. The
        // aside target, about 80 degrees off forward, falls outside the 45 degrees either side,
        // and so does the one behind.
        sector.Compose(nozzle, 5f.AsValue(), 90f.AsValue(), 1.AsValue());

        sector.Invoke();
        Assert.Equal(new[] { 99, 99, 100, 100 }, new[] { Health(ahead), Health(above), Health(aside), Health(behind) });
    }

    [Fact]
    public void DirectDamageCarriesItsContextAndRaisesItsEvent()
    {
        LifeCommon target = Target(Vector3.zero), owner = Target(Vector3.right);
        TakeDamageArgs taken = default;
        target.lifeComponent.takeDamageEvent.Subscribe(args => taken = args);
        var damaged = new AtomicEvent<IAtomicObject>();
        IAtomicObject reported = null;
        damaged.Subscribe(it => reported = it);
        var action = new LifeApiDamageAction();
        // The owner and tag given here must come back unchanged in the target's damage args, and
        // the target must be reported through damaged.
        action.Compose(5.AsValue(), ((IAtomicObject)owner).AsValue(), damaged, tagRef: "Blade".AsValue());

        action.Invoke(target);
        Assert.Equal(95, Health(target));
        Assert.Equal((5, "Blade", (IAtomicObject)owner), (taken.damage, taken.tag, taken.owner));
        Assert.Same(target, reported);
    }

    internal static LifeCommon Target(Vector3 position)
    {
        var target = new GameObject("Target");
        target.transform.position = position;
        target.AddComponent<BoxCollider>();
        return target.AddComponent<LifeCommon>();
    }

    private static int Health(LifeCommon target)
    {
        return target.lifeComponent.health.currentHealth.Value;
    }
}
