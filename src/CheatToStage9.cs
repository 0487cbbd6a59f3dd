using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Collection of options for when a button is pressed
/// </summary>
public class CheatToStage9 : MonoBehaviour
{
    /// <summary>
    /// Worlds whose stages can be unlocked when the button is pressed
    /// </summary>
    public enum WorldToCheat
    {
        One_HeavensRoad,
        Two_TexasBlazer,
        Three_SilvanusTrail,
        Four_CrystalStream,
        Five_Onizakura,
        Six_Aquaria,
        Seven_NebulonArena,
        Eight_Inferno
    };

    /// <summary>
    /// CheatToStage9 copies the button behaviour of ButtonStateControls but runs world unlocks
    /// instead of general actions.
    /// </summary>
    private int worldToCheat;
    private int champToCheat;
    
    /// <summary>
    /// Static and separate from ButtonStateControls, so a cheat button and a normal button do not
    /// block each other.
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
    public List<WorldToCheat> DoTheseActions;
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
        // Reset on every Awake because the static flag survives scene loads.
        _buttonRunningOnDelay = false;
        if (DownStateObject != null)
        {
            _upStateObject = gameObject.GetComponent<Sprite>();
            _hasDownState = true;
            DownStateObject.enabled = false;
        }
        _gameObject = gameObject;
        _collider = collider;
        BaseClasses.CreateObjectInherited(PressParticles, transform);
        BaseClasses.CreateObjectInherited(ReleaseParticles, transform);
        MailBox.Instance.ButtonPressed += MyButtonPressed;
        MailBox.Instance.ButtonReleased += MyButtonReleased;
        MailBox.Instance.ButtonHeld += MyButtonHeld;
        _collider = collider;
        // ToPoint becomes the world position plus the configured offset; this works only once per
        // object.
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
        BaseClasses.SetOneShotState(PressParticles,true);
        
