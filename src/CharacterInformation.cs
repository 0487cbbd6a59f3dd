/*
 * Holds scene-wide character data behind a singleton that is found in the scene on first use. It
 * stores each character's prefab set for spawning, the materials for the first four characters and
 * for later ones, per-race runtime statistics, and speeds per level.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterInformation : MonoBehaviour 
{
	private static CharacterInformation _instance;
	
	/// <value>The instance.</value>
	public static CharacterInformation Instance 
	{
		get 
		{
			// Searches the scene only while nothing is cached; if no instance exists, the property
			// returns null and searches again on the next access.
			if (_instance == null) 
			{
				_instance = FindObjectOfType(typeof(CharacterInformation)) as CharacterInformation;
			}
			return _instance;
		}
	}


	[System.Serializable]
	public class CharacterTypeSpawner
	{
		public GameObject NormalModeFbx;
		public GameObject SuperModeFbx;
		public GameObject CharacterUniqueSuper;
		public GameObject TrailsOnFeet;
		public FlareMovement LeftFootFlares;
		public FlareMovement RightFootFlares;
		public string Name = "Axle";
	}

	[System.Serializable]
	public class CharacterValues
	{
		public CharacterValues(GameObject player)
		{
			CharacterName = player.name;
			CharacterTransform = player.transform;
			CharacterCollider = player.collider;
			CharacterEnable cEnable = CharacterTransform.GetComponent<CharacterEnable>();


			// CharacterEnable's flag decides when that component is present. Otherwise a
			// PlayerControls component marks the player, which covers characters whose
			// CharacterEnable has already destroyed itself after adding controls.
			if (cEnable != null)
			{
				IsPlayer = cEnable.IsPlayer;
				return;
			}

			IsPlayer = CharacterTransform.GetComponent<PlayerControls>() != null;

		}

		public string CharacterName;
		public Transform CharacterTransform;
		public Collider CharacterCollider;
		public bool IsPlayer;
	}

	[System.Serializable]
	public class CharacterSpeeds
	{
		public int TargetScore = 0;
		public int TargetTime = 0;

		[HideInInspector]
		public string LevelName = string.Empty;

		public float PlayerSpeed = 2.5f;
		public float AiSpeed = 2.5f;

		
		public CharacterSpeeds(string name)
		{
			LevelName = name;
		}
	}
	
	public GameObject GenericController;

	public Material NormalMaterial;
	public Material SuperMaterial;

	[Space(10)]
	public Material NewNormalMaterial;
	public Material NewSuperMaterial;

	[Space(10)]
	public List<CharacterTypeSpawner> Characters = new List<CharacterTypeSpawner>();

	[Space(10)]
	public List<CharacterValues> CharacterStatistics = new List<CharacterValues>();

	[Space(10)]
	public List<CharacterSpeeds> PerLevelCharacterSpeeds = new List<CharacterSpeeds>();
}
