/*
 * Simulates frames to check two cameras: a fly camera steered by keys and mouse axes, and a
 * virtual camera that trigger zones turn as a walking character enters them. ViewZones builds the
 * zone rig and returns the virtual camera, and WalkingPlayer sends a character along +z into it.
 * Each test then advances time and checks angles, framing distance and how far the character got.
 */
using AssetPacks.Default;
using Atomic.Extensions;
using Cinemachine;
using Game.Engine;
using UnityEngine;
using Xunit;

public class CameraTests : SceneTest
{
    /// <summary>
    /// Applies the axis delta for one frame and then zeroes it, so each call turns the camera once
    /// rather than on every later frame.
    /// </summary>
    private static void Mouse(string axis, float delta)
    {
        EngineHost.SetAxis(axis, delta);
        EngineHost.Frame();
        EngineHost.SetAxis(axis, 0f);
    }

    /// <summary>
    /// Each tuple gives a zone's z position, its yaw and the dispatcher's pitch, distance and
    /// blocking flag; framing adds a framing body whose distance the zones can change.
    /// </summary>
    private static CinemachineVirtualCamera ViewZones(Vector3 start, bool framing,
        params (float z, float yaw, float pitch, float distance, bool block)[] zones)
    {
        var view = new GameObject("VirtualCamera");
        view.transform.rotation = Quaternion.Euler(start);
        if (framing)
        {
            view.AddComponent<CinemachineFramingTransposer>();
        }

        var camera = view.AddComponent<CinemachineVirtualCamera>();
        var manager = new GameObject("ViewManager");
        // Kept inactive until the target camera field is set, so the manager is enabled with it
        // already in place.
        manager.SetActive(false);
        Host.Set(manager.AddComponent<CinemachineVirtualCameraViewManager>(), "targetCinemachineVirtualCamera", camera);
        manager.SetActive(true);
        var container = new GameObject("ViewZones");
        container.SetActive(false);
        foreach (var zone in zones)
        {
            var go = new GameObject("Zone");
            go.transform.SetParent(container.transform);
            // Each zone is a 2 by 2 by 2 trigger on the z axis one unit up, so the zone at z 3
            // spans z 2 to 4 for a character walking from the origin.
            go.transform.position = new Vector3(0f, 1f, zone.z);
            go.transform.rotation = Quaternion.Euler(0f, zone.yaw, 0f);
            var trigger = go.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(2f, 2f, 2f);
            var dispatcher = go.AddComponent<CinemachineVirtualCameraViewDispatcher>();
            dispatcher.eulerAngleVertical = zone.pitch;
            dispatcher.cameraDistance = zone.distance;
            dispatcher.characterBlock = zone.block;
        }

        container.AddComponent<CinemachineVirtualCameraViewProxy>();
        container.SetActive(true);
        return camera;
    }

    private static Character WalkingPlayer(Character character = null)
    {
        character ??= Player();
        character.GetVariable<Vector3>("MoveDirection").Value = Vector3.forward;
        return character;
    }

    [Fact]
    public void KeysAndMouseAxesFlyTheCamera()
    {
        // One second of W moves the camera 8 units along z. Mouse Y -4.5 then pitches it to 45
        // degrees and Mouse X 9 yaws it to 90, so one axis unit is 10 degrees, with Mouse Y
        // inverted.
        var fly = new GameObject("FlyCamera").AddComponent<CinemachineFreeLookCameraFly>().transform;
        EngineHost.SetKey(KeyCode.W, true);
        EngineHost.Seconds(1f);
        EngineHost.SetKey(KeyCode.W, false);
        Assert.Equal(8f, fly.position.z, 1);

        Mouse("Mouse Y", -4.5f);
        Assert.Equal(45f, fly.eulerAngles.x, 1);
        Mouse("Mouse X", 9f);
        Assert.True(Vector3.Distance(new Vector3(0f, 90f, 0f), fly.eulerAngles) < 0.1f);

        // Facing +x after the yaw, half a second with Shift covers those 8 units, twice the
        // earlier rate.
        EngineHost.SetKey(KeyCode.W, true);
        EngineHost.SetKey(KeyCode.LeftShift, true);
        EngineHost.Seconds(0.5f);
        Assert.Equal(8f, fly.position.x, 1);
    }

