/*
 * Builds a SceneLoader on an inactive loading-screen object, records its start, finish and
 * progress events, and steps frames to check progress reporting, the minimum loading time, the
 * wait after completion, cursor handling, and scene activation with and without auto-activation.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Engine;
using UnityEngine;
using Xunit;

public class SceneLoaderTests : SceneTest
{
    /// <summary>
    /// xUnit creates a new class instance for each test, so these lists start empty in every test.
    /// </summary>
    private readonly List<string> _events = new List<string>();
    private readonly List<float> _progress = new List<float>();

    [Fact]
    public void LoadingReportsProgressHoldsTheScreenAndActivatesTheScene()
    {
        SceneLoader loader = Loader(true);

        // Starting the load locks the cursor at once.
        loader.SceneLoaderStart();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        EngineHost.Frames(15);
        // The 0.5 s minimum loading time keeps reported progress below 1 after 15 frames; after 30
        // frames it has reached 1.
        Assert.True(_progress[_progress.Count - 1] < 1f);
        EngineHost.Frames(15);
        Assert.Equal(1f, _progress[_progress.Count - 1]);
        Assert.Equal(new[] { "start" }, _events);
        Assert.False(Cursor.visible);
        // Progress is at 1 but finish has not fired and the scene is not done: the 0.4 s wait
        // after completion still holds the screen.
        Assert.False(Scene(loader).isDone);

        EngineHost.Frames(20);
        Assert.Equal(new[] { "start", "finish" }, _events);
        // Finishing releases the cursor; the scene reports done one frame later.
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        EngineHost.Frame();

        Assert.True(Scene(loader).isDone);
        Assert.Equal(0f, _progress[0]);
        // Progress starts at 0 and never decreases.
        Assert.Equal(_progress.OrderBy(progress => progress), _progress);
    }

    [Fact]
    public void ALoaderStartsOnceAndWithoutAutoActivationWaitsForActivate()
    {
        SceneLoader loader = Loader(false);
        // Calling Activate before Start has no lasting effect: the scene is still not done after
        // loading below.
        loader.SceneLoaderActivate();

        loader.SceneLoaderStart();
        EngineHost.Frames(20);
        // A second Start during loading raises no second start event.
        loader.SceneLoaderStart();
        EngineHost.Frames(40);
        Assert.Equal(new[] { "start", "finish" }, _events);
        // Without auto-activation, loading finishes but the scene waits for SceneLoaderActivate.
        Assert.False(Scene(loader).isDone);

        loader.SceneLoaderActivate();
        EngineHost.Frame();
        Assert.True(Scene(loader).isDone);
    }

    private SceneLoader Loader(bool autoActivate)
    {
        var screen = new GameObject("LoadingScreen");
        screen.SetActive(false);
        var loader = screen.AddComponent<SceneLoader>();
        Host.Set(loader, "sceneName", "Level");
        Host.Set(loader, "loadingMinimumTime", 0.5f);
        Host.Set(loader, "loadingWaitAfterComplete", 0.4f);
        Host.Set(loader, "loadingAutoActivate", autoActivate);
        Host.Get<EmptyUnityEvent>(loader, "onStartLoadingScene").AddListener(_ => _events.Add("start"));
        Host.Get<EmptyUnityEvent>(loader, "onFinishLoadingScene").AddListener(_ => _events.Add("finish"));
        Host.Get<FloatUnityEvent>(loader, "onProgressLoadingScene").AddListener(_progress.Add);
        screen.SetActive(true);
        return loader;
    }

    /// <summary>
    /// Reads the loader's private async operation to see whether the scene has finished activating.
    /// </summary>
    private static AsyncOperation Scene(SceneLoader loader)
    {
        return Host.Get<AsyncOperation>(loader, "_asyncOperation");
    }
}
