using Atomic.Elements;
using Game.Engine;
using UnityEngine;

/// <summary>
/// Scene pieces the effect tests share: effects with their serialized fields, their hosts and givers.
/// </summary>
public abstract class EffectSceneTest : SceneTest
{
    /// <summary>A serialized object with the given field, value pairs.</summary>
    protected static T Make<T>(params object[] fields) where T : new()
    {
        return Set(new T(), fields);
    }

    /// <summary>A host that applies the effect to its target (itself unless given) when it is enabled.</summary>
    protected static PlainEffectorManager Plain(IEffect effect, GameObject go = null, Transform target = null)
    {
        go ??= new GameObject("Host");
        go.SetActive(false);
        var host = go.AddComponent<PlainEffectorManager>();
        Host.Set(host, "transformTarget", target ? target : go.transform);
        Host.Set(host, "activateEffectOnStart", true);
        Host.Set(host, "effect", effect);
        go.SetActive(true);
        return host;
    }

    /// <summary>A composite effect prefab holding the effects.</summary>
    protected static CompositeEffect Composite(params IEffect[] effects)
    {
        var composite = EngineHost.Prefab("Composite").AddComponent<CompositeEffect>();
        Host.Set(composite, "effects", effects);
        return composite;
    }

    /// <summary>A host that instantiates the composite under the target and applies it when it is enabled.</summary>
    protected static CompositePrefabEffectManager CompositeHost(Transform target, params IEffect[] effects)
    {
        var go = new GameObject("CompositeHost");
        go.SetActive(false);
        var host = go.AddComponent<CompositePrefabEffectManager>();
        Host.Set(host, "transformTarget", target);
        Host.Set(host, "effectPrefab", Composite(effects));
        go.SetActive(true);
        return host;
    }

    /// <summary>A MoveDirectionMechanism on go, given the composite of the effects by a CompositePrefabEffector.</summary>
    protected static MoveDirectionMechanism Mover(GameObject go, Vector3 direction, params IEffect[] effects)
    {
        go.SetActive(false);
        var mover = go.AddComponent<MoveDirectionMechanism>();
        Host.Set(mover, "target", go.transform);
        Host.Set(mover, "moveDirection", new AtomicValue<Vector3>(direction));
        var effector = go.AddComponent<CompositePrefabEffector>();
        Host.Set(effector, "target", mover);
        Host.Set(effector, "effectPrefab", Composite(effects));
        go.SetActive(true);
        return mover;
    }

    /// <summary>An inactive trigger box holding T; the caller sets its fields and activates it.</summary>
    protected static T Trigger<T>(Vector3 position) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go.AddComponent<T>();
    }
}
