/*
 * Keeps one music and sound player alive across scenes. Awake removes extra copies and adds three
 * AudioSources whose mute state comes from PlayerPrefs. The static members use those sources
 * directly, so Awake must have run first. Each scene load picks a track from the scene name.
 */
using UnityEngine;
using System.Linq;

public partial class AudioGameMaster : MonoBehaviour {
    private const string PlayerPrefsMuteMusic = "mute_music";
    private const string PlayerPrefsMuteSfx = "mute_sfx";
    public const float MaximumMusicVolume = 0.35f;
    public const float MaximumSFXVolume = 1;

    private static AudioGameMaster _instance;

    private static AudioSource _musicSource;

    private static AudioSource _sfxSource;

    private static AudioSource _loopSource;



    private GameObject _gameObject;

    private AudioClip _clip;

	public float FadeInTime = 1;
	public float FadeOutTime = 1;

	public AudioClip StartGameMusic;
	public AudioClip EndGameMusic;
	public AudioClip MainMenuMusic;
	public AudioClip[] NormalLevelMusicSkyToEnd;

	private AudioClip _gameMusic;
	private bool _isGameMusic;

    /// <summary>
    /// Returns the scene's existing instance, or loads the named resource prefab and instantiates
    /// it; the new object's Awake then sets up the sources.
    /// </summary>
    public static AudioGameMaster Instance
    {
        get {
            if (_instance == null) {
                _instance = (AudioGameMaster)FindObjectOfType(typeof(AudioGameMaster));
                if (_instance == null) {
                    var resource = (GameObject)Resources.Load("--DONT DESTROY ON LOAD--");
                    resource = BaseClasses.CreateObjectInherited(resource, "--DONT DESTROY ON LOAD--", null, Vector3.zero, Vector3.one, Quaternion.identity);

                    _instance = resource.GetComponent<AudioGameMaster>();
                }//end if

                return _instance;
            }//end if

            return _instance;
        }
    }

    //Is Music Muted?
    public static bool MutedMusic {
        // Reads the saved flag each time, with unmuted (0) as the default; the setter mutes the
        // live source and saves 1 or 0.
        get { return PlayerPrefs.GetInt(PlayerPrefsMuteMusic, 0) == 1; }
        set {
            _musicSource.mute = value;
            var mute = value ? 1 : 0;
            PlayerPrefs.SetInt(PlayerPrefsMuteMusic, mute);
        }
    }

    //Is Sound Effects Muted?
    public static bool MutedSfx
    {
        get { return PlayerPrefs.GetInt(PlayerPrefsMuteSfx, 0) == 1; }
        // One flag covers both effect sources.
        set {
            var mute = value ? 1 : 0;
            _loopSource.mute = value;
            _sfxSource.mute = value;
            PlayerPrefs.SetInt(PlayerPrefsMuteSfx, mute);
        }
    }

    //Keeps a looping sound effect playing
    public static void ContinueSfxLoop(AudioClip sound)
    {
        // Volume and clip are reset on every call, but Play only starts when the source is idle,
        // so calling this each frame keeps the loop running without restarting it.
        _loopSource.volume = 1;
        _loopSource.clip = sound;

        if (_loopSource.isPlaying) return;

        _loopSource.Play();
    }

    //Silences the looping sound effect
    public static void StopSfxLoop()
    {
        // The loop keeps playing silently; the next ContinueSfxLoop call brings it back to full
        // volume.
        _loopSource.volume = 0;
    }

    //Plays a single sound effect
    public static void PlaySoundEffect(AudioClip sound)
    {
        if (sound != null)
            _sfxSource.PlayOneShot(sound);
    }


    // Use this for initialization
    void Awake() {
        // The count includes this object, so any copy beyond the first removes itself before it
        // adds sources.
        if (FindObjectsOfType(typeof (AudioGameMaster)).Length > 1) {
            Destroy(gameObject);
            return;
        }//end 
        
        _gameObject = gameObject;
        DontDestroyOnLoad(_gameObject);
        _musicSource = _gameObject.AddComponent<AudioSource>();
        _musicSource.volume = MaximumMusicVolume;
        _musicSource.loop = true;
        _musicSource.bypassEffects = true;
        _musicSource.playOnAwake = false;

        _sfxSource = _gameObject.AddComponent<AudioSource>();
        _sfxSource.volume = MaximumSFXVolume;
        _sfxSource.loop = true;
        _sfxSource.bypassEffects = true;
        _sfxSource.playOnAwake = false;

        _loopSource = _gameObject.AddComponent<AudioSource>();
        _loopSource.volume = MaximumSFXVolume;
        _loopSource.loop = true;
        _loopSource.bypassEffects = true;
        _loopSource.playOnAwake = false;



        _musicSource.mute = MutedMusic;
        _sfxSource.mute = MutedSfx;
        _loopSource.mute = MutedSfx;


        
        // Runs the scene-based track choice once at startup as well as on later loads.
        OnLevelWasLoaded();
    }

    private void OnLevelWasLoaded()
    {
        StopSfxLoop();

		// Index of the first stage name contained in the scene name. It indexes
		// NormalLevelMusicSkyToEnd, so both lists must share the same order; e.g. a match on the
		// third stage name picks the third clip.
		var index = SpeedBlazersSettings.GlobalStageNames.ToList().FindIndex (e => GuiSplashScreen.CurrentLevelName.Contains(e));
		
		if (index != -1) {
			_gameMusic = NormalLevelMusicSkyToEnd[index];
			_isGameMusic = true;
		} else {
			switch (GuiSplashScreen.CurrentLevelName) {
				case "Main_Menu_IOS_LITE":
				case "Main_Menu_Android_LITE":
				case "Main_Menu_IOS":
				case "Main_Menu_Android":
					_gameMusic = MainMenuMusic;
					_isGameMusic = false;
					break;
				case "tutorial":
					_gameMusic = NormalLevelMusicSkyToEnd[0];
					_isGameMusic = true;
					break;
				default:
					// Any scene that is neither a stage, a main menu nor the tutorial stops here
					// with an exception.
					throw new System.Exception("There is no level music with that level name" + GuiSplashScreen.CurrentLevelName);
			}//end switch
		}//end if

		// For levels, StartGameMusic plays first while _gameMusic waits for
		// SwitchMusicTrackSmoothly; menus play their own track directly.
		_musicSource.clip = _isGameMusic ? StartGameMusic : _gameMusic;
        _clip = _musicSource.clip;        
		_musicSource.Play();
    }
}
