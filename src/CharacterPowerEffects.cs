/*
 * Drives one character's super mode, its timed speed buffs and debuffs, and their particle
 * feedback. Start spawns one-shot and static particle objects under the parent character, caches
 * its movement component and subscribes to MailBox events. A delayed ObtainName then resolves the
 * point system and BasicSuper by the parent's name. A super starts from the super button event or,
 * for characters other than the player, from a full power bar. DoingSuperModeConversion plays the
 * conversion, adds bonus speed, drains the power bar in ticks until it is empty or an attack ends,
 * then reverses everything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterPowerEffects : MonoBehaviour
{
	public int SuperReductionTicks = 10;
	public float SuperMovementAdditive = 3f;
	public Cleaner UniqueSuperSpawner;

	public OneShotObjects[] CharacterOneShotSuperActivation;

	public float SuperLastsForSeconds = 3;

	public float SuperConversionAnimationTime = 1;
	public float SuperAttackAnimationLength = 1;
	public AudioClip UniqueSuperSound;
	public AudioClip UniqueSuperEndSound;
	
	public Cleaner SuperValuesToTweak;
	public Cleaner BasicStaticEmitters;

	List<ParticleEmitter> _superEmitters = new List<ParticleEmitter>();
	List<ParticleEmitter> _buffedEmitters = new List<ParticleEmitter>();
	List<ParticleEmitter> _deBuffedEmitters = new List<ParticleEmitter>();

	/// <summary>
	/// Holds one entry per running speed effect, true for a buff and false for a debuff, so each
	/// emitter set stays on until the last effect of its kind ends.
	/// </summary>
	List<bool> _currentStatusEffects = new List<bool>();
	public OneShotObjects[] SwitchingToSuperOneShot;
	public OneShotObjects[] DeBuffedStaticParticles;
	public OneShotObjects[] BuffedStaticParticles;
	public OneShotObjects[] SuperStaticParticles;


	private BasicSuper _mySuperActive;
	private CharacterBaseMovement _parentControls;
	private float _baseMovement;
	// Counts super mode's resets of the speed to _baseMovement; an effect that outlives one does not
	// take its amount back.
	private int _speedResets;
	private string _parentName;
	private PlayerPointSystem _myPoints;
	private int _boostAmmount;
	private GameObject _player;
	private Transform _transform;
	private bool _attackAvailable;
	private bool _attackUsed;
	private bool _inSuper;
	private Transform _parent;


	#region Start + information retrieval
	void Start()
	{

		_parent = transform.parent;
		if (_parent == null)
			return;

		BaseClasses.CreateObjectInherited(SwitchingToSuperOneShot, _parent);
		BaseClasses.CreateObjectInherited(CharacterOneShotSuperActivation, _parent);

		_parentControls = _parent.GetComponent<CharacterBaseMovement>();

		BaseClasses.CreateObjectInherited(SuperStaticParticles, _parent);
		_superEmitters = BaseClasses.AquireParticleEmitters(SuperStaticParticles);
		BaseClasses.ChangeEmittingState(_superEmitters, false); //particles are off initally


		BaseClasses.CreateObjectInherited(BuffedStaticParticles, _parent);
		_buffedEmitters = BaseClasses.AquireParticleEmitters(BuffedStaticParticles);
		BaseClasses.ChangeEmittingState(_buffedEmitters, false); //particles are off initally

		BaseClasses.CreateObjectInherited(DeBuffedStaticParticles, _parent);
		_deBuffedEmitters = BaseClasses.AquireParticleEmitters(DeBuffedStaticParticles);
		BaseClasses.ChangeEmittingState(_deBuffedEmitters, false); //particles are off initally

		// The baseline that super mode restores before adding its bonus: the speed now, then the
		// level's speed, which the controls the race adds as it begins have set by this handler.
		_baseMovement = _parentControls.CharacterMaxMovementSpeed;
		MailBox.Instance.GameRaceBegins += () => _baseMovement = _parentControls.CharacterMaxMovementSpeed;
		MailBox.Instance.AssignPlayerControls += GetPlayerName;
		MailBox.Instance.AnnouncePowerBarFull += PowerBarResponse;
		MailBox.Instance.AnnounceSuperPressed += SuperButtonPressed;
		MailBox.Instance.CharacterBuffedOrDebuffed += SetMovementDifference;
		// Reads the name and point system 0.1 s after Start; until then _parentName is null, so
		// the name-filtered handlers ignore every event.
		Invoke("ObtainName", .1f);
	}

	void ObtainName()
	{
		_parentName = _parent.name;
		_myPoints = TrickScorePowerTracker.Instance.GetPlayerPointSystem(_parentName);
		_mySuperActive = GetComponent<BasicSuper>();
		_mySuperActive.ImmunityToCharacter = _parent.collider;

		GetComponentsInChildren<MonoBehaviour>();

		MailBox.Instance.InvokeSuperOnline(_parentName, SuperAttackAnimationLength, SuperConversionAnimationTime);
	}

	void SetMovementDifference(string charname, float ammount, float overtime)
	{
		if (charname != _parentName)
			return;

		if (_inSuper)
			return;

		StartCoroutine(AddRemoveSpeed(ammount, overtime));
	}

	IEnumerator AddRemoveSpeed(float ammount, float overtime)
	{	
	
		// Keeps a debuff from taking max speed below zero. With a speed of 2.5 and an amount of
		// -4, the amount becomes -2.5 and the speed ends at 0. Gains are capped at 100.
		ammount = Mathf.Clamp(ammount, -_parentControls.CharacterMaxMovementSpeed, 100);

		if (ammount > 0)
		{
			BaseClasses.ChangeEmittingState(_buffedEmitters, true);
			_currentStatusEffects.Add(true);
			
		}
		else
		{
			BaseClasses.ChangeEmittingState(_deBuffedEmitters, true);
			_currentStatusEffects.Add(false);
		}

		_parentControls.CharacterMaxMovementSpeed += ammount;
		int resets = _speedResets;

		yield return new WaitForSeconds(overtime);

		// Subtracts the same clamped amount it added, so the speed returns to where it was, unless
		// super mode has since reset it to the baseline, which already dropped this amount.
		if (resets == _speedResets)
			_parentControls.CharacterMaxMovementSpeed -= ammount;

		if (ammount > 0)
		{
			// Remove drops only one matching entry, so overlapping buffs keep the emitters on
			// until the last of them ends.
			_currentStatusEffects.Remove(true);
			if (!_currentStatusEffects.Contains(true))
				BaseClasses.ChangeEmittingState(_buffedEmitters, false);
		}
		else
		{
			_currentStatusEffects.Remove(false);
			if (!_currentStatusEffects.Contains(false))
				BaseClasses.ChangeEmittingState(_deBuffedEmitters, false);
		}

	}

	void GetPlayerName(Transform player)
	{
		_player = player.gameObject;
	}

	/// <summary>
	/// Returns for the player's own character, so a full bar starts super automatically only for
	/// the others; _player must already be set by AssignPlayerControls.
	/// </summary>
	void PowerBarResponse(string charName)
	{
		Debug.Log("FULL POWER BAR:" + charName);
		if (charName == _player.name)
			return;
		if (charName != _parentName)
			return;

		SuperAiTrigger();
	}
	#endregion
	#region AI Responce

	void SuperAiTrigger()
	{

		// Restarting by name keeps a single attack loop running when the bar fills again. This
		// happens before the early returns, so the loop restarts even during an active super.
		StopCoroutine("PrepareAISuperAttack");
		StartCoroutine("PrepareAISuperAttack");
		
		if (_attackAvailable) 
			return;

		if (_inSuper)
			return;



		// Resets speed to the baseline before the super bonus is added, which drops any active
		// buff or debuff. Incrementing _speedResets tells those coroutines not to subtract their
		// amount later.
		_parentControls.CharacterMaxMovementSpeed = _baseMovement;
		_speedResets++;
		AudioGameMaster.PlaySoundEffect(UniqueSuperSound);
		StartCoroutine(DoingSuperModeConversion());

		
	}


	IEnumerator PrepareAISuperAttack() //Player wishes to perform an active attack
	{
		// The attack becomes available once the super conversion has run.
		while (!_attackAvailable)
			yield return null;
		while (_attackAvailable)
		{
			// Attacks once the player is within one unit (squared distance below 1), checking
			// every 0.2 s while the attack stays available.
			if ((_player.transform.position - transform.position).sqrMagnitude < 1)
				ActivateSuperAttack();

			yield return new WaitForSeconds(.2f);
		}
	}
	#endregion
	#region Player Input Responce

	void SuperButtonPressed(string charname)
	{
		if (charname != _parentName) 
			return;

		//Player wishes to perform an active attack
		if (_attackAvailable)
		{
			ActivateSuperAttack();
			return;
		}

		if (_inSuper)
			return;


		_parentControls.CharacterMaxMovementSpeed = _baseMovement;
		_speedResets++;
		AudioGameMaster.PlaySoundEffect(UniqueSuperSound);
		StartCoroutine(DoingSuperModeConversion());


	}

	/// <summary>
	/// Clearing _attackAvailable ends the AI attack loop. After the animation length,
	/// EndSuperAttack sets _attackUsed, which stops the power drain in DoingSuperModeConversion.
	/// </summary>
	void ActivateSuperAttack()
	{
		_mySuperActive.enabled = true;
		_attackAvailable = false;

		BaseClasses.SetOneShotState(CharacterOneShotSuperActivation, true);
		
		MailBox.Instance.InvokeSuperHasBeenActivated(_parentName);

		_parentControls.CurrentMeta = CharacterMetaPurpose.DoingSuperAttack;
		
		Invoke("EndSuperAttack", SuperAttackAnimationLength);
	}

	void EndSuperAttack()
	{
		// If something changed the meta state during the attack, _attackUsed stays false and the
		// drain continues until the bar is empty.
		if (_parentControls.CurrentMeta != CharacterMetaPurpose.DoingSuperAttack)
			return;

		_parentControls.CurrentMeta = CharacterMetaPurpose.None;

		_attackUsed = true;

	}
	#endregion
	#region Super State Conversion
	public IEnumerator DoingSuperModeConversion()
	{

		_inSuper = true;
		BaseClasses.SetOneShotState(SwitchingToSuperOneShot, true);

		// Example: 3 seconds over 10 ticks gives 0.3 s per tick, and a MaxBarLength of 100 drains
		// 10 per tick, emptying a full bar in about 3 s. Integer division drops any remainder; the
		// bar is forced to 0 after the loop.
		float tickTime = SuperLastsForSeconds / SuperReductionTicks;
		int tickAmmount = TrickScorePowerTracker.Instance.MaxBarLength / SuperReductionTicks;

		_parentControls.CurrentMeta = CharacterMetaPurpose.ChangingSuperState;

		yield return new WaitForSeconds(SuperConversionAnimationTime);

		_parentControls.CurrentMeta = CharacterMetaPurpose.None;
		MailBox.Instance.InvokeAnnounceSuperActive(_parentName);

		foreach (ParticleEmitter emitter in _superEmitters)
			emitter.emit = true;

		_parentControls.CharacterMaxMovementSpeed += SuperMovementAdditive;

		 _attackAvailable = true;
		 _attackUsed = false;

		while (_myPoints.PowerBar > 0 && !_attackUsed)
		{
			_myPoints.PowerBar -= tickAmmount;
			yield return new WaitForSeconds(tickTime);
		}

		_myPoints.PowerBar = 0;


		_parentControls.CharacterMaxMovementSpeed -= SuperMovementAdditive;

		foreach (ParticleEmitter emitter in _superEmitters)
			emitter.emit = false;


		_attackAvailable = false;

		// The same one-shot set plays again for the change back to normal mode.
		BaseClasses.SetOneShotState(SwitchingToSuperOneShot, true);

		AudioGameMaster.PlaySoundEffect(UniqueSuperEndSound);

		_parentControls.CurrentMeta = CharacterMetaPurpose.ChangingSuperState;

		yield return new WaitForSeconds(SuperConversionAnimationTime);

		_parentControls.CurrentMeta = CharacterMetaPurpose.None;

		MailBox.Instance.InvokeAnnounceSuperInactive(_parentName);


		// _inSuper stays true through both conversions, so buffs and new super requests are
		// ignored until the ending animation finishes.
		_inSuper = false;
	}

	
	#endregion
}
