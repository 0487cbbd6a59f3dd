/*
 * Slides the object forward from its starting local position by a share of the player's world z;
 * with LagBehindBy 0.5 and the player at z = 10, it shifts 5 units. AssignPlayer must fire before
 * the first FixedUpdate.
 */
using UnityEngine;

public class SunFlareForPlayer : MonoBehaviour
{
		private Transform _transform;
		private Vector3 _localposition;
		private Transform _playerPosition;
		public float LagBehindBy = 0.5f;
	
		void Awake ()
		{
				MailBox.Instance.AssignPlayer += AddPlayerTransform;
				_transform = transform;
				_localposition = transform.localPosition;
		}

		void AddPlayerTransform (GameObject player)
		{
				_playerPosition = player.transform;
		}

		void FixedUpdate ()
		{
				_transform.localPosition = _localposition + Vector3.forward * _playerPosition.position.z * LagBehindBy;
		}
}
