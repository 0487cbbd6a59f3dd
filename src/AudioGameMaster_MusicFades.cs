/*
 * Tweens the music volume with iTween for fade-in, fade-out and a smooth track switch. iTween
 * calls DoAudioVolumeChange on each step and MusicTrackSwitch at the end, by name on _gameObject,
 * so those names must stay. ignoretimescale keeps the fades running while time is paused.
 */
using UnityEngine;

public partial class AudioGameMaster
{

    //Fade In the Audio
	public void FadeAudioIn()
	{
		iTween.ValueTo(_gameObject, iTween.Hash("from", 0,
            "to", MaximumMusicVolume, "time", FadeInTime, "easetype", iTween.EaseType.easeInSine,
			"onupdate", "DoAudioVolumeChange", "ignoretimescale", true));
	}
    //Fades out the Audio
	public void FadeAudioOut()
	{
		iTween.ValueTo(_gameObject, iTween.Hash("from", MaximumMusicVolume,
			"to", 0, "time", FadeOutTime, "easetype", iTween.EaseType.easeOutSine,
			"onupdate", "DoAudioVolumeChange", "ignoretimescale", true));
	}

    //Changes tracks smoothly no clicking!!!
    public void SwitchMusicTrackSmoothly(AudioClip to)
    {
        // A null track falls back to the current level's music; the swap happens in
        // MusicTrackSwitch once the fade-out completes.
        _clip = to ?? _gameMusic;
        
        iTween.ValueTo(_gameObject, iTween.Hash("from", MaximumMusicVolume,
          "to", 0, "time", FadeOutTime, "easetype", iTween.EaseType.easeInSine,
          "onupdate", "DoAudioVolumeChange", "ignoretimescale", true, "oncomplete", "MusicTrackSwitch"));
    }

    //Switch Track
    private void MusicTrackSwitch()
    {
        _musicSource.clip = _clip;
        _musicSource.Play();

        iTween.ValueTo(_gameObject, iTween.Hash("from", 0,
            "to", MaximumMusicVolume, "time", FadeInTime, "easetype", iTween.EaseType.easeOutSine,
            "onupdate", "DoAudioVolumeChange", "ignoretimescale", true));
    }

    //Shared Method
    //Changes Audio Level Over time
    private void DoAudioVolumeChange(float toValue)
    {
        _musicSource.volume = toValue;
    }
}
