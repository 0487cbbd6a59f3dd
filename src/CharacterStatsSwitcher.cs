/*
 * Shows the stats panel of the chosen character and swaps it, with animation, when another
 * character is selected. Start counts the levels and defers setup by 0.1 seconds; setup fills the
 * level-count numbers, caches each stats object's descendants and subscribes to selection. A
 * selection animates the menu states out, waits DisableDelay, switches the active set and animates
 * back in.
 */
using UnityEngine;

public class CharacterStatsSwitcher : MonoBehaviour
{
	public GameObject[] CharacterStatsByUnlock;
	public StaticNumberVisualizer[] AmmountOfLevelsEndNumbers;
	public IdleMenuState[] AnimationStatesToRun;
	/// <summary>
	/// Level names times stage names, e.g. 5 levels and 4 stages give 20.
	/// </summary>
	int _totalLevels;
		GameObject[][] _characterUnlockChildren =  new GameObject[0][];
		public float DisableDelay = 1f;
		string _currentCharacter = "1axel";

	void Start ()
	{
			Invoke("LateStart",.1f);
			_totalLevels = SpeedBlazersSettings.GlobalLevelNames.Length * SpeedBlazersSettings.GlobalStageNames.Length;
	}

		void LateStart ()
		{
				foreach (var item in AmmountOfLevelsEndNumbers) {
						item.VisualNumber = _totalLevels;
				}

				MailBox.Instance.NewCharacterSelected += AssignVisuals;
				_currentCharacter = SpeedBlazersSettings.ChosenChampion;

				// set gameObjects and states;
				_characterUnlockChildren = new GameObject[CharacterStatsByUnlock.Length][];
				for (int i = 0; i < CharacterStatsByUnlock.Length; i++) {
						_characterUnlockChildren [i] = BaseClasses.SetRecursiveChildren (CharacterStatsByUnlock [i]);			
				}

				// Entry i of CharacterStatsByUnlock belongs to character i, so it needs at least
				// as many entries as GlobalCharacterNames.
				for (int i = 0; i < SpeedBlazersSettings.GlobalCharacterNames.Length; i++) {

					BaseClasses.SetAllActiveStates(_characterUnlockChildren[i],
						SpeedBlazersSettings.ChosenChampion == SpeedBlazersSettings.GlobalCharacterNames[i]);

				}
				CharacterStatsByUnlock = new GameObject[0];	
		}

		void AssignVisuals (string charname)
		{
				// Reselecting the shown character starts no animation.
				if (_currentCharacter == charname) {
						return;
				}

				// step 1: disable.
				for (int i = 0; i < AnimationStatesToRun.Length; i ++) {
						AnimationStatesToRun[i].AnimateOut(AnimationStatesToRun[i].ActiveCamera);
				}

				Invoke("ChangeCharacter",DisableDelay);

				_currentCharacter = charname;		
		}

		void ChangeCharacter ()
		{
			// Reads ChosenChampion when the delay ends, not the name passed to AssignVisuals.
			for (int i = 0; i < SpeedBlazersSettings.GlobalCharacterNames.Length; i++) {			
				BaseClasses.SetAllActiveStates(_characterUnlockChildren[i],
					SpeedBlazersSettings.ChosenChampion == SpeedBlazersSettings.GlobalCharacterNames[i]);			
			}

			for (int i = 0; i < AnimationStatesToRun.Length; i ++) {
					AnimationStatesToRun[i].AnimateIn(AnimationStatesToRun[i].ActiveCamera);
			}
	}

}
