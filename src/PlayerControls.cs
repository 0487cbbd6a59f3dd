using UnityEngine;

/// <summary>
/// Awake calls GetComponent for this, so the attribute keeps it present.
/// </summary>
[RequireComponent(typeof(CharacterBaseMovement))]

/// <summary>
/// Summary:
/// Player controls received messages and assigns commands 
/// to the specific character controlling it
/// </summary>
public class PlayerControls : MonoBehaviour 
{
    // Constraints
    public const float ControlDeadZone = 0.01f;

    // Main Character Controls
    private CharacterBaseMovement _controls;

    // player name for whether to receive content messages
    public static string PlayerName;

    // scaling powerbar is not full
    private int _superIsDown;

    // Super char has not been activated 
    private bool _superReady = false;

    //is enabled?
    private bool _enabled = false;

    // Death sound
    private static AudioClip _deathSound;
    private static AudioClip _rampSound;
    private static AudioClip _jumpSound;
    private static AudioClip _doubleJumpSound;
    private static AudioClip _loopSound;

    // trick sounds
    private static AudioClip _upTrick;
    private static AudioClip _downTrick;
    private static AudioClip _leftTrick;
    private static AudioClip _rightTrick;

    // Male and Female Sounds - depends how player runs / has
    public static AudioClip MovingForwardsSound;

    // Use this for initialization
    void Awake()
    {
        // Get Controls
        _controls = GetComponent<CharacterBaseMovement>();

        // get level speed
        _controls.CharacterMaxMovementSpeed = CharacterInformation.Instance
            .PerLevelCharacterSpeeds.Find(e => e.LevelName == GuiSplashScreen.CurrentLevelName).PlayerSpeed;
    }

    void Start()
    {
        // Get The Sounds
        if (_deathSound == null)
        {
            // Clips are static and loaded once, then shared by every instance and every later
            // scene.
            _deathSound = Resources.Load("death") as AudioClip;
        }

        if (_rampSound == null)
        {
            _rampSound = Resources.Load("ramp") as AudioClip;
        }

        if (_jumpSound == null)
        {
            _jumpSound = Resources.Load("jump") as AudioClip;
        }

        if (_doubleJumpSound == null)
        {
            _doubleJumpSound = Resources.Load("double_jump") as AudioClip;
        }

        if (_loopSound == null)
        {
            _loopSound = Resources.Load("loop") as AudioClip;
        }

        // Trick Events
        if (_upTrick == null)
        {
            _upTrick = Resources.Load("up") as AudioClip;
        }

        if (_downTrick == null)
        {
            _downTrick = Resources.Load("down") as AudioClip;
        }

        if (_leftTrick == null)
        {
            _leftTrick = Resources.Load("left") as AudioClip;
        }

        if (_rightTrick == null)
        {
            _rightTrick = Resources.Load("right") as AudioClip;
        }

        // Announce the player controls
        MailBox.Instance.InvokeAssignPlayerControls(transform);

        // obtain the name a little later
        Invoke("ObtainName", 0.1f);
    }

    private void ObtainName()
    {
        PlayerName = name;

        // Contains Name
        for (int i = 0; i < SpeedBlazersSettings.GlobalCharacterNames.Length; ++i)
        {
            // Substring match: the first listed character name found in the object name decides
            // the voice clip.
            if (!PlayerName.Contains(SpeedBlazersSettings.GlobalCharacterNames[i]))
            {
                continue;
            }

            // Indexes 0 and 1 get the male clip, every other index the female one.
            switch (i)
            {
                // First two characters
                case 0:
                case 1:
                    {
                        MovingForwardsSound = Resources.Load("male_forward") as AudioClip;
                        break;
                    }

                // All other characters
                default:
                    {
                        MovingForwardsSound = Resources.Load("female_forward") as AudioClip;
                        break;
                    }
            }
            break;
        }
    }

    //**********************
    // Event Dispatch
    #region Event Dispatch

