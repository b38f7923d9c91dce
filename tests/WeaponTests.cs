/*
 * Arms a motor character with weapon configs and checks switching, shooting, melee hits, death and
 * view effects through its named actions. Character builds the inactive character with an
 * animator, an animation event dispatcher, a right hand bone and a weapon rack. Armed adds a gun
 * whose pooled bullets leave from a nozzle, and SwordConfig supplies a melee weapon whose hits use
 * two points on the blade. Tests activate the character only after setup, select a weapon through
 * the input action, then assert on group state, ammo, active bullets, target health and animator
 * floats.
 */
using AIModule;
using Atomic.Elements;
using Atomic.Extensions;
using AtomicExt.Components;
using Game.Engine;
using Plugins.AtomicExt;
using Plugins.PhysicEngine;
using Plugins.SystemExt;
using UnityEngine;
using Xunit;

public class WeaponTests : SceneTest
{
    [Fact]
    public void WeaponsAreEquippedAndCycledAndTheGroupFollows()
    {
        AtomicCharacter character = Character(ScriptableObject.CreateInstance<FistsWeaponConfig>(), SwordConfig());
        character.gameObject.SetActive(true);
        // The right hand bone and the rack are found by the names Character gives them.
        Transform hand = character.transform.Find("index_02_r"), rack = character.transform.Find("Weapons");
        Assert.Equal(GroupFsmStateEnum.GroupDefaultState, character.fsm.groupFsmState.Value);
        Transform sword = rack.GetChild(0);

        character.InvokeAction("InputWeaponSelectAction");
        Assert.Equal(GroupFsmStateEnum.GroupMeleeOneHandState, character.fsm.groupFsmState.Value);
        Assert.Same(hand, sword.parent);
        // The 90 degrees come from the sword config's local Euler angles.
        Assert.Equal(90f, sword.localEulerAngles.z, 2);

        // Selecting again moves to the next item, and the group returns to default with the sword
        // back in the rack.
        character.InvokeAction("InputWeaponSelectAction");
        Assert.Equal(GroupFsmStateEnum.GroupDefaultState, character.fsm.groupFsmState.Value);
        Assert.Same(rack, sword.parent);

        character.InvokeAction("InputWeaponSelectAction");
        // Setting the group directly on the weapon component must be reflected in the character's
        // state machine.
        rack.GetComponent<AtomicCharacterWeapon>().SetupGroupFsmStateEnum(GroupFsmStateEnum.GroupDefaultState);
        Assert.Equal(GroupFsmStateEnum.GroupDefaultState, character.fsm.groupFsmState.Value);
        Assert.Same(rack, sword.parent);
    }

    [Fact]
    public void HandgunSpendsARoundAndItsPooledBulletDamagesTheTargetAndReturns()
    {
        var config = ScriptableObject.CreateInstance<HandgunWeaponConfig>();
        AtomicCharacter character = Armed<HandgunWeapon>(config, GroupFsmStateEnum.GroupHandgunState);
        LifeCommon target = Target();

        character.InvokeAction("InputWeaponAttackAction");
        // One shot spends exactly one round, leaving 7 from the default handgun config.
        Assert.Equal(7, AmmoLeft());
        Assert.Equal(1, BulletsFlying());

        // At the default bullet speed of 10 units a second, the shot reaches the target ahead well
        // within half a second.
        EngineHost.Seconds(0.5f);
        Assert.Equal(99, target.lifeComponent.health.currentHealth.Value);
        // FindObjectsByType skips inactive objects, so a bullet returned to the pool no longer
        // counts.
        Assert.Equal(0, BulletsFlying());
        // The pool holds 50 children again once the bullet is back.
        Assert.Equal(50, Object.FindObjectOfType<TransformPoolDynamic>().transform.childCount);
    }

    [Fact]
    public void AnEmptyRifleDoesNotFire()
    {
        var config = ScriptableObject.CreateInstance<AssaultRifleWeaponConfig>();
        // A capacity of one makes the second trigger pull meet an empty magazine.
        config.ammoCapacity = 1;
        AtomicCharacter character = Armed<AssaultRifleWeapon>(config, GroupFsmStateEnum.GroupAssaultRifleState);

        character.InvokeAction("InputWeaponAttackAction");
        character.InvokeAction("InputWeaponAttackAction");
        Assert.Equal(0, AmmoLeft());
        Assert.Equal(1, BulletsFlying());
        Assert.Equal(1f, character.anim.animator.GetFloat(AnimatorAPI.WeaponMode));
    }

