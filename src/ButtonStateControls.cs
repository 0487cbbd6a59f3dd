using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Collection of options for when a button is pressed
/// </summary>
public class ButtonStateControls : MonoBehaviour
{
    /// <summary>
    /// *Legacy*:*Kept* : Collection of options for what a button does when pressed
    /// </summary>
    public enum ButtonActionsType
    {
        LoadLevelSelect,
        ChangeAudioToLevel,
        ChangeAudioToEnd,
        ShowGameCenterAchievements,
        LoadLevel,
        PauseGame,
        RestartGame,
        UnpauseGame,
        EndRaceButton,
        NewCharacter,
        NewStage,
        NewLevel,
        CheatGame,
        ClearGame,
        StartGame,
        LoadMainMenu,
        EnterConfiguration,
        ExitConfiguration,
        LoadTutorial,
        ShowGameCenterLeaderboard,
        ChangeToGameCenter,
        ResetControlPosition,
        SelectLanguage,
        ShowGreeAchievements,
        ShowGreeLeaderboards,
        NextLevel,
        ChangeToGooglePlayService,
        SignOutOfGooglePlayServices,
        GotoGooglePlayAchievements,
        GotoGooglePlayLeaderboards
    };

    /// <summary>
    /// Static, so one pending delayed action blocks every button of this class in the scene until
    /// HitButtonAction clears it.
    /// </summary>
    private static bool _buttonRunningOnDelay = false;

    /// <summary>
    /// Sprite to use when the button is pressed
    /// </summary>
    public Sprite DownStateObject;
    private bool _hasDownState;    
    private Sprite _upStateObject;

    /// <summary>
    /// Object containing controls for placing meshes on the right spot on the screen.
    /// No special requirements besides good organization practices
    /// </summary>
    public Cleaner BaseFunctions;
    /// <summary>
    /// Collection of actions when button is hit
    /// </summary>
    public List<ButtonActionsType> DoTheseActions;
    public ObjectAnimation DownAnimate = new ObjectAnimation();
    public ObjectAnimation ReleaseAnimate = new ObjectAnimation();
    /// <summary>
    /// Particle effects played when the button is pressed
    /// </summary>
    public List<OneShotObjects> PressParticles = new List<OneShotObjects>();
    /// <summary>
    /// Particle effects played when the button is released
    /// </summary>
    public List<OneShotObjects> ReleaseParticles = new List<OneShotObjects>();
    /// <summary>
    /// Object containing controls for button color and 2d texture changes
    /// </summary>
    public Cleaner VisualElements;
    /// <summary>
    /// Object containing controls for TouchToEngage or other application it is used for
    /// </summary>
    public Cleaner MenuButtonApplication;
    /// <summary>
    /// Amount of seconds to wait before button has been actually pressed
    /// </summary>
    public float ButtonActionDelay;
    /// <summary>
    /// List of camera to switch from when button is pressed
    /// </summary>
    public List<Camera> SwitchFromCameras;
    /// <summary>
    /// List of camera to switch to when button is pressed
    /// </summary>
    public List<Camera> SwitchToCameras;
    /// <summary>
    /// *Legacy* *Kept* : Used for button commands that apply to changing levels
    /// </summary>
    public string AccessLevelValue;

    private GameObject _gameObject;
    private Collider _collider;
    

	/// <summary>
    /// *Legacy* *Check* : used to play audio when button press begins.  Uh, might be held over from something else
	/// </summary>
    public static AudioClip ButtonRelease;
	/// <summary>
    /// *Legacy* *Check* : used to play audio when button press has completed. Uh, might be held over from something else
	/// </summary>
    public static AudioClip ButtonPress;
    

    bool _currentState = false;
    bool _previousState = false;

    private void Awake() 
    {
        if (ButtonRelease == null) {ButtonRelease = Resources.Load("button_release") as AudioClip;}
        if (ButtonPress == null) {ButtonPress = Resources.Load("button_press") as AudioClip;}
        // Reset on every Awake because the static flag outlives a scene load; a load that
        // interrupts a pending delay would otherwise leave all buttons locked.
        _buttonRunningOnDelay = false;
        if (DownStateObject != null)
        {
            // The up state is read from this object itself, so the down sprite must sit on a
            // different object for the two to be swapped.
            _upStateObject = gameObject.GetComponent<Sprite>();
            _hasDownState = true;
            DownStateObject.enabled = false;
        }
        _gameObject = gameObject;
        // Touch events report the collider that was hit; each handler compares against this one so
        // only the touched button reacts.
        _collider = collider;
        BaseClasses.CreateObjectInherited(PressParticles, transform);
        BaseClasses.CreateObjectInherited(ReleaseParticles, transform);
        // Every button subscribes to the shared mailbox and filters by collider, so one touch
        // event reaches all buttons.
        MailBox.Instance.ButtonPressed += MyButtonPressed;
        MailBox.Instance.ButtonReleased += MyButtonReleased;
        MailBox.Instance.ButtonHeld += MyButtonHeld;
        _collider = collider;
        // ToPoint is stored as an offset and turned into a world position once here; running Awake
        // again would add the position a second time.
        DownAnimate.MyMovement.ToPoint = transform.position + DownAnimate.MyMovement.ToPoint;
        ReleaseAnimate.MyMovement.ToPoint = transform.position + ReleaseAnimate.MyMovement.ToPoint;

    }

