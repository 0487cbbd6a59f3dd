using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The racers: the generic controller every racer is spawned from and the eight champions, each
/// with a normal and a super model and its own super.
/// </summary>
public static class Characters {
	// The clip names CharacterAnimations plays besides "idle", the default clip; the ones that loop
	// keep playing.
	static readonly string[] LoopingClips = { "forwards", "backwards", "ducking_forwards", "ducking_backwards", "falling", "grinding", "super_mode" };
	static readonly string[] OnceClips = { "jumping", "double_jump", "landing", "front_flip", "back_flip", "left_flip", "right_flip", "super_attack",
		"front_fall_ground", "front_hit_wall", "back_fall_ground", "back_hit_wall" };

	/// <summary>
	/// A body with a capsule that floats on a hover box: the box touching ground lifts it, and the
	/// ground ray (Default layer) gives the height. Spawned racers are moved to the Water layer.
	/// </summary>
	public static GameObject GenericController() {
		GameObject go = new GameObject("GenericController");
		go.AddComponent<Rigidbody>();
		CapsuleCollider body = go.AddComponent<CapsuleCollider>();
		body.center = new Vector3(0f, 0.2f, 0f);
		body.height = 0.3f;
		body.radius = 0.08f;
		CharacterBaseMovement movement = go.AddComponent<CharacterBaseMovement>();
		movement.RayCastIncludesLayers = 1 << LayerMask.NameToLayer("Default");
		movement.RayCastDistance = 1f;
		// A trick must last no longer than a double jump is in the air.
		movement.TimeTakenAllTricks = 0.6f;
		CharacterAnimations animations = go.AddComponent<CharacterAnimations>();
		GameObject sparks = new GameObject("GrindSparks");
		sparks.AddComponent<ParticleEmitter>();
		animations.GrindSpawnObject = Host.Prefab(sparks);
		go.AddComponent<CharacterEnable>();

		GameObject hover = new GameObject("Hover");
		hover.transform.parent = go.transform;
		BoxCollider box = hover.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(0.15f, 0.2f, 0.15f);
		hover.AddComponent<CharacterHoverMechanic>();
		return Host.Prefab(go);
	}

	// In the order of SpeedBlazersSettings.GlobalCharacterNames, which the menus and the spawner use.
	public static List<CharacterInformation.CharacterTypeSpawner> All() {
		List<CharacterInformation.CharacterTypeSpawner> all = new List<CharacterInformation.CharacterTypeSpawner>();
		foreach (string name in SpeedBlazersSettings.GlobalCharacterNames)
			all.Add(new CharacterInformation.CharacterTypeSpawner {
				Name = name,
				NormalModeFbx = Model(name + "_normal"),
				SuperModeFbx = Model(name + "_super"),
				CharacterUniqueSuper = Super(name)
			});
		return all;
	}

	// A skinned model with the clips and the two foot bones the sparks follow.
	static GameObject Model(string name) {
		GameObject model = new GameObject(name);
		Animation animation = model.AddComponent<Animation>();
		animation.clip = new AnimationClip { name = "idle", length = 1f, wrapMode = WrapMode.Loop };
		foreach (string clip in LoopingClips)
			animation.AddClip(new AnimationClip { name = clip, length = 1f, wrapMode = WrapMode.Loop }, clip);
		foreach (string clip in OnceClips)
			animation.AddClip(new AnimationClip { name = clip, length = 0.5f, wrapMode = WrapMode.Once }, clip);
		GameObject body = new GameObject("Body");
		body.transform.parent = model.transform;
		body.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh();
		foreach (string bone in new[] { "LFootBone1", "RFootBone1" }) {
			GameObject foot = new GameObject(bone);
			foot.transform.parent = model.transform;
			foot.transform.localPosition = new Vector3(bone[0] == 'L' ? -0.04f : 0.04f, 0.02f, 0f);
		}
		return Host.Prefab(model);
	}

	/// <summary>
	/// The champion's super, spawned under the racer: CharacterPowerEffects turns the full power bar
	/// into super mode and the champion's own move.
	/// </summary>
	static GameObject Super(string name) {
		GameObject go = new GameObject(name + "_super_move");
		CharacterPowerEffects effects = go.AddComponent<CharacterPowerEffects>();
		effects.CharacterOneShotSuperActivation = new OneShotObjects[0];
		effects.SwitchingToSuperOneShot = new OneShotObjects[0];
		effects.DeBuffedStaticParticles = new OneShotObjects[0];
		effects.BuffedStaticParticles = new OneShotObjects[0];
		effects.SuperStaticParticles = new OneShotObjects[0];
		effects.UniqueSuperSound = new AudioClip { name = name + "_super" };
		effects.UniqueSuperEndSound = new AudioClip { name = name + "_super_end" };
		AudioClip sound = new AudioClip { name = name + "_move" };
		switch (name) {
			case "1axel":
				go.AddComponent<AxleSuper>().AxleSound = sound;
				break;
			case "2colton":
				ColtonSuper colton = go.AddComponent<ColtonSuper>();
				colton.ColtonSound = sound;
				GameObject missile = Prefabs.Art("missile", null, Vector3.zero);
				missile.AddComponent<ColtonSingleMissile>().DestroyExplosionParticles = new OneShotObjects[0];
				colton.DisabledMissile = Host.Prefab(missile);
				colton.InitialMissilePlacement = new MovementAnimation { EaseType = iTween.EaseType.easeOutQuad, ToPoint = new Vector3(0f, 0.3f, 0.3f), OverTime = 0.3f };
				break;
			case "3trixie":
				TrixieSuper trixie = go.AddComponent<TrixieSuper>();
				trixie.TrixieSound = sound;
				trixie.SlowToAmmount = -1f;
				trixie.SlowForTime = 2f;
				GameObject clock = Prefabs.Art("clock", null, Vector3.zero);
				TrixieSingleClock single = clock.AddComponent<TrixieSingleClock>();
				single.OnAppearParticles = new OneShotObjects[0];
				single.StaticParticles = new OneShotObjects[0];
				trixie.ClockTimeObject = Host.Prefab(clock);
				break;
			case "4aquila":
				AquilaSuper aquila = go.AddComponent<AquilaSuper>();
				aquila.AquilaSound = sound;
				aquila.LastForLengthOfTime = 3f;
				break;
			case "5shingen":
				go.AddComponent<ShingenSuper>().ShingenSound = sound;
				break;
			case "6lorelei":
				LoreleiSuper lorelei = go.AddComponent<LoreleiSuper>();
				lorelei.LoreleiSound = sound;
				lorelei.LastForLengthOfTime = 3f;
				break;
			case "7kyra":
				KyraSuper kyra = go.AddComponent<KyraSuper>();
				kyra.KyraSound = sound;
				kyra.LastForLengthOfTime = 3f;
				break;
			default:
				PyrhonSuper pyrhon = go.AddComponent<PyrhonSuper>();
				pyrhon.PyrhonSound = sound;
				pyrhon.LastForLengthOfTime = 3f;
				GameObject fireball = new GameObject("fireball");
				DemonMeteor meteor = fireball.AddComponent<DemonMeteor>();
				meteor.meshObject = Prefabs.Art("mesh", fireball.transform, Vector3.zero);
				pyrhon.FireballPrefab = Host.Prefab(fireball);
				break;
		}
		return Host.Prefab(go);
	}
}
