using AssetPacks.Default;
using UnityEngine;
using Xunit;

public class CameraTests : SceneTest
{
    private static void Mouse(string axis, float delta)
    {
        EngineHost.SetAxis(axis, delta);
        EngineHost.Frame();
        EngineHost.SetAxis(axis, 0f);
    }

    [Fact]
    public void KeysAndMouseAxesFlyTheCamera()
    {
        var fly = new GameObject("FlyCamera").AddComponent<CinemachineFreeLookCameraFly>().transform;
        EngineHost.SetKey(KeyCode.W, true);
        EngineHost.Seconds(1f);
        EngineHost.SetKey(KeyCode.W, false);
        Assert.Equal(8f, fly.position.z, 1);

        Mouse("Mouse Y", -4.5f);
        Assert.Equal(45f, fly.eulerAngles.x, 1);
        Mouse("Mouse X", 9f);
        Assert.True(Vector3.Distance(new Vector3(0f, 90f, 0f), fly.eulerAngles) < 0.1f);

        EngineHost.SetKey(KeyCode.W, true);
        EngineHost.SetKey(KeyCode.LeftShift, true);
        EngineHost.Seconds(0.5f);
        Assert.Equal(8f, fly.position.x, 1);
    }
}
