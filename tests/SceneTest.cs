using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test plays one scene: the engine stand-in is unloaded before and after it.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        EngineHost.Reset();
    }

    public void Dispose()
    {
        EngineHost.Reset();
    }
}