    [Fact]
    public void SwordDamagesWhatIsInItsCapsuleOnTheHitEventsAndSwingsOnceAtATime()
    {
        AtomicCharacter character = Character(SwordConfig());
        character.gameObject.SetActive(true);
        character.InvokeAction("InputWeaponSelectAction");
        LifeCommon target = Target();
        AnimatorDispatcher clip = character.anim.animatorDispatcher;

        character.InvokeAction("InputWeaponAttackAction");
        // Calling the dispatcher directly plays the clip's events in order, and no damage lands
        // before HitBegin.
        clip.AnimatorEvent("AnimationBegin");
        Assert.Equal(100, target.lifeComponent.health.currentHealth.Value);
        clip.AnimatorEvent("HitBegin");
        Assert.Equal(99, target.lifeComponent.health.currentHealth.Value);
        // An attack pressed mid-swing does not start another swing, so WeaponMode is still 1 after
        // the clip ends.
        character.InvokeAction("InputWeaponAttackAction");
        clip.AnimatorEvent("HitEnd");
        clip.AnimatorEvent("AnimationEnd");
        Assert.Equal(98, target.lifeComponent.health.currentHealth.Value);
        Assert.Equal(1f, character.anim.animator.GetFloat(AnimatorAPI.WeaponMode));

        character.InvokeAction("InputWeaponAttackAction");
        // Once the swing has ended, the next attack sets WeaponMode to 2.
        Assert.Equal(2f, character.anim.animator.GetFloat(AnimatorAPI.WeaponMode));
    }

    [Fact]
    public void ADeadCharacterNeitherSwitchesNorSwings()
    {
        AtomicCharacter character = Character(SwordConfig());
        character.gameObject.SetActive(true);
        // DeathAction runs before any weapon input, so both inputs that follow must be ignored.
        character.InvokeAction("DeathAction");

        character.InvokeAction("InputWeaponSelectAction");
        character.InvokeAction("InputWeaponAttackAction");
        Assert.Equal(GroupFsmStateEnum.GroupDefaultState, character.fsm.groupFsmState.Value);
        Assert.Equal(0f, character.anim.animator.GetFloat(AnimatorAPI.WeaponMode));
    }

    [Fact]
    public void DamageAndDeathPlayTheirEffectsAndAttackSwapsTheMaterial()
    {
        AtomicCharacter character = Character();
        foreach (string effect in new[] { "TakeDamage", "Death" })
        {
            // Each effect gets its own audio and particle child, set into the view by field path.
            Host.Set(character, "view.sfx.sfx" + effect, Child(character.transform, "Sfx", Vector3.zero).gameObject.AddComponent<AudioSource>());
            Host.Set(character, "view.vfx.vfx" + effect, Child(character.transform, "Vfx", Vector3.zero).gameObject.AddComponent<ParticleSystem>());
        }

        var body = Child(character.transform, "Body", Vector3.zero).gameObject.AddComponent<SkinnedMeshRenderer>();
        body.material = new Material { name = "Skin" };
        Host.Set(character, "view.skinnedMeshRenderer", body);
        character.gameObject.SetActive(true);
        AtomicCharacterView view = character.view;

        character.InvokeAction("TakeDamageAction", new TakeDamageArgs(10));
        // Ten damage plays only the take-damage effects, and the further 90 then plays the death
        // ones.
        Assert.True(view.sfx.sfxTakeDamage.isPlaying && view.vfx.vfxTakeDamage.isPlaying);
        Assert.False(view.sfx.sfxDeath.isPlaying || view.vfx.vfxDeath.isPlaying);
        character.InvokeAction("TakeDamageAction", new TakeDamageArgs(90));
        Assert.True(view.sfx.sfxDeath.isPlaying && view.vfx.vfxDeath.isPlaying);

        var blackboard = new GameObject("AI").AddComponent<Blackboard>();
        // The AI actions read the character from blackboard slot 0.
        blackboard.SetObject(0, character);
        var attack = ScriptableObject.CreateInstance<AIAction_SetAttackMaterial>();
        Host.Set(attack, "attackMaterial", new Material { name = "Attack" });
        attack.Perform(blackboard);
        // StartsWith is used because Renderer.material hands back an instanced copy whose name
        // Unity suffixes with (Instance).
        Assert.StartsWith("Attack", body.material.name);
        ScriptableObject.CreateInstance<AIAction_SetDefaultMaterial>().Perform(blackboard);
        // The default-material action restores the material the body started with.
        Assert.StartsWith("Skin", body.material.name);
    }

