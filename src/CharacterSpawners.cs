/*
 * Spawns the race's characters at Start. It takes the player's character from the chosen champion
 * name or an override index, and two other distinct random characters for the AI. Each goes to one
 * of three spawn points according to the player's lane. Each is built from the generic controller
 * prefab plus that character's models, materials, super object, foot flares and trails. Statistics
 * are cleared first, the player is announced through MailBox, and a spawned event follows once all
 * are built.
 */
using UnityEngine;
using System.Linq;

public class CharacterSpawners : MonoBehaviour 
{
	public static readonly Vector3[] DefaultSpawnPositions = new Vector3[]
	{
		new Vector3(0.35f, 0.0f, -0.1f), 
		new Vector3(0, 0, 0.0f), 
		new Vector3(-0.35f, 0.0f, 0.1f)
	};
	
	[System.Serializable]
	public class SpawnInformation
	{
		[SerializeField]
		public Vector3[] NewSpawnLocations;

		public bool OverRideCharacterChoice;
		public int SpawnCharacterAtIndex = 0;
		
		public bool SpawnAi;
		
		public LanePosition SpawnPlayerInLane = LanePosition.Bottom;
		
	}
	
	public SpawnInformation DebugStartingPositions;
	

	void Start () 
	{
		SpawnCharacters();
	}

	
	void SpawnCharacters()
	{
		// A null or wrong-length override falls back to the three defaults, because the lane
		// switch below indexes positions 0 to 2.
		if (DebugStartingPositions.NewSpawnLocations == null)
			DebugStartingPositions.NewSpawnLocations = DefaultSpawnPositions;
		
		//Starting positions are tilted North facing due to a bug changing the forward vector of instantiated objects
		if (DebugStartingPositions.NewSpawnLocations.Length != 3)
			DebugStartingPositions.NewSpawnLocations = DefaultSpawnPositions;
		
		
		//Character information resets on Race to avoid data persistance
		CharacterInformation.Instance.CharacterStatistics.Clear();
		
		// At least four characters are required. With fewer, the method returns after clearing
		// statistics, spawning nothing and sending no spawned event.
		if (CharacterInformation.Instance.Characters.Count < 4) //Ai are objects taken out based on character chosen
			return;
		


		// The champion's index in GlobalCharacterNames is used directly as an index into
		// Characters, so both lists must share one order.
		int playerCharacter = DebugStartingPositions.OverRideCharacterChoice ?  DebugStartingPositions.SpawnCharacterAtIndex : SpeedBlazersSettings.GlobalCharacterNames.ToList().FindIndex(e => e == SpeedBlazersSettings.ChosenChampion);
		
		
		int aiCharacter1;
		
		// Rerolls until the pick differs from the player's. The second loop also avoids the first
		// AI's pick; with four or more characters both loops can finish.
		do
		{
			aiCharacter1 = Random.Range(0, CharacterInformation.Instance.Characters.Count);
		} while ( aiCharacter1 == playerCharacter);  //ensures not the same character as player
		
		int aiCharacter2;
		
		do
		{
			aiCharacter2 = Random.Range(0, CharacterInformation.Instance.Characters.Count);
		} while (aiCharacter2 == playerCharacter || aiCharacter2 == aiCharacter1);
		
		// Returns without spawning anything if no controller prefab is set.
		if (CharacterInformation.Instance.GenericController == null)
			return;
		
		Vector3 playerVector;
		Vector3 ai1Pos;
		Vector3 ai2Pos;
		
		//Set Lane Positions: Player in a particular position overrides setting a literal vector value
		switch (DebugStartingPositions.SpawnPlayerInLane)
		{
		case LanePosition.Bottom:
			playerVector = DebugStartingPositions.NewSpawnLocations[0];
			ai1Pos = DebugStartingPositions.NewSpawnLocations[1];
			ai2Pos = DebugStartingPositions.NewSpawnLocations[2];
			break;
		case LanePosition.Center:
			ai1Pos = DebugStartingPositions.NewSpawnLocations[0];
			playerVector = DebugStartingPositions.NewSpawnLocations[1];
			ai2Pos = DebugStartingPositions.NewSpawnLocations[2];
			break;
		default:
			ai1Pos = DebugStartingPositions.NewSpawnLocations[0];
			ai2Pos = DebugStartingPositions.NewSpawnLocations[1];
			playerVector = DebugStartingPositions.NewSpawnLocations[2];
			break;
		}
		
		//Player Instantiation
		GameObject newPlayerController = (GameObject)Instantiate(CharacterInformation.Instance.GenericController, playerVector, Quaternion.identity);
		
		// Indices 0 to 3 get the original materials, and later indices the new ones.
		if (playerCharacter < 4)
			CreatePlayerObjects(CharacterInformation.Instance.Characters[playerCharacter], newPlayerController.transform, LayerMask.NameToLayer("Water"), true, true);
		else
			CreatePlayerObjects(CharacterInformation.Instance.Characters[playerCharacter], newPlayerController.transform, LayerMask.NameToLayer("Water"), true, false);

		newPlayerController.name = CharacterInformation.Instance.Characters[playerCharacter].Name + "-Player";
		MailBox.Instance.InvokeAssignPlayer(newPlayerController);
		
		if (DebugStartingPositions.SpawnAi)
		{
			//AIPlayer 1
			
			newPlayerController = (GameObject)Instantiate(CharacterInformation.Instance.GenericController, ai1Pos, Quaternion.identity);
			
			if (aiCharacter1 < 4)
			CreatePlayerObjects(CharacterInformation.Instance.Characters[aiCharacter1], newPlayerController.transform, LayerMask.NameToLayer("Water"), false, true);
			else
			CreatePlayerObjects(CharacterInformation.Instance.Characters[aiCharacter1], newPlayerController.transform, LayerMask.NameToLayer("Water"), false, false);


			newPlayerController.name = CharacterInformation.Instance.Characters[aiCharacter1].Name + "-Ai";
			
			//AIPlayer 2
			
			newPlayerController = (GameObject)Instantiate(CharacterInformation.Instance.GenericController, ai2Pos, Quaternion.identity);
			
			if (aiCharacter2 < 4)
			CreatePlayerObjects(CharacterInformation.Instance.Characters[aiCharacter2], newPlayerController.transform, LayerMask.NameToLayer("Water"), false, true);
			else
			CreatePlayerObjects(CharacterInformation.Instance.Characters[aiCharacter2], newPlayerController.transform, LayerMask.NameToLayer("Water"), false, false);


			newPlayerController.name = CharacterInformation.Instance.Characters[aiCharacter2].Name + "-Ai";
		}

		
		MailBox.Instance.InvokeGamePlayersSpawned();


		
	}
	