        // A running iTween animation blocks reactivation; press particles still play.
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
            MailBox.Instance.InvokeButtonAnimationOut(switchCamera);
        }
        // Set before the delayed call so repeated presses during the delay are ignored.
        _buttonRunningOnDelay = true;
        RunMethodMaster.Instance.RunFunctionAfterDelay(ButtonActionDelay, HitButtonAction, true);
    }

    /// <summary>
    /// When turning on particle effects, check what is checked for this button and use options
    /// </summary>
    void HitButtonAction()
    {
        // Cleared before the unlocks so a failure below does not keep the button locked.
        _buttonRunningOnDelay = false;
		foreach (var switchCamera in SwitchFromCameras.Where(switchCamera => switchCamera != null)) 
		{
			switchCamera.enabled = false;
		}
        foreach (var switchCamera in SwitchToCameras.Where(switchCamera => switchCamera != null))
        {
            MailBox.Instance.InvokeButtonAnimationIn(switchCamera);
            switchCamera.enabled = true;
        }
      
        // Each listed world is unlocked in list order; listing several worlds writes all their
        // stage keys.
        for (int i = 0; i < DoTheseActions.Count; i++)
        {
            switch (DoTheseActions[i])
            {
                case WorldToCheat.One_HeavensRoad :
                    // Argument is the world number plus one; for world one that is 2, which
                    // unlocks no character below.
                    UnlockAppropriateCharacter(2);
                    // Ten stage keys per world, suffixed 0 through 9, each given the same fixed
                    // array.
                    for (int j = 0; j < 10; j++)
                    {
                        Debug.Log("1axel_1sky_" + j + " Was Unlocked!");
                        PlayerPrefsX.SetIntArray("1axel_1sky_" + j, new int[] { 1, 1, 1, 2, 10, 1, 2, 10, 1, 2, 10, 1, 2, 10, 1 }); 
                    }
                    break;
                case WorldToCheat.Two_TexasBlazer:
                    UnlockAppropriateCharacter(3);
                    for (int j = 0; j < 10; j++)
                    {
                        Debug.Log("2colton_2texas_ " + j + " Was Unlocked!");
                        // Worlds two to eight store an identical array, which differs from world
                        // one's at two positions.
                        PlayerPrefsX.SetIntArray("2colton_2texas_" + j, new int[] { 1, 1, 1, 2, 10, 1, 2, 10, 1, 2, 10, 1, 10, 10, 1 }); 
                    }
                    break;
                case WorldToCheat.Three_SilvanusTrail:
                    UnlockAppropriateCharacter(4);
                    for (int j = 0; j < 10; j++)
                    {
                        Debug.Log("3trixie_3amazon_ " + j + " Was Unlocked!");
                        PlayerPrefsX.SetIntArray("3trixie_3amazon_" + j, new int[] { 1, 1, 1, 2, 10, 1, 2, 10, 1, 2, 10, 1, 10, 10, 1 }); 
                    }
                    break;
                case WorldToCheat.Four_CrystalStream:
                    UnlockAppropriateCharacter(5);
                    for (int j = 0; j < 10; j++)
                    {
                        Debug.Log("4aquila_4crystal_ " + j + " Was Unlocked!");
                        PlayerPrefsX.SetIntArray("4aquila_4crystal_" + j, new int[] { 1, 1, 1, 2, 10, 1, 2, 10, 1, 2, 10, 1, 10, 10, 1 });
                    }
                    break;
                case WorldToCheat.Five_Onizakura:
                    UnlockAppropriateCharacter(6);
                    for (int j = 0; j < 10; j++)
                    {
                        Debug.Log("5shingen_5japan_ " + j + " Was Unlocked!");
                        PlayerPrefsX.SetIntArray("5shingen_5japan_" + j, new int[] { 1, 1, 1, 2, 10, 1, 2, 10, 1, 2, 10, 1, 10, 10, 1 });
                    }
                    break;
                case WorldToCheat.Six_Aquaria:
                    UnlockAppropriateCharacter(7);
                    for (int j = 0; j < 10; j++)
                    {
                        Debug.Log("6lorelei_6aqua_ " + j + " Was Unlocked!");
                        PlayerPrefsX.SetIntArray("6lorelei_6aqua_" + j, new int[] { 1, 1, 1, 2, 10, 1, 2, 10, 1, 2, 10, 1, 10, 10, 1 });
                    }
                    break;
                case WorldToCheat.Seven_NebulonArena :
                    UnlockAppropriateCharacter(8);
                    for (int j = 0; j < 10; j++)
                    {
                        Debug.Log("7kyra_7tech_ " + j + " Was Unlocked!");
                        PlayerPrefsX.SetIntArray("7kyra_7tech_" + j, new int[] { 1, 1, 1, 2, 10, 1, 2, 10, 1, 2, 10, 1, 10, 10, 1 });
                    }
                    break;
                case WorldToCheat.Eight_Inferno :
                    UnlockAppropriateCharacter(9);
                    for (int j = 0; j < 10; j++)
                    {
                        Debug.Log("8pyrhon_8inferno_ " + j + " Was Unlocked!");
                        PlayerPrefsX.SetIntArray("8pyrhon_8inferno_" + j, new int[] { 1, 1, 1, 2, 10, 1, 2, 10, 1, 2, 10, 1, 10, 10, 1 }); 
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Valid indices are 1 through 9 for both world and character; anything outside only logs.
    /// </summary>
    private void UnlockToStage9(int worldIndex, int charIndex)
    {
        Debug.Log(worldIndex + "This ran");
        int worldOnUnlock = worldIndex;
        int characterOnUnlock = charIndex;

        if (worldOnUnlock < 10 && characterOnUnlock < 10 && worldOnUnlock > 0 && characterOnUnlock > 0)
        {
            SpeedBlazersSettings.CheatUnlockAllWorldLevelsExceptLast(worldOnUnlock, characterOnUnlock);
        }
        else
        {
            Debug.Log("Please enter world index in between 1 to 8");
        }
        
    }

    /// <summary>
    /// worldIndex counts from 2, so characters 0 through worldIndex-2 are unlocked; for example 5
    /// unlocks entries 0 to 3.
    /// </summary>
    private void UnlockAppropriateCharacter(int worldIndex)
    {

        // Writes into the array returned by the settings; whether that changes the live settings
        // depends on whether the property returns a copy.
        bool[] _stageChampionAvailability = SpeedBlazersSettings.StageChampionAvailability;
        string levelNameSpecial = "_settings";
         
        int worldIndexChamp = worldIndex - 1;
        
        // The loop index is not checked against the array length; a short availability array
        // throws IndexOutOfRangeException.
        for (int i = 0; i < worldIndexChamp; i++)
        {
            // Only values 3 to 9 unlock anything, so world one (2) leaves every character as it
            // was.
            if (worldIndex > 2 && worldIndex < 10)
            {
                _stageChampionAvailability[i] = true;
            }
        }
        // The whole array is saved back under the same key even when nothing was changed.
        PlayerPrefsX.SetBoolArray(levelNameSpecial, _stageChampionAvailability);
        
    }

}