    [Fact]
    public void EnteringAZoneTurnsTheCameraToItsViewAndTheNextZoneTurnsItBack()
    {
        var camera = ViewZones(new Vector3(30f, 0f, 0f), true, (3f, 90f, 35f, 15f, true), (6f, 0f, 30f, 0f, false));
        var body = camera.GetComponent<CinemachineFramingTransposer>();
        Character character = WalkingPlayer();

        // After one second the camera is mid-turn, and the blocking zone keeps the character in
        // place for the next half second.
        EngineHost.Seconds(1f);
        float stopped = character.transform.position.z;
        Assert.InRange(camera.transform.eulerAngles.y, 1f, 89f);
        EngineHost.Seconds(0.5f);
        Assert.Equal(stopped, character.transform.position.z);
        EngineHost.Seconds(1f);
        Assert.True(Vector3.Distance(new Vector3(35f, 90f, 0f), camera.transform.eulerAngles) < 0.1f);
        Assert.Equal(15f, body.m_CameraDistance);

        // The zone at z 6 turns the camera back to pitch 30 and yaw 0. Its distance of 0 leaves
        // the body at 10, and the released character walks past z 7.
        EngineHost.Seconds(3f);
        Assert.True(Vector3.Distance(new Vector3(30f, 0f, 0f), camera.transform.eulerAngles) < 0.1f);
        Assert.Equal(10f, body.m_CameraDistance);
        Assert.True(character.transform.position.z > 7f);
    }

    [Fact]
    public void ACameraWithoutAFramingBodyTurnsTheShortWayFromAnUpwardPitch()
    {
        // A start pitch of -10 reads back as 350, so the short way to 30 crosses 0: a 40 degree
        // turn, not 320.
        var camera = ViewZones(new Vector3(-10f, 300f, 0f), false, (3f, 320f, 30f, 0f, false));
        WalkingPlayer();

        EngineHost.Seconds(2f);
        Assert.True(Vector3.Distance(new Vector3(30f, 320f, 0f), camera.transform.eulerAngles) < 0.1f);
    }

    [Fact]
    public void ASecondCharacterEnteringDuringABlockingTurnReleasesTheFirst()
    {
        // Neither character may stay held by the single blocking zone: the first must pass z 7 and
        // the second z 4.
        ViewZones(new Vector3(30f, 0f, 0f), true, (3f, 90f, 35f, 0f, true));
        Character first = WalkingPlayer(Player(new Vector3(-0.6f, 0f, 0f)));
        Character second = WalkingPlayer(Level.Player(new Vector3(0.6f, 0f, -3f)));

        EngineHost.Seconds(5f);
        Assert.True(first.transform.position.z > 7f);
        Assert.True(second.transform.position.z > 4f);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheCameraKeepsItsViewForOtherBodiesAndWhileItIsInactive(bool cameraActive)
    {
        var camera = ViewZones(new Vector3(30f, 0f, 0f), true, (3f, 90f, 35f, 15f, false));
        camera.gameObject.SetActive(cameraActive);
        // A falling crate enters the zone, and so does a walking player when the camera is
        // inactive; either way the camera must keep its start angles.
        var crate = new GameObject("Crate");
        crate.transform.position = new Vector3(0f, 4f, 3f);
        crate.AddComponent<BoxCollider>();
        crate.AddComponent<Rigidbody>();
        if (!cameraActive)
        {
            WalkingPlayer();
        }

        EngineHost.Seconds(2f);
        Assert.True(Vector3.Distance(new Vector3(30f, 0f, 0f), camera.transform.eulerAngles) < 0.1f);
    }
}
