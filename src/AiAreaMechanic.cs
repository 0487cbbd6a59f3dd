/*
 * Trigger volumes that turn a rigidbody entering or leaving the zone into a MailBox event or a
 * direct call, chosen by the zone's MyZoneType. Unity's trigger callbacks drop colliders with no
 * attached rigidbody and pass the rest to the virtual DoEnterZone and DoExitZone. The subclass
 * overrides both to handle SlowZone with a NumberValue and hands every other type to the base
 * switch. The robot wall, demon meteor and demon sword zones add a TriggerState to their own
 * GameObject on first use, and once its isTriggered flag is set they ignore later entries.
 */
using UnityEngine;
// shortcut for area triggers for both demons and robots
public class AdvancedAiAreaMechanic : AiAreaMechanic{
	/// <summary>
	/// Sent unchanged with both the slow-area enter and exit events.
	/// </summary>
	public float NumberValue;
	public override void DoEnterZone (Collider other)
	{
		
		// Only SlowZone is intercepted here. The base switches have no SlowZone case, so without
		// this override a SlowZone would send nothing.
		switch(MyZoneType){
			case AiAreaMechanic.NewAiState.SlowZone:
				MailBox.Instance.InvokeAiEnterSlowArea(other, NumberValue);
				break;
			default:
				base.DoEnterZone (other);
				break;
		}
	}
	public override void DoExitZone (Collider other)
	{
		
		switch(MyZoneType){
			case AiAreaMechanic.NewAiState.SlowZone:
				MailBox.Instance.InvokeAiExitsSlowArea(other, NumberValue);
				break;
			default:
				base.DoExitZone (other);
				break;
		}
	}	
}

public class AiAreaMechanic : MonoBehaviour {
	public enum NewAiState{
		JumpZone,
		StopZone,
		TrickZone,
		EndRace,
		PathStart,
		SplitStart,
		QuickSplitStart,
		GrindingArea,
		SlowZone,
		RobotWallZone,
		RobotMissileZone,
		JellyMissileZone,
		LazerMissileZone,
		DemonSwordZone,
		DemonMeteorZone,
		
	}
	public NewAiState MyZoneType;
	