    /// <summary>
    /// The motor character as a scene holds it, not yet awake: its animator and animation event dispatcher, the right
    /// hand bone at chest height ahead of its capsule, and its weapons, whose prefabs wait in the rack.
    /// </summary>
    internal static AtomicCharacter Character(params WeaponConfig[] items)
    {
        var player = new GameObject("AtomicCharacter");
        // The character stays inactive so that Awake and OnEnable wait until the caller activates
        // it after any further setup.
        player.SetActive(false);
        var character = player.AddComponent<AtomicCharacter>();
        var animator = player.AddComponent<Animator>();
        Host.Set(character, "anim.animator", animator);
        Host.Set(character, "anim.animatorDispatcher", player.AddComponent<AnimatorDispatcher>());
        // The hand sits one unit up and 0.8 ahead, so a target at z 2.5 is 1.7 units in front of
        // it.
        Child(player.transform, "index_02_r", new Vector3(0f, 1f, 0.8f));
        var weapon = Child(player.transform, "Weapons", Vector3.zero).gameObject.AddComponent<AtomicCharacterWeapon>();
        Host.Set(weapon, "atomicCharacter", character);
        Host.Set(weapon, "animatorRoot", animator);
        Host.Set(weapon, "weaponContainer", weapon.transform);
        Host.Set(weapon, "weaponItems", items);
        Host.Set(character, "input.weapon", weapon);
        return character;
    }

    /// <summary>The character holding a gun, selected: its nozzle fires pooled bullets ahead.</summary>
    private static AtomicCharacter Armed<T>(WeaponConfig config, GroupFsmStateEnum group) where T : WeaponBase
    {
        var bullet = EngineHost.Prefab("Bullet");
        bullet.AddComponent<SphereCollider>().radius = 0.05f;
        Host.Set(bullet.AddComponent<Bullet>(), "bulletConfig", ScriptableObject.CreateInstance<BulletConfig>());
        var gun = EngineHost.Prefab("Gun").AddComponent<T>();
        Host.Set(gun, "weaponConfig", config);
        Host.Set(gun, "bulletPrefab", bullet.transform);
        // The nozzle sits 0.3 units ahead of the gun so bullets leave in front of it.
        Host.Set(gun, "nozzlePoint", Child(gun.transform, "Nozzle", new Vector3(0f, 0f, 0.3f)));
        config.groupFsmState = group;
        // Group and prefab are filled in here, so any config passed in works with any gun type T.
        config.prefab = gun.gameObject;

        AtomicCharacter character = Character(config);
        character.gameObject.SetActive(true);
        // Selecting here means each gun test starts already holding the weapon.
        character.InvokeAction("InputWeaponSelectAction");
        return character;
    }

    private static OneHandSwordWeaponConfig SwordConfig()
    {
        var config = ScriptableObject.CreateInstance<OneHandSwordWeaponConfig>();
        var sword = EngineHost.Prefab("Sword").AddComponent<OneHandSwordWeapon>();
        Host.Set(sword, "weaponConfig", config);
        // Hits are checked between points 0.2 and 1.2 units along the blade.
        Host.Set(sword, "hitStartPoint", Child(sword.transform, "HitStart", new Vector3(0f, 0f, 0.2f)));
        Host.Set(sword, "hitEndPoint", Child(sword.transform, "HitEnd", new Vector3(0f, 0f, 1.2f)));
        config.groupFsmState = GroupFsmStateEnum.GroupMeleeOneHandState;
        config.prefab = sword.gameObject;
        // This rotation is applied when the sword goes into the hand.
        config.localEulerAngles = new Vector3(0f, 0f, 90f);
        return config;
    }

    private static Transform Child(Transform parent, string name, Vector3 localPosition)
    {
        var child = new GameObject(name).transform;
        child.SetParent(parent);
        child.localPosition = localPosition;
        return child;
    }

    private static LifeCommon Target()
    {
        // The target stands at chest height, 2.5 units ahead of the character at the origin.
        return DamageTests.Target(new Vector3(0f, 1f, 2.5f));
    }

    private static int AmmoLeft()
    {
        // With a single gun in the scene, the first weapon found is the one just fired.
        return Host.Get<AtomicVariable<int>>(Object.FindObjectOfType<WeaponBase>(), "ammoComponent.capacity").Value;
    }

    private static int BulletsFlying()
    {
        return Object.FindObjectsByType<Bullet>(FindObjectsSortMode.None).Length;
    }
}
