/*
 * Exercises the treasure game manager. A character picking up nearby treasures updates the
 * counter, found, total and elapsed-time texts. A pickup reached without an interactor, or one of
 * another kind, is not counted, and pausing and game over drive Time.timeScale. The manager and
 * the pickups sit under one inactive level object, so all of them wake together once their fields
 * are set.
 */
using System.Collections.Generic;
using Atomic.Extensions;
using Atomic.Objects;
using Game.Engine;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class TreasureHuntTests : SceneTest
{
    [Fact]
    public void TreasuresPickedByTheCharacterAreCountedAndTimed()
    {
        Character character = InteractPlayer();
        var level = new GameObject("Level");
        level.SetActive(false);
        Game(level.transform, out TextMeshProUGUI[] texts);
        var pickups = new List<PassiveInteractPickupGround>();
        foreach (float z in new[] { 0.8f, 0.9f, 20f })
        {
            // The first two pickups lie close together near the start, while the one at z 20 is
            // out of reach and must stay active.
            pickups.Add(Pickup(new Vector3(0f, 1f, z), level.transform));
        }

        int picked = 0;
        // Only the first pickup has a listener, so picked counts just its own event.
        Host.Get<UnityEvent>(pickups[0], "onPickuped").AddListener(() => picked++);
        level.SetActive(true);
        // A single 65-second frame is what the time text later shows as 01:05.
        EngineHost.Frame(65f);

        for (int i = 0; i < 2; i++)
        {
            Press(KeyCode.E);
            Clip(character, "IsAnimationBegin", "IsAnimationTrigger", "IsAnimationEnd");
        }

        // Three pickups exist and two were picked, so counter and found show 2 while total shows
        // 3.
        Assert.Equal(new[] { "2", "2", "3", "01:05" }, new[] { texts[0].text, texts[1].text, texts[2].text, texts[3].text });
        Assert.Equal(1, picked);
        Assert.Equal(new[] { false, false, true }, pickups.ConvertAll(p => p.gameObject.activeSelf));
    }

    [Theory]
    [InlineData(InteractObjectEnum.InteractPickupGround, false, false)]
    [InlineData(InteractObjectEnum.InteractPushWall, true, true)]
    public void OnlyAPickupWithAnInteractorIsCounted(InteractObjectEnum kind, bool withTarget, bool staysActive)
    {
        var level = new GameObject("Level");
        level.SetActive(false);
        Game(level.transform, out TextMeshProUGUI[] texts);
        PassiveInteractPickupGround pickup = Pickup(Vector3.zero, level.transform);
        Host.Set(pickup.GetComponent<PassiveInteract>(), "passiveInteractComponent.interactObjectEnum.value", kind);
        level.SetActive(true);

        // Without a target the ground pickup is still hidden, and a push-wall kind stays put, but
        // neither case writes the counter text.
        pickup.GetComponent<PassiveInteract>().InvokeAction<AtomicObject>("PassiveInteractAction", withTarget ? pickup.GetComponent<PassiveInteract>() : null);

        Assert.Equal(staysActive, pickup.gameObject.activeSelf);
        Assert.Equal("", texts[0].text);
    }

    [Fact]
    public void PauseTogglesTheTimeScaleAndGameOverStopsTime()
    {
        GameManager game = Game(null, out _);
        var raised = new List<string>();
        foreach (string name in new[] { "onGamePause", "onGamePlay", "onGameOver" })
        {
            Host.Get<UnityEvent>(game, name).AddListener(() => raised.Add(name + Time.timeScale));
        }

        game.GamePauseToggle();
        Assert.Equal(0f, Time.timeScale);
        game.GamePauseToggle();
        Time.timeScale = 0.5f;
        // A time scale of 0.5 is not treated as paused, so the toggle plays again and restores 1.
        game.GamePauseToggle();
        game.GameOver();

        // onGameOver records a scale of 1, so the event fires before time is stopped.
        Assert.Equal(new[] { "onGamePause0", "onGamePlay1", "onGamePlay1", "onGameOver1" }, raised);
        Assert.Equal(0f, Time.timeScale);
    }

    private static GameManager Game(Transform parent, out TextMeshProUGUI[] texts)
    {
        var go = new GameObject("GameManager");
        go.SetActive(false);
        go.transform.SetParent(parent);
        var game = go.AddComponent<GameManager>();
        texts = new TextMeshProUGUI[4];
        // The order matches the texts array the tests index: counter, found, total, time.
        string[] fields = { "treasureCounter", "statisticFound", "statisticTotal", "statisticTime" };
        for (int i = 0; i < fields.Length; i++)
        {
            texts[i] = new GameObject(fields[i]).AddComponent<TextMeshProUGUI>();
            Host.Set(game, fields[i], texts[i]);
        }

        go.SetActive(true);
        return game;
    }

    private static PassiveInteractPickupGround Pickup(Vector3 position, Transform parent)
    {
        PassiveInteract passive = Passive(position, InteractObjectEnum.InteractPickupGround, parent);
        return passive.gameObject.AddComponent<PassiveInteractPickupGround>();
    }
}