	void OnTriggerEnter(Collider other){
		// A collider with no attached rigidbody is ignored, so only bodies driven by physics raise
		// zone events.
		if(!other.attachedRigidbody)
			return;
		DoEnterZone(other);
	}
	public virtual void DoEnterZone(Collider other){		
		switch(MyZoneType){
		case AiAreaMechanic.NewAiState.JumpZone:
			// activate player in path
			MailBox.Instance.InvokeAiInJump(other);
			break;
		case AiAreaMechanic.NewAiState.StopZone:
			// deactivate player in path
			MailBox.Instance.InvokeAiInStop(other);
			break;
		case AiAreaMechanic.NewAiState.TrickZone:
			// deactivate player in path
			MailBox.Instance.InvokeAiOutTrick(other);
			break;				
		case AiAreaMechanic.NewAiState.EndRace:
			MailBox.Instance.InvokeRacerEndGame(other);
			break;	
		case AiAreaMechanic.NewAiState.PathStart:
			// The trigger's instance ID travels with the loop and split events, so the receiver
			// can tell which start trigger was crossed.
			MailBox.Instance.InvokeRacerOnLoop(other, this.gameObject.GetInstanceID());
			break;
		case AiAreaMechanic.NewAiState.SplitStart:
				Debug.Log("SERIOUSLY ST" + other.gameObject.name);
			MailBox.Instance.InvokeRacerOnSplit(other, this.gameObject.GetInstanceID());
			break;	
		case AiAreaMechanic.NewAiState.GrindingArea:
			MailBox.Instance.InvokeEnteredGrindingArea(other);
			break;				
		case AiAreaMechanic.NewAiState.QuickSplitStart:
				Debug.Log("SERIOUSLY QPS" + other.gameObject.name);
			MailBox.Instance.InvokeRacerOnQuickSplit(other, this.gameObject.GetInstanceID());
			break;
		case AiAreaMechanic.NewAiState.RobotWallZone:
			// Only a collider with exactly one RobotBaseMovement fires the wall event.
			// TriggerState is added on demand, so the zone object needs none in advance, and while
			// isTriggered stays set any later robot entry does nothing.
			if(other.GetComponents<RobotBaseMovement>().Length == 1){
				if(gameObject.GetComponents<TriggerState>().Length == 0)
					gameObject.AddComponent<TriggerState>();
				if(!gameObject.GetComponent<TriggerState>().isTriggered){
					MailBox.Instance.InvokeRobotEntersWallZone(other, gameObject, this.transform.position.z);
					gameObject.GetComponent<TriggerState>().isTriggered = true;
				}
				
			}
			break;
		case AiAreaMechanic.NewAiState.RobotMissileZone:
				MailBox.Instance.InvokeRobotEnteredMissileZone(other, transform);
			break;
				
		case AiAreaMechanic.NewAiState.DemonMeteorZone:
			if(other.GetComponents<DemonBaseMovement>().Length == 1){
				if(gameObject.GetComponents<TriggerState>().Length == 0)
					gameObject.AddComponent<TriggerState>();
				if(!gameObject.GetComponent<TriggerState>().isTriggered){
					// The flag is set before the call, and the demon's own component is called
					// directly rather than through MailBox.
					gameObject.GetComponent<TriggerState>().isTriggered = true;
					
					DemonBaseMovement temp = other.gameObject.GetComponent<DemonBaseMovement>();
					temp.PrepareMissileAttack(other, transform);
					
				}
				
			}
				
			break;
		case AiAreaMechanic.NewAiState.DemonSwordZone:
			// can only set behaviour once
			if(other.GetComponents<DemonBaseMovement>().Length == 1){
					Debug.Log("BEFORE");
				if(gameObject.GetComponents<TriggerState>().Length == 0)
					gameObject.AddComponent<TriggerState>();
				// The extra Length == 1 test means a zone carrying two TriggerState components
				// does not fire the sword attack.
				if(gameObject.GetComponents<TriggerState>().Length ==1 && !gameObject.GetComponent<TriggerState>().isTriggered){
					gameObject.GetComponent<TriggerState>().isTriggered = true;
						Debug.Log("AFTER");
					DemonBaseMovement temp = other.gameObject.GetComponent<DemonBaseMovement>();
					temp.PrepareSliceAttack(other, gameObject, gameObject.transform.position.z);
				}

			}
			break;
		case AiAreaMechanic.NewAiState.JellyMissileZone:
				MailBox.Instance.InvokeEnterJellyZone(other);
			break;
		case AiAreaMechanic.NewAiState.LazerMissileZone:
				// This passes the trigger's parent transform rather than its own, so a laser zone
				// at the scene root would pass null.
				MailBox.Instance.InvokeEnterLaserZone(other, gameObject.transform.parent);
			break;
		}	
	}
	
	void OnTriggerExit(Collider other){
		
		if(!other.attachedRigidbody)
			return;
		DoExitZone(other);
	}
	
	void OnDrawGizmos(){
		// The collider is treated as a BoxCollider and outlined at its transform position with the
		// box size. Missile and demon zones are drawn green and jump zones red, and other types
		// draw nothing.
		if(MyZoneType == NewAiState.JellyMissileZone ||  MyZoneType == NewAiState.LazerMissileZone || MyZoneType == NewAiState.DemonSwordZone || MyZoneType == NewAiState.DemonMeteorZone) {
			Gizmos.color = Color.green;
			BoxCollider currentLevelCube = collider as BoxCollider;
			Gizmos.DrawWireCube(collider.transform.position, currentLevelCube.size);
		}
		else if(MyZoneType == AiAreaMechanic.NewAiState.JumpZone){
				Gizmos.color = Color.red;
			BoxCollider currentLevelCube = collider as BoxCollider;
			Gizmos.DrawWireCube(collider.transform.position, currentLevelCube.size);
		}
	}
	
	public virtual void DoExitZone(Collider other){
		// Only jump, stop, trick, grinding and jelly zones send exit events. Leaving any other
		// type, including the one-shot zones and SlowZone in this base class, sends nothing.
		switch(MyZoneType){
		case AiAreaMechanic.NewAiState.JumpZone:
			// deactivate player in path
			MailBox.Instance.InvokeAiOutJump(other);
			break;
		case AiAreaMechanic.NewAiState.StopZone:
			// deactivate player in path
			MailBox.Instance.InvokeAiOutStop(other);
			break;
		case AiAreaMechanic.NewAiState.TrickZone:
			// deactivate player in path
			MailBox.Instance.InvokeAiOutTrick(other);
			break;
		case AiAreaMechanic.NewAiState.GrindingArea:
			MailBox.Instance.InvokeLeftGrindingArea(other);
				break;
		case AiAreaMechanic.NewAiState.JellyMissileZone:
				MailBox.Instance.InvokeLeftJellyZone(other);
				break;
		}	
	}
}
