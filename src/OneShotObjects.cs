/*
 * Gathers the OneShotEmitter and OneShotTweenEventPlayer components on one object and toggles
 * their enabled flag together; SetNewParticle fills the list, so calling it twice adds the same
 * components again.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class OneShotObjects 
{
		public GameObject OneShotObject;
		public Vector3 OffSet;
		public Vector3 AtRotation;
		private List<MonoBehaviour> _oneShots = new List<MonoBehaviour>();
		

		public void SetNewParticle()
		{			
			_oneShots.AddRange(OneShotObject.GetComponents<OneShotEmitter>() );			
			_oneShots.AddRange(OneShotObject.GetComponents<OneShotTweenEventPlayer>() );

		}	

		public void TurnOnParticle()
		{
				for (int a = 0 ; a < _oneShots.Count ; a++)
				{
					_oneShots[a].enabled = true;
				}
		}

		public void TurnOffParticle()
		{
				for (int a = 0 ; a < _oneShots.Count ; a++)
				{
					_oneShots[a].enabled = false;
				}
		}

}
