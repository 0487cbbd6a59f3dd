/*
 * Wraps the ParticleEmitter on a chosen object so it can be switched on and off; SetNewParticle
 * must run first to cache it.
 */
using UnityEngine;
[System.Serializable]
public class EmitterObjects 
{
		public GameObject EmittingObject;
		public Vector3 OffSet;
		public Vector3 AtRotation;
		private ParticleEmitter _emitter;

		public void SetNewParticle()
		{			
				_emitter = EmittingObject.GetComponent<ParticleEmitter>();			
				_emitter.emit = false;
		}	

		public void TurnOnEmitter ()
		{
				_emitter.emit = true;
		}

		public void TurnOffEmitter ()
		{
				_emitter.emit = false;
		}
}
