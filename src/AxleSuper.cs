/*
 * Delivers an area slow: after a sound and ActivationDelay, DoSuper checks every character once.
 * Each non-immune character within EarthQuakeRange gets a negative speed change for
 * DebuffLastsForTime and is reported smashed by the immune collider. The camera shakes for the
 * local player whether they cast the move or were hit. Start readies and disables the component,
 * so only later enables fire it.
 */
using UnityEngine;

public class AxleSuper : BasicSuper {

    public AudioClip AxleSound;

    public float SlowsCharactersForAmmount = 6;
    public float DebuffLastsForTime = 4;
    public float ActivationDelay = 1f;

    public float EarthQuakeRange = 3f;

    private Transform _transform;

    private bool _enabled;

    private void OnEnable()
    {
        if (!_enabled) return;
        AudioGameMaster.PlaySoundEffect(AxleSound);
        RunMethodMaster.Instance.RunFunctionAfterDelay(ActivationDelay, DoSuper, false);
    }

    private void DoSuper()
    {
        foreach (var characterValues in CharacterInformation.Instance.CharacterStatistics)
        {

            // The caster is never hit, but it still shakes the camera if it is the local player.
            if (characterValues.CharacterCollider == ImmunityToCharacter)
            {
                if(PlayerControls.PlayerName != characterValues.CharacterName) continue;
                CameraControls.RunEarthQuakeForLength(DebuffLastsForTime);
                continue;
            }

            // Squared distances skip a square root: a range of 3 gives 9, so an offset of (2,0,2),
            // with a squared length of 8, is inside.
            if ((characterValues.CharacterTransform.position - _transform.position).sqrMagnitude < EarthQuakeRange * EarthQuakeRange)
            {
                MailBox.Instance.InvokeCharacterBuffedOrDebuffed(characterValues.CharacterName, -SlowsCharactersForAmmount, DebuffLastsForTime);

                MailBox.Instance.InvokePlayerSmashed(ImmunityToCharacter, characterValues.CharacterCollider);
                Debug.Log(ImmunityToCharacter.ToString() + " axle super " + characterValues.CharacterCollider.ToString());
                if (PlayerControls.PlayerName != characterValues.CharacterName) continue;
                CameraControls.RunEarthQuakeForLength(DebuffLastsForTime);
            }
        }
        enabled = false;

    }

    // Use this for initialization
	private void Start ()
	{
	    _transform = transform;
	    _enabled = true;
	    enabled = false;
	}

    private void OnTriggerEnter(Collider other)
    {
        if (!enabled) return;
        if(other == ImmunityToCharacter) return;

    }
}
