/*
 * Runs a timed super: enabling the component plays a sound and, after ActivationDelay, starts a
 * coroutine that sends ExtraSuperSpeedBoost for the parent's name and polls for foes within
 * BladesRange. The first poll that finds any non-immune character in range zeroes each such
 * character's velocity, reports it smashed by the parent's collider, and ends the search. Start
 * readies and disables the component, and DoSuper disables it again, so each later enable fires
 * the move once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class AquilaSuper : BasicSuper
{
    public AudioClip AquilaSound;

    public float ExtraSuperSpeedBoost = 1;
    public float SlowsCharactersForAmmount = 6;
    public float DebuffLastsForTime = 4;
    public float ActivationDelay = 1f;
	public float BladesRange = 1.8f;
    public float LastForLengthOfTime;
    public int MoveTowardsFoeOverTime = 100;

    public Vector3 LaunchAfterHitSpeedAndDirection = new Vector3(0f, 1f, 1f);
    public Vector3 ShootThemBackSpeedAndDirection = Vector3.back;

    private float _delay;
    private Transform _transform;
    private bool _enabled;
    private string _myName;


    private bool _hasTarget;
    private CharacterInformation.CharacterValues _target;

    private void OnEnable()
    {
        // OnEnable runs before Start on load, so this flag, set only in Start, keeps that first
        // enable silent.
        if (!_enabled) return;

        AudioGameMaster.PlaySoundEffect(AquilaSound);
        RunMethodMaster.Instance.RunFunctionAfterDelay(ActivationDelay, DoSuper, false);
    }



    private void DoSuper()
    {
        _delay = Time.time + LastForLengthOfTime;
        StartCoroutine(DoingDangerousSuper());
        enabled = false;
    }

    private IEnumerator DoingDangerousSuper()
    {
        _hasTarget = false;
        MailBox.Instance.InvokeCharacterBuffedOrDebuffed(_myName, ExtraSuperSpeedBoost, LastForLengthOfTime);
        // With LastForLengthOfTime 0 the loop never runs, and only the boost is sent.
        while (Time.time < _delay && !_hasTarget)
        {
            yield return new WaitForSeconds(RunMethodMaster.NormalUpdate);
            foreach (var values in CharacterInformation.Instance.CharacterStatistics.Where(values => values.CharacterCollider != ImmunityToCharacter)
                .Where(values => Vector3.Distance(_transform.position, values.CharacterTransform.position) < BladesRange))
            {
                // All characters in range on one poll are hit, and _target keeps the last of them.
                _target = values;
                _hasTarget = true;
                values.CharacterCollider.rigidbody.velocity = Vector3.zero;
                MailBox.Instance.InvokePlayerSmashed(transform.parent.collider, values.CharacterCollider);
            }
        }
    }

    // Use this for initialization
    private void Start()
    {
        _myName = transform.parent.name;
        _transform = transform;
        _enabled = true;
        enabled = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!_hasTarget) return;
        if (other == _target.CharacterCollider)
        {
            _hasTarget = false;
        }
    }
}
