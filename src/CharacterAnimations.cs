using UnityEngine;
using System.Collections.Generic;
using System.Linq;
/// <summary>
/// The animating system for the automatic player characters, any time a player does anything on the screen
/// they are animated with this allowing multiple animations to occur based off the same movement,
/// this also allows the game to work in a 3D realm so animating on a directional control system is perfect for triggering animations
/// </summary>
public class CharacterAnimations : MonoBehaviour
{
    //the names of the animation clips
    private const string Idle = "idle";
    /// <summary>
    /// Each name must match a clip on both the normal and the super model, or the indexers used
    /// below find no state.
    /// </summary>
    private const string Forwards = "forwards";
    private const string Backwards = "backwards";
    private const string Jumping = "jumping";
    private const string DoubleJump = "double_jump";
    private const string DuckingForwards = "ducking_forwards";
    private const string DuckingBackwards = "ducking_backwards";
    private const string Landing = "landing";
    private const string Falling = "falling";
    private const string FrontFlip = "front_flip";
    private const string BackFlip = "back_flip";
    private const string LeftFlip = "left_flip";
    private const string RightFlip = "right_flip";
    private const string SuperMode = "super_mode";
    private const string SuperAttack = "super_attack";
    private const string Grinding = "grinding";
    private const string FrontFallGround = "front_fall_ground";
    private const string FrontHitWall = "front_hit_wall";
    private const string BackFallGround = "back_fall_ground";
    private const string BackHitWall = "back_hit_wall";
    private CharacterBaseMovement _controls;
    //the battery of idle animations the character emits while perparing to play the game
    public GameObject[] IdleEmittingParticles = new GameObject[0];
    //the charcter would pop this off their head when they up trick
    public OneShotObjects[] UpTrickOneShot = new OneShotObjects[0];
    //the charcter would pop this off their head when they down trick
    public OneShotObjects[] DownTrickOneShot = new OneShotObjects[0];
    //the charcter would pop this off their head when they left trick
    public OneShotObjects[] LeftTrickOneShot = new OneShotObjects[0];
    //the charcter would pop this off their head when they right trick
    public OneShotObjects[] RightTrickOneShot = new OneShotObjects[0];
    //the charcter would pop this off when the jump
    public OneShotObjects[] JumpOneShot = new OneShotObjects[0];
    //the charcter would pop this off when they double jump
    public OneShotObjects[] DoubleJumpOneShot = new OneShotObjects[0];
    //the charcter would pop this off when they die
    public OneShotObjects[] DeathOneShot = new OneShotObjects[0];
    //the charcter would pop this off at the players feet
    public OneShotObjects[] SuperOneShot = new OneShotObjects[0];
    //how long it takes for the player to change animation from trick to movement/moves at hand
    public float TrickAnimationCrossOver = -0.2f;
    //how long it takes for the player to transition from standing to jumping
    public float ToJumpCrossFade = 0.2f;
    //how long it takes for the player to transition from jumping to double jumping
    public float ToDoubleJumpSpeed = 0.2f;
    //how long it takes for the player to transition from double jumping to falling
    public float ToFallSpeed = 0.2f;
    //the landing position behind the feet, basically like a cymbal being hit.
    public OneShotObjects[] LandingOneShot = new OneShotObjects[0];
    //makes the character look like the world is racing past
    public Cleaner CoUpdate;
    //adjust the speed of the animation so nothing appears overly slow
    public Cleaner AnimationToSpeeds;
    //the spark effect that makes the character look like they are scaping oncoming traffic (or the more subtle impact of an animation)
    public Cleaner GrindingParticleEmission;
    //the spark effect spawner
    public GameObject GrindSpawnObject;
    //how far away the spark effect overlaps the source
    public Vector3 GrindParticleOffset;
    //list of which particle emitters are active
    private ParticleEmitter[] _activeGrindEmitters;
    //list of the normal particle emitters in reserve
    private ParticleEmitter[] _normalGrindEmitters;
    //list of the super particle emitters in reserve
    private ParticleEmitter[] _superGrindEmitters;
    //custom limit to cross calls and ensure that the ammount of ops does not exceed what is needed.
	public const int UpdateFrequency = 4;
    //limiter memory iterator
    private int _i;
    //transform memory
    private Transform _transform;
    //name memory that does not refer to base property
    private string _name;
    //previous action of the character
    private CharacterAction _previousAction;
    //whether there was a previous attack made by the chaarcter
    private bool _prevGround;
    //whether or not the animation for the frame played
    private bool _playedAnimation;
    //the normal build of the animations
    private Animation[] _animations;
    //the libraries that can play for the character animator
    private GameObject[] _superActive;
    /// <summary>
    /// Child objects of each model, used to show one form and hide the other.
    /// </summary>
    private GameObject[] _normalActive;
    //the list of libraries containing the animations
    private Animation _activeModel;
    private Animation _superModel;
    private Animation _normalModel;
    //the class that create the particle effects for the player
    private CharacterPowerEffects _powers;
    //the number that represents the players current action lock on control. this allows a character to e.g. be told to land and play the 
    //landing animation regardless of their current animation state
    private CharacterMetaPurpose _previousMeta;
    //stops the one shot objects being created twice
    private bool _spawnOneShot;
    //the last frame where the user trick played
    private bool grindTrickPlayed;
    private void Awake()
    {
        //assign the mailbox events for the character to access when powers are on
        MailBox.Instance.SuperOnline += SetSuperPowerAnimation;
        // Each handler returns early unless the event's name matches this object's name.
        MailBox.Instance.PlayerTrickBegan += NewPlayerTrickRewind;
		MailBox.Instance.AnnounceSuperActive += ActivatedSuper;
		MailBox.Instance.AnnounceSuperInactive += ActivatedNormal;
    }
    /// <summary>
    /// Adjusts the speed of the powers for the super nad regular build of the character when they are enabled
    /// </summary>
    /// <param name="charName">the character whos abilities we adjust</param>
    /// <param name="attackAnimationLength">the length of the attacking animation</param>
    /// <param name="superPreperationLength">the length of the animation for transitioning between forms</param>
    private void SetSuperPowerAnimation(string charName, float attackAnimationLength, float superPreperationLength)
    {
        if (charName != _name) return;
        //set the attack animation to lenght/actual
        _normalModel[SuperAttack].speed = _normalModel[SuperAttack].length / attackAnimationLength;
        _superModel[SuperAttack].speed = _superModel[SuperAttack].length / attackAnimationLength;
        //set the transition animation to lenght/actual
        _normalModel[SuperMode].speed = _normalModel[SuperMode].length / superPreperationLength;
        _superModel[SuperMode].speed = _superModel[SuperMode].length / superPreperationLength;
    }
    private void Start()
    {
        //cache the animation locally as this gets referenced massively
        _activeModel = GetComponentInChildren<Animation>();
		//try cache the controls of this object. Die if it doesnt make sense
		_controls = GetComponent<CharacterBaseMovement>();
		//cache the transform component
        _transform = transform;
        //sanity check for accurate animation cueing
        if (_controls == null)
        {
            // Without CharacterBaseMovement none of the setup runs, and Update would fail on
            // _controls.
            return;
        }
		//the next three lines are just to pre setup all the particles
		//the idle emitting particles
		BaseClasses.CreateObjectInherited(ref IdleEmittingParticles, _transform);
		//Create all the one shot objects that can be spawned at any time
		//creates the up trick objects
		BaseClasses.CreateObjectInherited(UpTrickOneShot, _transform);
		//creates the down trick objects
		BaseClasses.CreateObjectInherited(DownTrickOneShot, _transform);
		//creates the left trick objects
		BaseClasses.CreateObjectInherited(LeftTrickOneShot, _transform);
		//creates the right trick objects
		BaseClasses.CreateObjectInherited(RightTrickOneShot, _transform);
		//creates the hump objects
		BaseClasses.CreateObjectInherited(JumpOneShot, _transform.position);
		//creates the idouble jump effect objects
		BaseClasses.CreateObjectInherited(DoubleJumpOneShot, _transform.position);
		//creates the death effect objects
		BaseClasses.CreateObjectInherited(DeathOneShot, _transform);
		//creates the landing effect objects
		BaseClasses.CreateObjectInherited(LandingOneShot, _transform.position);
		//lazy cache the time cost for finding all the objects
		//cache all the animations. this could run faster, but this code is only run once per character. Dont need to optimise everything
		_animations = GetComponentsInChildren<Animation>();
		foreach (Animation animations in _animations)
		{
			// The counter indexes a two-slot emitter array, so a model with more than two
			// "FootBone1" bones overflows it.
			int counter = 0;
			// A child Animation whose name contains "_SUPER" is the super form; any other becomes
			// the normal form and the active one.
			if (animations.name.Contains("_SUPER"))
			{
				_superModel = animations;
				//sanity check if there is no grind effect
				if (GrindSpawnObject == null)
				{
					continue;
				}
				//cashe the emitter list in the array
				_superGrindEmitters = new ParticleEmitter[2];
				foreach (Transform bone in _superModel.GetComponentsInChildren<Transform>().Where(child => child.name.Contains("FootBone1")))
				{
					//sets up all the sparks by adding a follower behaviour so they are attached to specific parts of the hand
					_superGrindEmitters[counter++] = BaseClasses.CreateObjectInherited(GrindSpawnObject, _superModel.transform, Vector3.one, GrindParticleOffset, Quaternion.identity).GetComponent<ParticleEmitter>();
					// Each emitter is tied to its bone by FollowTransform with the same offset it
					// was created with.
					_superGrindEmitters[counter - 1].gameObject.AddComponent<FollowTransform>().FollowingTransform = bone;
					_superGrindEmitters[counter - 1].GetComponent<FollowTransform>().AtOffSet = GrindParticleOffset;
				}
			}
			else
			{
				_normalModel = animations;
				_activeModel = animations;
				//sanity check if there is no grind effect
				if (GrindSpawnObject == null)
				{
					continue;
				}
				//cache the normal emitter list
				_normalGrindEmitters = new ParticleEmitter[2];
				foreach (Transform bone in _normalModel.GetComponentsInChildren<Transform>().Where(child => child.name.Contains("FootBone1")))
				{
					//sets up all the sparks by adding a follower behaviour so they are attached to specific parts of the hand
					_normalGrindEmitters[counter++] = BaseClasses.CreateObjectInherited(GrindSpawnObject, _normalModel.transform, Vector3.one, GrindParticleOffset, Quaternion.identity).GetComponent<ParticleEmitter>();
					_normalGrindEmitters[counter - 1].gameObject.AddComponent<FollowTransform>().FollowingTransform = bone;
					_normalGrindEmitters[counter - 1].GetComponent<FollowTransform>().AtOffSet = GrindParticleOffset;
				}
				// The normal emitters start as active, matching the normal model starting as
				// active.
				_activeGrindEmitters = _normalGrindEmitters;
			}

		}
			
		//sanity check
		if (_activeModel == null)
		{
			return;
		}
        // The object's name is cached and compared with the character names sent in events.
        _name = name;
		//set up custom animation speeds for the normal model (equal to time takent to trick/palyback speed of animation)
        _normalModel[LeftFlip].speed = (_normalModel[LeftFlip].length / _controls.TimeTakenAllTricks) + TrickAnimationCrossOver;
        _normalModel[RightFlip].speed = (_normalModel[RightFlip].length / _controls.TimeTakenAllTricks) + TrickAnimationCrossOver;
        _normalModel[BackFlip].speed = (_normalModel[BackFlip].length / _controls.TimeTakenAllTricks) + TrickAnimationCrossOver;
        _normalModel[FrontFlip].speed = (_normalModel[FrontFlip].length / _controls.TimeTakenAllTricks) + TrickAnimationCrossOver;
        _normalModel[DoubleJump].speed = ToDoubleJumpSpeed;
        _normalModel[Falling].speed = ToFallSpeed;
        // Both models must have been found here; a missing normal or super model makes these calls
        // fail.
        _normalActive = BaseClasses.SetRecursiveChildren(_normalModel.gameObject); 
        _superActive = BaseClasses.SetRecursiveChildren(_superModel.gameObject);
		//set up custom animation speeds for the super model (equal to time takent to trick/palyback speed of animation)
		_superModel[LeftFlip].speed = (_superModel[LeftFlip].length / _controls.TimeTakenAllTricks) + TrickAnimationCrossOver;
		_superModel[RightFlip].speed = (_superModel[RightFlip].length / _controls.TimeTakenAllTricks) + TrickAnimationCrossOver;
		_superModel[BackFlip].speed = (_superModel[BackFlip].length / _controls.TimeTakenAllTricks) + TrickAnimationCrossOver;
		_superModel[FrontFlip].speed = (_superModel[FrontFlip].length / _controls.TimeTakenAllTricks) + TrickAnimationCrossOver;
		_superModel[DoubleJump].speed = ToDoubleJumpSpeed;
        // The super form starts hidden until ActivatedSuper runs.
        BaseClasses.SetAllActiveStates(_superActive, false);
    }
    /// <summary>
    /// This is what activates the in built string UI temporarily based off player interference
    /// </summary>
    /// <param name="myChar">whether or not the character is this character</param>
    /// <param name="trick">the trick that the characer is pulling off</param>
    private void NewPlayerTrickRewind(string myChar, CharacterTrick trick)
    {
        if (_name != myChar)
        {
            return;
        }
        //used to reset the animations
        _activeModel.Rewind(LeftFlip);
        _activeModel.Rewind(RightFlip);
        _activeModel.Rewind(BackFlip);
        _activeModel.Rewind(FrontFlip);
        //set off the trick objects
        switch (trick)
        {
            case CharacterTrick.DownTrick:
				BaseClasses.SetOneShotState(DownTrickOneShot, true);
                break;
            case CharacterTrick.UpTrick:
				BaseClasses.SetOneShotState(UpTrickOneShot, true);
                break;
            case CharacterTrick.LeftTrick:
				BaseClasses.SetOneShotState(LeftTrickOneShot, true);
                break;
            case CharacterTrick.RightTrick:
				BaseClasses.SetOneShotState(RightTrickOneShot, true);
                break;
        }
    }

