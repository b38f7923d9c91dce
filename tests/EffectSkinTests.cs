/*
 * Tests effects that change a character's visible body through the SkinnedMeshRenderer that Body
 * creates and registers as the character's view renderer. A timed composite swaps in a ghost
 * material and hides the body, then restores both when its timer ends. An area effect sets one
 * material on entry and another on exit. Material names are matched by prefix because Unity's
 * Renderer.material can return an instance copy with a suffixed name.
 */
using Game.Engine;
using Plugins.SystemExt;
using UnityEngine;
using Xunit;

public class EffectSkinTests : EffectSceneTest
{
    private static SkinnedMeshRenderer Body(Character character)
    {
        var body = new GameObject("Body").AddComponent<SkinnedMeshRenderer>();
        body.transform.SetParent(character.transform);
        body.material = new Material { name = "Skin" };
        // The nested path writes the renderer into the character's view, where the skin effects
        // look for it.
        Host.Set(character, "view.skinnedMeshRenderer", body);
        return body;
    }

    [Fact]
    public void AGhostPickupSwapsTheMaterialAndHidesTheBodyUntilItsTimerEnds()
    {
        var character = Player();
        var body = Body(character);
        var pickup = Trigger<CompositePrefabPickupableEffector>(Vector3.zero);
        Host.Set(pickup, "effectPrefab", Composite(
            Make<SkinnedMeshRenderMechanicEffect>("material", new Material { name = "Ghost" }),
            new HideSkinnedMeshRenderMechanicEffect(),
            Make<TimeDownMechanicEffect>("timeDown", Make<TimeDown>("duration", 1f, "currentTime", 1f))));
        pickup.gameObject.SetActive(true);
        EngineHost.Frame();
        // Both changes take effect on the first frame of touching the pickup.
        Assert.StartsWith("Ghost", body.material.name);
        Assert.False(body.gameObject.activeSelf);

        // After the 1 s timer, the original Skin material and the visible body come back.
        EngineHost.Seconds(1.1f);
        Assert.StartsWith("Skin", body.material.name);
        Assert.True(body.gameObject.activeSelf);
    }

    [Fact]
    public void AnAreaSetsItsApplyMaterialOnEntryAndItsDiscardMaterialOnExit()
    {
        var character = Player(new Vector3(0f, 0f, 5f));
        var body = Body(character);
        var paint = ScriptableObject.CreateInstance<SkinnedMeshRenderEffect>();
        Host.Set(paint, "applyMaterial", new Material { name = "Wet" });
        Host.Set(paint, "discardMaterial", new Material { name = "Dry" });
        var area = Trigger<ScriptableAreaEffector>(Vector3.zero);
        Host.Set(area, "effect", paint);
        area.gameObject.SetActive(true);

        character.transform.position = Vector3.zero;
        EngineHost.Frame();
        Assert.StartsWith("Wet", body.material.name);
        character.transform.position = new Vector3(0f, 0f, 5f);
        EngineHost.Frame();
        // On exit the area sets its discard material instead of restoring the original Skin
        // material.
        Assert.StartsWith("Dry", body.material.name);
    }
}
