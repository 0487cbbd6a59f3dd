/*
 * Fires one homing missile at each opponent. A second after Start, SetMissileTarget creates a
 * missile for each non-immune character and keeps that character's transform in _playerPositions
 * at the same index. Each enable plays a sound, schedules SpawnMissileLate per missile from
 * SpawnShotsAtTime, and disables the component again. SpawnMissileLate tweens the missile to its
 * launch point, and iTween's onstart and oncomplete messages make the missile show itself and
 * begin homing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ColtonSuper : BasicSuper
{
    [System.Serializable]
    public class ColtonMissile
    {
        public GameObject MissileObject;
        public ColtonMissile(GameObject target, Transform assignedTo)
        {
            MissileObject = target;
            ColtonSingleMissile csm = target.GetComponent<ColtonSingleMissile>();
            csm.TargetTransform = assignedTo;
        }
    }

    public AudioClip ColtonSound;

    public float[] SpawnShotsAtTime = new float[] { 0.1f, 0.3f };
    public GameObject DisabledMissile;
    public MovementAnimation InitialMissilePlacement;

    private bool _enable;
    private Transform _transform;

    private List<ColtonMissile> _activeMissiles = new List<ColtonMissile>();
    private List<Transform> _playerPositions = new List<Transform>();
    private void Start()
    {
        _transform = transform;
        _enable = true;
        enabled = false;
        RunMethodMaster.Instance.RunFunctionAfterDelay(1f, SetMissileTarget, true);
    }

    private void SetMissileTarget()
    {
        // Once any missile exists, later calls do nothing, so the missile set is fixed after the
        // first run that finds opponents.
        if(_activeMissiles.Count > 0)return;
        foreach (var characterValues in CharacterInformation.Instance.CharacterStatistics.Where(values => values.CharacterCollider != ImmunityToCharacter))
        {
            _playerPositions.Add(characterValues.CharacterTransform);
            _activeMissiles.Add(new ColtonMissile(
                BaseClasses.CreateObjectInherited(DisabledMissile, _transform), characterValues.CharacterTransform));
        }
    }
	
	private void OnEnable()
    {
        if (!_enable) return;
        AudioGameMaster.PlaySoundEffect(ColtonSound);
	    for (int i = 0; i < _activeMissiles.Count; i++)
	    {
	        RunMethodMaster.Instance.RunFunctionAfterDelay(
                SpawnShotsAtTime[Mathf.Clamp(i, 0, SpawnShotsAtTime.Length - 1)], SpawnMissileLate, i, false);
	    }
        enabled = false;
	}

    private void SpawnMissileLate(int i)
    {
        _activeMissiles[i].MissileObject.transform.position = _transform.position;
        // The super's position cancels out, leaving ToPoint plus twice the target's current x
        // along right: ToPoint (0,2,0) and a target x of 1.5 give a local goal of (3,2,0).
        iTween.MoveTo(_activeMissiles[i].MissileObject, iTween.Hash("easetype", InitialMissilePlacement.EaseType, "position", (_transform.position + InitialMissilePlacement.ToPoint) + ((Vector3.right * 2f * _playerPositions[i].position.x) - _transform.position), "time", InitialMissilePlacement.OverTime,
                                                                                                                "ignoretimescale", false, "onstart", "StartMissile", "oncomplete", "EnableMissile", "islocal", true));
        
    }
}
