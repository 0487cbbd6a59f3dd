/*
 * Strikes once in a radius. Enabling plays a sound and, after ActivationDelay, DoSuper reports
 * every non-immune character within StrikeRange as smashed by the immune collider, then disables
 * the component. The camera shakes for the local player if they cast the strike or were caught in
 * it. Start readies and disables the component, so only later enables fire.
 */
using UnityEngine;

public class KyraSuper : BasicSuper
{
    public AudioClip KyraSound;

    public float ExtraSuperSpeedBoost = 1;
    public float SlowsCharactersForAmmount = 6;
    public float DebuffLastsForTime = 4;
    public float ActivationDelay = 1f;
    public float StrikeRange = 1.8f;
    public float LastForLengthOfTime;
    public int MoveTowardsFoeOverTime = 100;

    public Vector3 LaunchAfterHitSpeedAndDirection = new Vector3(0f, 1f, 1f);
    public Vector3 ShootThemBackSpeedAndDirection = Vector3.back;

    private float _delay;
    private Transform _transform;
    private bool _enabled;
    
    private void OnEnable()
    {
        // This flag is set only in Start, so it keeps the enable that Unity sends before Start
        // from firing the strike.
        if (!_enabled) return;

        AudioGameMaster.PlaySoundEffect(KyraSound);
        RunMethodMaster.Instance.RunFunctionAfterDelay(ActivationDelay, DoSuper, false);
    }

    private void DoSuper()
    {
        foreach (var characterValues in CharacterInformation.Instance.CharacterStatistics)
        {

            if (characterValues.CharacterCollider == ImmunityToCharacter)
            {
                if(PlayerControls.PlayerName != characterValues.CharacterName) continue;
                CameraControls.RunEarthQuakeForLength(DebuffLastsForTime);
                continue;
            }

            // Compares squared lengths: a StrikeRange of 1.8 gives 3.24, so a foe 1.7 away (2.89)
            // is hit and one exactly 1.8 away is not.
            if ((characterValues.CharacterTransform.position - _transform.position).sqrMagnitude < StrikeRange * StrikeRange)
            {

                MailBox.Instance.InvokePlayerSmashed(ImmunityToCharacter, characterValues.CharacterCollider);
                if (PlayerControls.PlayerName != characterValues.CharacterName) continue;
                CameraControls.RunEarthQuakeForLength(DebuffLastsForTime);
            }
        }
        enabled = false;

    }

    // Use this for initialization
    private void Start()
    {
        _transform = transform;
        _enabled = true;
        enabled = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!enabled) return;
        if (other == ImmunityToCharacter) return;

    }
}