    // On Disable
    void OnDisable()
    {
        // Set Idle Movement
        _controls.CurrentMovement = CharacterMovement.Idle;

        //Remove Observers
        InputEvents.Instance.OnScreenGesture -= TrickGesture;
        MailBox.Instance.RacerEndGame -= RemoveThis;

        // unsubscribe from events
        MailBox.Instance.AnnouncePowerBarFull -= ActivatePowerBarButton;
        MailBox.Instance.SuperHasBeenActivated -= MakeButtonDisappear;

        // joystick left and right
        MailBox.Instance.JoyButtonHeld -= TrickJoyHeld;
        MailBox.Instance.JoyButtonReleased -= TrickJoyStickReleased;

        MailBox.Instance.JoyStickHorizontal -= MovementLeftRight;
        MailBox.Instance.JoyStickReleased -= MovementNone;

        // Jump Events
        MailBox.Instance.JumpButtonDown -= JumpButtonPressedHeld;
        MailBox.Instance.JumpButtonReleased -= DoJump;

        // death
        MailBox.Instance.CharacterHasDied -= PlayDeathSound;
        MailBox.Instance.EnteredRamp -= PlayRampSound;
        MailBox.Instance.CharacterHasDoubleJumped -= PlayDoubleJump;
        MailBox.Instance.CharacterHasJumped -= PlayJump;
        MailBox.Instance.CharacterHasLooped -= PlayLoop;

        // trick sounds
        MailBox.Instance.PlayerTrickBegan -= PlayTrickSound;
    }

    // On Enable
    void OnEnable()
    {
        // Add a gesture observer
        InputEvents.Instance.OnScreenGesture += TrickGesture;
        // Handlers are added on every enable; they must stay paired with the removals in
        // OnDisable.
        MailBox.Instance.RacerEndGame += RemoveThis;

        // subscribe to events
        MailBox.Instance.AnnouncePowerBarFull += ActivatePowerBarButton;
        MailBox.Instance.SuperHasBeenActivated += MakeButtonDisappear;

        // joystick left and right
        MailBox.Instance.JoyButtonHeld += TrickJoyHeld;
        MailBox.Instance.JoyButtonReleased += TrickJoyStickReleased;

        MailBox.Instance.JoyStickHorizontal += MovementLeftRight;
        MailBox.Instance.JoyStickReleased += MovementNone;

        // Jump Events
        MailBox.Instance.JumpButtonDown += JumpButtonPressedHeld;
        MailBox.Instance.JumpButtonReleased += DoJump;

        // death
        MailBox.Instance.CharacterHasDied += PlayDeathSound;
        MailBox.Instance.EnteredRamp += PlayRampSound;
        MailBox.Instance.CharacterHasDoubleJumped += PlayDoubleJump;
        MailBox.Instance.CharacterHasJumped += PlayJump;
        MailBox.Instance.CharacterHasLooped += PlayLoop;

        // trick succeeded - who its for, trick condition
        MailBox.Instance.PlayerTrickBegan += PlayTrickSound;
    }
    #endregion

    //**********************
    // Active Power Settings
    #region Active Power Bar

    private static void ActivatePowerBarButton(string charname)
    {
    }

    private static void MakeButtonDisappear(string charname)
    {
    }
    #endregion

    //**********************
    // Audio
    #region Every Attribute To Play Audio

    // Loop Sound
    private static void PlayLoop(string player)
    {
        // Not same check
        if (player != PlayerName)
        {
            return;
        }

        // Play The Sound
        AudioGameMaster.PlaySoundEffect(_loopSound);
    }

    // Play when did player has jumped
    private static void PlayJump(string player)
    {
        // Not same check
        if (player != PlayerName)
        {
            return;
        }

        // Play The Sound
        AudioGameMaster.PlaySoundEffect(_jumpSound);
    }
    
    // Play double jump
    private static void PlayDoubleJump(string player)
    {
        // Not same check
        if (player != PlayerName)
        {
            return;
        }

        // Play The Sound
        AudioGameMaster.PlaySoundEffect(_doubleJumpSound);
    }

    // Entering a ramp
    private void PlayRampSound(Vector3 force, Collider toPerson)
    {
        // Not player
        if (toPerson != _controls.HoverCollider && toPerson != _controls.CharacterCollider)
        {
            return;
        }

        // Play the sound
        AudioGameMaster.PlaySoundEffect(_rampSound);
    }


    // On Death
    private static void PlayDeathSound(string hisName)
    {
        // Not same check
        if (hisName != PlayerName)
        {
            return;
        }

        // run earth quake
        CameraControls.RunEarthQuakeForLength(0.5f);

        // Play The Sound
        AudioGameMaster.PlaySoundEffect(_deathSound);
    }