    /// <summary>
    /// Checks with character controls for animations every update, albeit limited
    /// </summary>
    private void Update()
    {
		//limit the ammount of checks
		_i++;
		// Animation state is checked once every UpdateFrequency frames (4), so a state lasting
		// fewer frames can be missed.
		if (_i < UpdateFrequency)
		{
			return;
		}
		//reset the frequency to 0
		_i = 0;
		//only want to make this check if there is a chance of occurance
		if (_previousAction == CharacterAction.Grinding)
		{
			//turn off the particle effects (shuts off the grinding sparks)
			ChangeEmissionState(_activeGrindEmitters, false);
		}
		//set the animation to played - this is in PRECAUTIONS since tricks can be sustained safely for example, same as grinding
		_playedAnimation = true;
		//animates the character, first based off its current trick, this overrides all other animations for continuity and subsequently 
		//override all other animations, for readability/functionality
        switch (_controls.CurrentTrick)
        {
			//when the characters trick is left, play the left flip animation. this is the same for all other tricks
            case CharacterTrick.LeftTrick:
				//cross fade into the flip animation
                _activeModel.CrossFade(LeftFlip);
                break;
			//when the player tricks right, just play the flip animation but at the different speed
            case CharacterTrick.RightTrick:
				//crsss fade into the right flip animation
                _activeModel.CrossFade(RightFlip);
                break;
			//player is pulling back on joystick, player is trickin backwards
            case CharacterTrick.DownTrick:
				//crsss fade into the back flip animation
                _activeModel.CrossFade(BackFlip);
				break;
			//player is tricking forwards
            case CharacterTrick.UpTrick:
				//crsss fade into the front flip animation
                _activeModel.CrossFade(FrontFlip);
                break;
			//this is how this code knows if the player trick or not, if NOT then we play the animations of what the player is doing
			//which comes in the next segment of values
            default:
				grindTrickPlayed = false;
				//since the player is doing nothing, can play the normal animations
                _playedAnimation = false;
                break;
        }
		//if there has been no trick played then the player did nothing
        if (_playedAnimation)
        {
			//if the player has entered this section, then they have tricked the character, no additional animations needed
            return;
        }
		//through the above statements, we know there has been no just played animation, so we can play one
		//through the power ups, the player can constantly do this for the duration of the power, so we need a sanity check to ensure that when the player goes back
		//to their normal state then canThe character still has an animation to play
		_playedAnimation = true;
		//tells the below code the previous action the player was doing, so animations can ONLY play when the player enters then leaves the player is in that emote/action
		//this allows animations to have additional behaviours, and finish what they are doing even if the player or the in game code have already changed the players current animated state
		//for example, when jumping the player does a move, then we exit into a regular move...
		_spawnOneShot = _previousMeta != _controls.CurrentMeta;
		//the more specific behaviour which will override regular animation
		//animation play depending on the characters current meta data
        switch (_controls.CurrentMeta)
        {
			//the player is doing a super attack
            case CharacterMetaPurpose.ChangingSuperState:
				_activeModel.Play(SuperMode);
				break;
			//the player just attacked and cut down all the enemies on the level
            case CharacterMetaPurpose.DoingSuperAttack:
				_activeModel.Play(SuperAttack);
				break;
			//the player hit a wall on the left of their flat walkable space
            case CharacterMetaPurpose.HitWallLeft:
				//more specific, play the animation when hitting the wall because its totally righteous
				_activeModel.CrossFade(BackHitWall);
				//The spawn one shot prevents multiple calls to this code in the event that it activates more than once per specific event
				if (_spawnOneShot)
				{
					//play the one shot death animation
					BaseClasses.EnableParticleOneShot(DeathOneShot, _transform.position);
				}
				
                break;
			//same as above but facing the other way
            case CharacterMetaPurpose.HitWallRight:
				_activeModel.CrossFade(FrontHitWall);
				if (_spawnOneShot)
				{
					BaseClasses.EnableParticleOneShot(DeathOneShot, _transform.position);
				}
				
				break;
			//the player hit a cliff drop on the left of their run
            case CharacterMetaPurpose.FallingDownLeft:
				_activeModel.CrossFade(BackFallGround);
				if (_spawnOneShot)
				{
					BaseClasses.EnableParticleOneShot(DeathOneShot, _transform.position);
				}
				
				break;
			//same as above but facing the other way
            case CharacterMetaPurpose.FallingDownRight:
				_activeModel.CrossFade(FrontFallGround);
				if (_spawnOneShot)
				{
					BaseClasses.EnableParticleOneShot(DeathOneShot, _transform.position);
				}
				
                break;
			//if specialised, doesnt play respective animation state
            default:
				//this code doesnt play because the player is not in a specialised action state
                _playedAnimation = false;
                break;
        }
		//set the memory action to the charcters current action
	    _previousMeta = _controls.CurrentMeta;
		//if an animation played, dont play more
	    if (_playedAnimation)
		{
			return;
		}
		//the above statements where not called, meaning the player is not doing any specific action, therefore they can play an animation again
		_playedAnimation = true;
		//similar to the first narrow down
		_spawnOneShot = _controls.CurrentAction != _previousAction;
		switch (_controls.CurrentAction)
		{
				//the player is grinding with another character
		    case CharacterAction.Grinding:
				//while the player grinds, the below animation CAN LOOP. follow the grind logic for more detail
				_activeModel.CrossFade(Grinding);
				ChangeEmissionState(_activeGrindEmitters, true);
			    //only play the grinding efect ONCE.
			    if (_spawnOneShot)
			    {
					//enable the death animation up top as well
					BaseClasses.SetOneShotState(DeathOneShot, true);
			    }
			    break;
				//the below 2 effects, the player can playback the animation regardless of when they enter/leave the specifc action, the program will always run them
		    case CharacterAction.Dead:
				_activeModel.CrossFade(FrontFallGround);
				break;
		    case CharacterAction.Landing:
				_activeModel.Play(Landing);
				//player on land should ALWAYS play this animation within the confinest of the code
				if (_spawnOneShot)
				{
					//this code suggests that the player is jumping and therefore elligible for decent reasons to spawn the particle effect
					//spawn the landing particle
					BaseClasses.EnableParticleOneShot(LandingOneShot, _transform.position);
				}
				break;
				//the player is falling
		    case CharacterAction.Falling:
				//this code does NOT activate when the player is grinding
				_activeModel.CrossFade(Falling, ToFallSpeed);
				break;
				//the player is double jumping
		    case CharacterAction.DoubleJumping:
				_activeModel.Play(DoubleJump);
				//spawn the cloudscape cyclone only once after the button press has been detected that the player should double jump
				if (_spawnOneShot)
				{
					BaseClasses.EnableParticleOneShot(DoubleJumpOneShot, _transform.position);
				}
				break;
				//player has just jumped
		    case CharacterAction.Jumping:
				// ToJumpCrossFade is the fade length here.
				_activeModel.CrossFade(Jumping, ToJumpCrossFade);
				//particle cyclone burst
				if (_spawnOneShot)
				{
					//spawn the jump particle
					BaseClasses.EnableParticleOneShot(JumpOneShot, _transform.position);
				}
				break;
				//player is ducking as predecesor to a trick
		    case CharacterAction.Ducking:
				//the movement type the player is currently doing is basically just for blending between animations for standing position and walking
				_activeModel.CrossFade(_controls.CurrentMovement == CharacterMovement.GlideBackwards
					? DuckingBackwards : DuckingForwards);
				break;
			//if the player DOESNT call any of the above cases/options, or doesnt move, then the player idle's
		    default:
				//this allows the narrow down that the animations should not fall outside the emotes like normal movement, no matter what.
				//players only want movement based animations for the sake of moving around the world, and inturn ISNT ALOUD TO eg jump, then 
				//fall back onto the ground representing the fall across becoming annoying to the player
				_playedAnimation = false;
				break;
		}
		//set the previous action of this frame for the next to the below controls when they are entered
		_previousAction = _controls.CurrentAction;
		//this prevents the below code from running if there is no action than regular movement, to tell whether or not the animations need changing
		if (_playedAnimation)
		{
			return;
		}
		// Reached only with no trick, meta or action animation; any other movement value plays
		// nothing new.
		switch (_controls.CurrentMovement)
		{
				//player is gliding backwards, therefore void ALL forwards movement as a reasonability defense with the multiple above checks (there are precautions)
			case CharacterMovement.GlideBackwards:
				//the only way the code enters this check, is if the player has entered a move from idle, and not cancelled it so crossfade is equal
				_activeModel.CrossFade(_controls.CurrentAction == CharacterAction.Ducking
					? DuckingBackwards : Backwards);
				break;
				//the player is gliding forwards, which is what the above narrow down is used for since only with lack of actual button input does the animation change, whereas throttle input doesnt
			case CharacterMovement.GlideForwards:
				//the only way the code enters this check, is if the player has entered a move from idle, and not cancelled it so crossfade is equal
				//ducking since its the default movement and the more predictable and nicer to play so is the default case
				_activeModel.CrossFade(_controls.CurrentAction == CharacterAction.Ducking ? DuckingForwards : Forwards);
				break;
				//player isnt moving AT ALL
			case CharacterMovement.Idle:
				//once i animated this more, i decided its okay for the player to crouch like the trick animation for substantial gamesmanship
				_activeModel.CrossFade(_controls.CurrentAction == CharacterAction.Ducking ? DuckingForwards : Idle);
				break;
		}
    }
	/// <summary>
	/// used to change the state of the character in game, depending on certain events
	/// </summary>
	/// <param name="particleEmitters">list of the particle effects to turn off/on</param>
	/// <param name="tostate">whether to turn it on or off</param>
	private static void ChangeEmissionState(IEnumerable<ParticleEmitter> particleEmitters, bool tostate)
	{
		// There are no emitter arrays when there is no GrindSpawnObject: nothing to change.
		if (particleEmitters == null)
		{
			return;
		}
		foreach (ParticleEmitter emitter in particleEmitters)
		{
			emitter.emit = tostate;
		}
	}
	/// <summary>
	/// calls the after super transform direct code
	/// </summary>
	/// <param name="charName">whether or not the super animations are required for this player (only need to run for the player)</param>
	private void ActivatedSuper(string charName)
	{
		if (charName != _name)
		{
			return;
		}
		// The super parts are shown before the normal ones are hidden, and the normal sparks are
		// stopped so they do not stay on after the switch.
		BaseClasses.SetAllActiveStates(_superActive, true);
		_activeModel = _superModel;
		//turns off the grind particle
		ChangeEmissionState(_normalGrindEmitters, false);
		//enables new particles
		_activeGrindEmitters = _superGrindEmitters;
		//makes the normal parts of the character invisible
		BaseClasses.SetAllActiveStates(_normalActive, false);
	}
	/// <summary>
	/// same as activated super, but instead calls it for activated meta stripped form
	/// </summary>
	/// <param name="charName">whether or not the animations are required for the person under modification</param>
	private void ActivatedNormal(string charName)
	{
		if (charName != _name)
		{
			return;
		}
		// This mirrors ActivatedSuper: the normal parts are shown first, then the super sparks are
		// stopped and the super parts hidden.
		BaseClasses.SetAllActiveStates(_normalActive, true);
		_activeModel = _normalModel;
		ChangeEmissionState(_superGrindEmitters, false);
		_activeGrindEmitters = _normalGrindEmitters;
		BaseClasses.SetAllActiveStates(_superActive, false);
	}
}
