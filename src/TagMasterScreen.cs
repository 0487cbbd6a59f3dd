/*
 * Keeps screen tags over the players, ordered by how far along z each one is. Characters announced
 * through MailBox are added as PlayerPositionPoints. Once the main camera is announced,
 * PositionUpdate sorts them again and again and eases each tag toward its player, projected from
 * the game camera's screen onto MyCamera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PlayerPositionPoints : System.IComparable<PlayerPositionPoints>
{
		public Transform Location;
		private float _distance;

		public PlayerPositionPoints ()
		{
		}

		public PlayerPositionPoints (Component position)
		{
				Location = position.transform;
		}

		public float Distance {
				get{
						return Location.position.z;		
				}
		}		
	

	#region IComparable[PlayerPositionPoints] implementation
		public int CompareTo (PlayerPositionPoints other)
		{
				// Sorts ascending by world z; Distance reads the current z position each time it
				// is called.
				return Distance.CompareTo (other.Distance);
		}
	#endregion
}

public class TagMasterScreen : MonoBehaviour
{
	
		public Camera MyCamera;
		public Camera GameCamera;
		public int UpdateFrequency = 2;
		public float Update;
		public int Count;
		public Vector3 AtOffSet = new Vector3 (0f, 0.1f, 0f);
		public List<Transform> Tags = new List<Transform> ();
		public List<Transform> TagsFollowPlayer = new List<Transform> ();
		public Vector3 ForwardPosition;
		public List<PlayerPositionPoints> MyPlayers = new List<PlayerPositionPoints> ();
	
		void Awake ()
		{
				// With UpdateFrequency 2, the refresh interval is 2/60 s, about 0.033 s.
				Update = (float)Mathf.Clamp (UpdateFrequency, 1, 1000) / 60f;
				MailBox.Instance.NewCharacterCreated += NewTagAssignment;		
				MailBox.Instance.AnnounceMainCamera += SetCamera;
		}

		void SetCamera (Camera gamecamera)
		{
				GameCamera = gamecamera;
				ForwardPosition = Vector3.forward * 4f;
				StartCoroutine (PositionUpdate ());
		}

		void NewTagAssignment (GameObject prefabchampion)
		{
				MyPlayers.Add (new PlayerPositionPoints (prefabchampion.transform));
				Count = MyPlayers.Count;
				TagsFollowPlayer.Add (prefabchampion.transform);
		}

		IEnumerator PositionUpdate ()
		{
				while (true) {
						yield return new WaitForSeconds (Update);
						MyPlayers.Sort ();
						// Tags[0] follows the player with the largest z: for z values 5, 12 and 8,
						// Tags[0] goes to 12, Tags[1] to 8 and Tags[2] to 5; Tags needs at least
						// Count entries.
						for (int i = 0; i < Count; i++) {						
										Vector3 newPosition = MyCamera.ScreenToWorldPoint (GameCamera.WorldToScreenPoint (MyPlayers [MyPlayers.Count - 1 - i].Location.position + AtOffSet)) + ForwardPosition;							
										Tags [i].position = Vector3.Lerp (Tags [i].position, newPosition, Time.deltaTime * 5f);							
						}
				}				
		}

}