	/// <summary>
	/// Overwrites the shared entry's NormalModeFbx and SuperModeFbx with the spawned instances, so
	/// later reads through CharacterInformation get the instances. Each model needs a
	/// SkinnedMeshRenderer among its children.
	/// </summary>
	public void CreatePlayerObjects(CharacterInformation.CharacterTypeSpawner prefab, Transform inheritParent, LayerMask toLayer, bool isPlayer, bool isInitialFour)
	{
		
		prefab.NormalModeFbx = (GameObject)Instantiate(prefab.NormalModeFbx, inheritParent.position, inheritParent.rotation);
		prefab.NormalModeFbx.transform.parent = inheritParent;
		prefab.NormalModeFbx.name = prefab.Name + "_NORMAL";

		if (isInitialFour)
			prefab.NormalModeFbx.GetComponentInChildren<SkinnedMeshRenderer>().material = CharacterInformation.Instance.NormalMaterial;
		else
			prefab.NormalModeFbx.GetComponentInChildren<SkinnedMeshRenderer>().material = CharacterInformation.Instance.NewNormalMaterial;


		prefab.SuperModeFbx = (GameObject)Instantiate(prefab.SuperModeFbx, inheritParent.position, inheritParent.rotation);
		prefab.SuperModeFbx.transform.parent = inheritParent;
		prefab.SuperModeFbx.name = prefab.Name + "_SUPER";

		if (isInitialFour)
			prefab.SuperModeFbx.GetComponentInChildren<SkinnedMeshRenderer>().material = CharacterInformation.Instance.SuperMaterial;
		else
			prefab.SuperModeFbx.GetComponentInChildren<SkinnedMeshRenderer>().material = CharacterInformation.Instance.NewSuperMaterial;


		BaseClasses.CreateObjectInherited(prefab.CharacterUniqueSuper, inheritParent);
	
		
		// Runs after the models and super object are parented, so they and the controller itself
		// change layer; the flares and trails created by the foot loop below are not included.
		foreach (Transform child in inheritParent.GetComponentsInChildren<Transform>())
		      child.gameObject.layer = (int)toLayer;


		// Matches foot bones in both models. LFootBone1 gets a left flare and RFootBone1 a right
		// flare, and each match gets a trail parented to whichever model contains the bone.
		foreach (Transform foot in inheritParent.GetComponentsInChildren<Transform>().Where(child => child.name.Contains("FootBone1")))
		{
			if (foot.name.Contains("LFootBone1"))
			if (prefab.LeftFootFlares != null)
			{
				FlareMovement temp = BaseClasses.CreateObjectInherited(prefab.LeftFootFlares.gameObject, inheritParent).GetComponent<FlareMovement>();
				temp.InherintPositionFrom = foot;
			}
			
			if (foot.name.Contains("RFootBone1"))
			if (prefab.RightFootFlares != null)
			{				
				FlareMovement temp = BaseClasses.CreateObjectInherited(prefab.RightFootFlares.gameObject, inheritParent).GetComponent<FlareMovement>();
				temp.InherintPositionFrom = foot;

			}


			if (prefab.TrailsOnFeet == null)
				continue;

			FollowTransform trail;

			if (foot.IsChildOf(prefab.NormalModeFbx.transform))
			{
				trail = BaseClasses.CreateObjectInherited(prefab.TrailsOnFeet, prefab.NormalModeFbx.transform).GetComponent<FollowTransform>();
			}
			else
			{
				trail = BaseClasses.CreateObjectInherited(prefab.TrailsOnFeet, prefab.SuperModeFbx.transform).GetComponent<FollowTransform>();

			}
			trail.FollowingTransform = foot;


		}
		
		// Only the player's controller has IsPlayer set here; AI controllers keep the controller
		// prefab's value.
		if (!isPlayer)
			return;
		
		inheritParent.GetComponent<CharacterEnable>().IsPlayer = true;
		
	}
}