    /// <summary>
    /// Sprite swap button down state if it was hit 
    /// </summary>
    /// <param name="finger"></param>
    /// <param name="whohit"></param>
    /// <param name="position"></param>
    void MyButtonHeld(int finger, Collider whohit, Vector2 position)
    {
        // Held fires repeatedly while the finger stays down, so the down animation is started
        // again on each call.
        if (whohit != _collider)
        {
            return;
        }
        DownAnimate.RunAnimation(_gameObject);
        if (!_hasDownState)
        {
            return;
        }
        _upStateObject.enabled = false;
        DownStateObject.enabled = true;        
    }


    /// <summary>
    /// Pressed runs the activation first, so particles and the delayed action start even without a
    /// down sprite.
    /// </summary>
    void MyButtonPressed(int objectA, Collider whohit, Vector2 objectC)
    {
        if (whohit != _collider)
        {
            return;
        }    
        ButtonActivation();
        AudioGameMaster.PlaySoundEffect(ButtonPress);
        if (!_hasDownState)
        {
            return;
        }
        _upStateObject.enabled = false;
        DownStateObject.enabled = true;
    }

    /// <summary>
    /// Release restores the up sprite, but any delayed action already scheduled still runs.
    /// </summary>
    void MyButtonReleased(int objectA, Collider whohit, Vector2 objectC)
    {
        if (whohit != _collider)
        {
            return;
        }
        AudioGameMaster.PlaySoundEffect(ButtonRelease); 
        BaseClasses.SetOneShotState(ReleaseParticles, true);
        ReleaseAnimate.RunAnimation(_gameObject);
        if (!_hasDownState)
        {
            return;
        }
        _upStateObject.enabled = true;
        DownStateObject.enabled = false;
    }

    /// <summary>
    /// Turn on all particle effects that are connected to it, turn camera to cause extreme visual effects
    /// </summary>
    public void ButtonActivation()
    {
        // Press particles play on every press, even when the guards below stop the rest of the
        // activation.
        BaseClasses.SetOneShotState(PressParticles,true);
        
        // An iTween component here means an animation is still running; pressing again
        // mid-animation does nothing beyond the particles.
        if (GetComponent<iTween>() != null)
        {
            return;
        }
        if (_buttonRunningOnDelay)
        {
            return;
        }
        DownAnimate.RunAnimation(_gameObject);
        foreach (var switchCamera in SwitchFromCameras.Where(switchCamera => switchCamera != null))
        {
            // From-cameras only get an out animation now; they are disabled later, after the
            // delay.
            MailBox.Instance.InvokeButtonAnimationOut(switchCamera);
        }
        // Set before scheduling so a second press during ButtonActionDelay is ignored.
        _buttonRunningOnDelay = true;
        RunMethodMaster.Instance.RunFunctionAfterDelay(ButtonActionDelay, HitButtonAction, true);
    }

