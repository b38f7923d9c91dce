/*
 * Wires KeyMechanism, LockMechanism, RotateAngleByKeyMechanism and interaction handles together in
 * code, then checks key stepping, solving the lock and turning the dial. Each helper creates its
 * object inactive, fills private fields, including arrays of item structs built through
 * reflection, and only then activates it. Keys reach the lock and the dial only through their
 * onChanged event, which the helpers subscribe to.
 */
using System;
using System.Collections.Generic;
using Atomic.Extensions;
using Atomic.Objects;
using Game.Engine;
using Game.Engine.Interact;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class PuzzleTests : SceneTest
{
    [Fact]
    public void KeysSetToTheCombinationUnlockTheLockAndFreezeTheKeys()
    {
        Character character = InteractPlayer();
        // Both keys range over 0 to 3 and start at 0; the lock needs 2 on the first key and 1 on
        // the second.
        KeyMechanism[] keys = { Key(0, 3, 0), Key(0, 3, 0) };
        PassiveInteract[] handles = { Handle(keys[0]), Handle(keys[1]) };
        LockMechanism keyLock = Lock((2, keys[0]), (1, keys[1]));
        int unlocked = 0;
        Host.Get<UnityEvent>(keyLock, "onUnLock").AddListener(() => unlocked++);

        var unlockedAfter = new List<int>();
        // Interacting with handles 0, 0, 1 sets the keys to 2 and 1 and opens the lock on the
        // third step. The fourth interaction leaves key 0 at 2 and raises no second unlock, so the
        // keys are frozen.
        foreach (int index in new[] { 0, 0, 1, 0 })
        {
            handles[index].InvokeAction<AtomicObject>("PassiveInteractAction", character);
            unlockedAfter.Add(unlocked);
        }

        Assert.Equal(new[] { 0, 0, 1, 1 }, unlockedAfter);
        Assert.Equal(2, keys[0].KeyValue);
    }

    [Fact]
    public void KeyStartsClampedAndWrapsAroundItsRange()
    {
        // The initial value 5 is above max 3 and is clamped to 3, so NextKey wraps to 0 and
        // PrevKey wraps back to 3.
        KeyMechanism key = Key(0, 3, 5);

        key.NextKey();
        Assert.Equal(0, key.KeyValue);
        key.PrevKey();
        Assert.Equal(3, key.KeyValue);
    }

    [Fact]
    public void DialTurnsToTheAngleOfTheKeysValue()
    {
        KeyMechanism key = Key(0, 3, 0);
        // Key values 0, 1 and 2 map to 0, 90 and 180 degrees around the up axis; value 3 has no
        // entry.
        RotateAngleByKeyMechanism dial = Dial(key, (0, 0), (1, 90), (2, 180));
        int ends = 0;
        Host.Get<UnityEvent>(dial, "onEndRotate").AddListener(() => ends++);

        key.NextKey();
        EngineHost.Seconds(0.5f);
        // Half a second into the 90-degree turn the dial is between 20 and 30 degrees, so it turns
        // gradually rather than jumping.
        Assert.InRange(dial.transform.eulerAngles.y, 20f, 30f);
        EngineHost.Seconds(1.5f);
        Assert.Equal(90f, dial.transform.eulerAngles.y, 2);
        Assert.Equal(1, ends);

        // Value 3 has no angle. Setting 0 right after it still ends at 0 degrees, which
        // eulerAngles may report near 0 or near 360, with one more onEndRotate.
        key.KeyValue = 3;
        key.KeyValue = 0;
        EngineHost.Seconds(6f);
        float y = dial.transform.eulerAngles.y;
        Assert.True(y < 0.01f || y > 359.99f, $"the dial stopped at {y}");
        Assert.Equal(2, ends);
    }

    [Fact]
    public void NewKeyInterruptsTheTurnAndContinuesFromTheAngleReached()
    {
        KeyMechanism key = Key(0, 3, 0);
        RotateAngleByKeyMechanism dial = Dial(key, (1, 90), (2, 180));
        int ends = 0;
        Host.Get<UnityEvent>(dial, "onEndRotate").AddListener(() => ends++);

        key.KeyValue = 2;
        EngineHost.Seconds(1f);
        // The turn toward 180 is cut off after 1 s. The dial goes on to 90 from the angle it
        // reached, and only that final turn raises onEndRotate.
        key.KeyValue = 1;
        EngineHost.Seconds(4f);

        Assert.Equal(90f, dial.transform.eulerAngles.y, 2);
        Assert.Equal(1, ends);
    }

    private static KeyMechanism Key(int min, int max, int initial)
    {
        var go = new GameObject("Key");
        go.SetActive(false);
        var key = go.AddComponent<KeyMechanism>();
        Host.Set(key, "range", new IntRangeData { min = min, max = max });
        Host.Set(key, "initKeyValue", initial);
        go.SetActive(true);
        return key;
    }

    /// <summary>
    /// Adds the interaction and its controller to the key's own object, and deactivates the object
    /// around the wiring so the controller starts with both references set.
    /// </summary>
    private static PassiveInteract Handle(KeyMechanism key)
    {
        key.gameObject.SetActive(false);
        var passive = key.gameObject.AddComponent<PassiveInteract>();
        var controller = key.gameObject.AddComponent<KeyMechanismPassiveInteractController>();
        Host.Set(controller, "keyMechanism", key);
        Host.Set(controller, "passiveInteract", passive);
        key.gameObject.SetActive(true);
        return passive;
    }

    /// <summary>
    /// Each tuple pairs a required value with its key. Every key's onChanged also calls
    /// TryUnLockMechanism, so each key change re-checks the whole combination.
    /// </summary>
    private static LockMechanism Lock(params (int correct, KeyMechanism key)[] keys)
    {
        var go = new GameObject("Lock");
        go.SetActive(false);
        var keyLock = go.AddComponent<LockMechanism>();
        Array items = Items(keyLock, "keyItems", keys.Length);
        for (int i = 0; i < keys.Length; i++)
        {
            items.SetValue(Item(items, "correctKeyValue", keys[i].correct, "KeyMechanism", keys[i].key), i);
            Host.Get<UnityEvent<int>>(keys[i].key, "onChanged").AddListener(_ => keyLock.TryUnLockMechanism());
        }

        go.SetActive(true);
        return keyLock;
    }

    /// <summary>
    /// The dial turns its own transform about the up axis, and key changes call RotateByKey. The
    /// extra frame after activation lets its startup run before the test changes a key.
    /// </summary>
    private static RotateAngleByKeyMechanism Dial(KeyMechanism key, params (int keyValue, int angle)[] angles)
    {
        var go = new GameObject("Dial");
        go.SetActive(false);
        var dial = go.AddComponent<RotateAngleByKeyMechanism>();
        Host.Set(dial, "target", go.transform);
        Host.Set(dial, "rotateDirection", Vector3.up);
        Array items = Items(dial, "targetAngleList", angles.Length);
        for (int i = 0; i < angles.Length; i++)
        {
            items.SetValue(Item(items, "keyValue", angles[i].keyValue, "targetAngle", angles[i].angle), i);
        }

        Host.Get<UnityEvent<int>>(key, "onChanged").AddListener(dial.RotateByKey);
        go.SetActive(true);
        EngineHost.Frame();
        return dial;
    }

    /// <summary>
    /// Replaces the owner's array field with a new array of the same element type and length. The
    /// returned array is the instance now stored, so SetValue on it fills the field.
    /// </summary>
    private static Array Items(object owner, string field, int length)
    {
        Array items = Array.CreateInstance(Host.Get<Array>(owner, field).GetType().GetElementType(), length);
        Host.Set(owner, field, items);
        return items;
    }

    /// <summary>
    /// Creates one element of the array's element type and sets two fields by name, so each element
    /// is complete before SetValue stores it.
    /// </summary>
    private static object Item(Array items, string firstField, object first, string secondField, object second)
    {
        object item = Activator.CreateInstance(items.GetType().GetElementType());
        Host.Set(item, firstField, first);
        Host.Set(item, secondField, second);
        return item;
    }
}
