/*
 * Hits everyone within EarthQuakeRange once. After a sound and ActivationDelay, DoSuper reports
 * each non-immune character closer than the range as smashed by the immune collider. It also
 * shakes the camera when the local player casts the move or is hit. Start readies and disables the
 * component, so only later enables fire the move.
 */
using UnityEngine;

public class ShingenSuper : BasicSuper {

    public AudioClip ShingenSound;

    public float SlowsCharactersForAmmount = 6;
    public float DebuffLastsForTime = 4;
    public float ActivationDelay = 1f;
    public float EarthQuakeRange = 3f;

    private Transform _transform;

    private bool _enabled;

    private void OnEnable()
    {
        if (!_enabled) return;
        AudioGameMaster.PlaySoundEffect(ShingenSound);
        RunMethodMaster.Instance.RunFunctionAfterDelay(ActivationDelay, DoSuper, false);
    }

    private void DoSuper()
    {
        foreach (var characterValues in CharacterInformation.Instance.CharacterStatistics)
        {

            // The caster is skipped for hits, and a character exactly EarthQuakeRange away is also
            // missed, since the test is strict.
            if (characterValues.CharacterCollider == ImmunityToCharacter)
            {
                if(PlayerControls.PlayerName != characterValues.CharacterName) continue;
                CameraControls.RunEarthQuakeForLength(DebuffLastsForTime);
                continue;
            }

            if (Vector3.Distance(_transform.position, characterValues.CharacterTransform.position) < EarthQuakeRange)
            {

                MailBox.Instance.InvokePlayerSmashed(ImmunityToCharacter, characterValues.CharacterCollider);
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