    /// <summary>
    /// When turning on particle effects, check what is checked for this button and use options
    /// </summary>
    void HitButtonAction()
    {
        // Cleared first so that if an action below throws, buttons stay usable.
        _buttonRunningOnDelay = false;
		// From-cameras are disabled before to-cameras are enabled, so a camera in both lists ends
		// up enabled.
		foreach (var switchCamera in SwitchFromCameras.Where(switchCamera => switchCamera != null)) 
		{
			switchCamera.enabled = false;
		}
        foreach (var switchCamera in SwitchToCameras.Where(switchCamera => switchCamera != null))
        {
            MailBox.Instance.InvokeButtonAnimationIn(switchCamera);
            switchCamera.enabled = true;
        }



        // Actions run in list order; a level load listed before a setting change still sees that
        // change applied first within this call.
        for (int i = 0; i < DoTheseActions.Count; i++)
        {
            switch (DoTheseActions[i])
            {
                case ButtonActionsType.ChangeAudioToLevel:
                    // Passing null picks the level track inside the audio master rather than an
                    // explicit clip.
                    AudioGameMaster.Instance.SwitchMusicTrackSmoothly(null);
                    break;
                case ButtonActionsType.ChangeAudioToEnd:
                    AudioGameMaster.Instance.SwitchMusicTrackSmoothly(AudioGameMaster.Instance.EndGameMusic);
                    break;
                case ButtonActionsType.ChangeToGameCenter:
                    break;
                case ButtonActionsType.CheatGame:
                    SpeedBlazersSettings.CheatUnlockAll();
                    break;
                case ButtonActionsType.ClearGame:
                    SpeedBlazersSettings.ClearGame();
                    break;
                case ButtonActionsType.EnterConfiguration:
                    MailBox.Instance.InvokeEnteredConfiguration();
                    break;
                case ButtonActionsType.ExitConfiguration:
                    MailBox.Instance.InvokeExitedConfiguration();
                    break;
                case ButtonActionsType.LoadLevel:
                    GuiSplashScreen.Instance.StartNewLevelLoad(AccessLevelValue);
                    break;
                case ButtonActionsType.LoadLevelSelect:
                    // Both menu actions load the same scene; the static flags set first tell the
                    // menu which state to open in.
                    MainMenuStateSwitcher.LoadLevelState = true;
                    GuiSplashScreen.Instance.StartNewLevelLoad("Main_Menu_Android");
                 break;
                case ButtonActionsType.LoadMainMenu:
                    MainMenuStateSwitcher.LoadLevelState = true;
                    MainMenuStateSwitcher.OrigMainMenuState = true;
                    GuiSplashScreen.Instance.StartNewLevelLoad("Main_Menu_Android");
                 break;
                case ButtonActionsType.LoadTutorial:
                    GuiSplashScreen.Instance.StartNewLevelLoad("tutorial");
                    break;
                case ButtonActionsType.NewCharacter:
                    SpeedBlazersSettings.ChosenChampion = AccessLevelValue;
                    break;
                case ButtonActionsType.NewLevel:
                    SpeedBlazersSettings.ChosenLevel = AccessLevelValue;
                    break;
                case ButtonActionsType.NewStage:
                    SpeedBlazersSettings.ChosenStage = AccessLevelValue;
                    break;
                case ButtonActionsType.PauseGame:
                    MailBox.Instance.InvokePausedGame(true);
                    // Time.timeScale 0 stops scaled time, so the delayed-run helper is called with
                    // its third argument true on every press here.
                    Time.timeScale = 0;
                    break;
                case ButtonActionsType.ResetControlPosition:
                    MailBox.Instance.InvokeResetCoordinatesCalled();
                    break;
                case ButtonActionsType.RestartGame:
                    GuiSplashScreen.Instance.StartNewLevelLoad(GuiSplashScreen.CurrentLevelName);
                    break;
                case ButtonActionsType.ShowGameCenterAchievements:
                    // When not signed in, the press only starts authentication; the player must
                    // press again to see the screen.
                    if (GameCenterBinding.isPlayerAuthenticated())
                    {
                        GameCenterBinding.showAchievements();
                    }
                    else
                    {
                        GameCenterBinding.authenticateLocalPlayer();
                    }
                    break;
                case ButtonActionsType.ShowGameCenterLeaderboard:
                    if (GameCenterBinding.isPlayerAuthenticated())
                    {
                        // Leaderboard opens on the weekly time scope.
                        GameCenterBinding.showLeaderboardWithTimeScope( GameCenterLeaderboardTimeScope.Week );
                    }
                    else
                    {
                        GameCenterBinding.authenticateLocalPlayer();
                    }
                    break;
                case ButtonActionsType.StartGame:
                    MailBox.Instance.InvokeStartButtonPressed();
                    break;
                case ButtonActionsType.UnpauseGame:
                    MailBox.Instance.InvokePausedGame(false);
                    // Restores normal speed; any other timeScale value set elsewhere is
                    // overwritten with 1.
                    Time.timeScale = 1;
                    break;
                case ButtonActionsType.SelectLanguage:
					// AccessLevelValue must hold an integer string here; an empty or non-numeric
					// value throws a FormatException and skips later actions.
					var languageChange = int.Parse( AccessLevelValue );
					
					// The language event fires twice, before and after the setting is stored, so
					// listeners that read the setting see it on the second call.
					MailBox.Instance.InvokeChangeLanguage(languageChange);
					SpeedBlazersSettings.Language = languageChange;
					MailBox.Instance.InvokeChangeLanguage(SpeedBlazersSettings.Language);
					// Material types are assigned before textures are swapped for the new
					// language.
					LanguageTextureController.Instance.AssignMaterialTypesSpriteManager();
					LanguageTextureController.Instance.ChangeSpriteManagerTextures(SpeedBlazersSettings.Language);
                    break;
                case ButtonActionsType.ShowGreeAchievements:
                    break;
                case ButtonActionsType.ShowGreeLeaderboards:
                    break;
                case ButtonActionsType.NextLevel:
                    GuiSplashScreen.Instance.StartNextLevelLoad(GuiSplashScreen.CurrentLevelName);
                    break;
                case ButtonActionsType.ChangeToGooglePlayService:
                    break;
                case ButtonActionsType.SignOutOfGooglePlayServices:
                    break;
                case ButtonActionsType.GotoGooglePlayAchievements:
                    PlayGameServices.showAchievements();
                    break;
                case ButtonActionsType.GotoGooglePlayLeaderboards:
                    PlayGameServices.showLeaderboards();
                    break;
            }
        }
    }
}