    // Event Trick Delegate
    private static void PlayTrickSound(string player, CharacterTrick trick)
    {
        // Not same check
        if (player != PlayerName)
        {
            return;
        }

        switch (trick)
        {
            case CharacterTrick.UpTrick:
                {
                    AudioGameMaster.PlaySoundEffect(_upTrick);
                    break;
                }
            case CharacterTrick.DownTrick:
                {
                    AudioGameMaster.PlaySoundEffect(_downTrick);
                    break;
                }
            case CharacterTrick.LeftTrick:
                {
                    AudioGameMaster.PlaySoundEffect(_leftTrick);
                    break;
                }
            case CharacterTrick.RightTrick:
                {
                    AudioGameMaster.PlaySoundEffect(_rightTrick);
                    break;
                }
        }
    }
    #endregion

    //**********************
    // On Gestures
    #region On Gestures

    // Event to Switch Between Tricks
    private void TrickGesture(int i, Vector2 position)
    {
        // Check
        if(Mathf.Approximately(Time.timeScale, 0.0f))
        {
            return;
        }

        // Is Right
        if(position.x > ControlDeadZone)
        {
            _controls.ChangeTrickState(CharacterTrick.RightTrick);
        }
        else if(position.x < -ControlDeadZone)
        {
            _controls.ChangeTrickState(CharacterTrick.LeftTrick);
        }
        else if(position.y > ControlDeadZone)
        {
            _controls.ChangeTrickState(CharacterTrick.UpTrick);
        }
        else if(position.y < -ControlDeadZone)
        {
            _controls.ChangeTrickState(CharacterTrick.DownTrick);
        }
    }

    #endregion

    //**********************
    // Jump Control
    #region

    // Jump Down
    private void JumpButtonPressedHeld()
    {
        // Switch
        switch (_controls.CurrentAction)
        {
            // From Ready or Ducking the press starts or keeps a duck; in any other action it jumps
            // straight away.
            case CharacterAction.Ready:
            case CharacterAction.Ducking:
                {
                    _controls.DoDuck();
                    break;
                }
            default:
                {
                    DoJump();
                    break;
                }
        }
    }

    // On Jump
    private void DoJump()
    {
        _controls.DoJump();
    }
    #endregion

    //**********************
    // Movement Control
    #region

    //******************************
    // None Movement
    //******************************
    private void MovementNone(Vector2 position)
    {
        _controls.CurrentMovement = CharacterMovement.Idle;
    }

    //******************************
    // Handle Movement
    //******************************
    private void MovementLeftRight(Vector2 position)
    {
        // Right
        if (position.x > ControlDeadZone)
        {
            _controls.CurrentMovement = CharacterMovement.GlideForwards;
        }

            // Moving Left
        else if (position.x < -ControlDeadZone)
        {
            _controls.CurrentMovement = CharacterMovement.GlideBackwards;
        }

            // Idle On Middle
        else
        {
            _controls.CurrentMovement =CharacterMovement.Idle;
        }
    }
    #endregion

    //**********************
    // Trick Control
    #region 

    // when the user has held the joystick
    private void TrickJoyHeld(Vector2 position)
    {
        // duck movement
        _controls.DoDuck();
    }

    // when the user has released the joystick
    private void TrickJoyStickReleased(Vector2 position)
    {
        // Releasing the trick stick always jumps first, then the stick's direction picks the
        // trick; a centered stick just jumps.
        _controls.DoJump();

        // Is Right
        if (position.x > ControlDeadZone)
        {
            _controls.ChangeTrickState(CharacterTrick.RightTrick);
        }
        else if (position.x < -ControlDeadZone)
        {
            _controls.ChangeTrickState(CharacterTrick.LeftTrick);
        }
        else if (position.y > ControlDeadZone)
        {
            _controls.ChangeTrickState(CharacterTrick.UpTrick);
        }
        else if (position.y < -ControlDeadZone)
        {
            _controls.ChangeTrickState(CharacterTrick.DownTrick);
        }
    }

    // Remove
    private void RemoveThis(Collider whoentered)
    {
        // check if target

        if(whoentered != collider)
        {
            return;
        }

        // Set Idle Movement
        _controls.CurrentMovement = CharacterMovement.Idle;

        // dispatch race has ended for player
        MailBox.Instance.InvokePlayerRaceEnds(PlayerName);

        // Destroy me
        Destroy(this);
    }

    #endregion

}
