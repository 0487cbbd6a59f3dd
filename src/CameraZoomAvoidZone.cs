using UnityEngine;

// ReSharper disable once RedundantUsingDirective
/// <summary>
/// regulates the camera system around the camera avoid zone, it will override the placement of the camera for
/// hard coded/static static moves within the 3rd person perspective. this is used most of the time around loops
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class CameraZoomAvoidZone : MonoBehaviour
{
	//whether there is a hard set - static camera position or just an offset position (it will adjust position with height)
	public bool IsStatic;
	//the position that the camera will move towards during the avoid zone.
	public Vector3 ZoomToPosition;
	//the collider of the player, so only the player triggers the avoid zone
	private Collider _player;
	//how quickly the camera moves towards the new position
	public float CustomLerpAmmount = 5;
	private void Start()
	{
		// The zone only reacts to the collider of the player assigned through this event; before
		// that, no collider matches.
		MailBox.Instance.AssignPlayerControls += AssignPlayer;
		if (IsStatic)
		{
			// A static target is stored relative to the zone and turned into a world position once
			// here; a HardSet target stays an offset.
			ZoomToPosition += transform.position;
		}
	}
	/// <summary>
	/// Assigns the player to this avoid zone for relating camera purposes
	/// </summary>
	/// <param name="player">the player so we can assign them in code for testing</param>
	private void AssignPlayer(Transform player)
	{
		//stores the players collider
		_player = player.collider;
	}
	/// <summary>
	/// sends the data to the main camera to zoom to the specific offset or hardset position determined by whether the static or 
	/// movements are on or off. this is so the player wont be obscured by the camera on choice (for example, when pulling a trick and
	/// in loops they dont lose control) and will change the player trick if tehy are only slighting leaning backwards or forwards for 
	/// gameplay fun.
	/// </summary>
	/// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
		// Only the player's collider counts, so other bodies passing through do not move the
		// camera.
		if (other != _player)
		{
			return;
		}
		MailBox.Instance.InvokeEnteringCameraAvoidZone(IsStatic, CustomLerpAmmount, ZoomToPosition);
    }
	/// <summary>
	/// Resets the camera values to what they would be for a normal camera angle
	/// </summary>
	/// <param name="other"></param>
    void OnTriggerExit(Collider other)
    {
		if (other != _player)
		{
			return;
		}
		// Leaving the zone always returns the camera to Normal mode.
		MailBox.Instance.InvokeExitingCameraAvoidZone();
	}
}
