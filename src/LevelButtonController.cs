/*
 * Sets up a level button's icons for one character and stage from the saved key data. Awake reads
 * this button's level name from ButtonStateControls and subscribes to character changes, which
 * refresh the icons for the saved stage. DelayedLevelChange also calls SetLevelIcon directly when
 * the stage changes. An unlocked level shows its stage panel, stats, crown and number; a locked
 * one shows only the last panel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelButtonController : MonoBehaviour
{

    public List<GameObject> StagePanelsDisabledLast;
    public List<GameObject> OrbInactiveThenActive;
    public List<GameObject> CoinInactiveThenActive;
    public List<GameObject> MarkInactiveThenActive;
    public List<GameObject> TimeInactiveThenActive;
    public GameObject KingCrown;
    public GameObject Number;
    string _levelName;
	// Use this for initialization
	void Awake ()
	{
	    // The level name is the last part of the key built in SetLevelIcon.
	    this._levelName = this.GetComponent<ButtonStateControls>().AccessLevelValue;
        MailBox.Instance.NewCharacterSelected += this.ChangeCharacter;
	}
    void ChangeCharacter(string charname)
    {
        SetLevelIcon(charname, SpeedBlazersSettings.ChosenStage);
    }
    public void SetLevelIcon(string character, string atStage)
    {
        // The lookup key is character, stage and level name joined with no separator, for example
        // "1axle" + "_1sky_" + the level name.
        SpeedBlazersSettings.LevelKeys keys = SpeedBlazersSettings.ObtainKeyInformation(character + atStage + _levelName);
        if (keys.Unlocked == 1)
        {
            //Set the panel
            BaseClasses.SetSingleListActive(this.StagePanelsDisabledLast, SpeedBlazersSettings.GlobalStageNames.ToList().FindIndex(e => e == atStage));
            //Set orbs
            BaseClasses.SetSingleListActive(this.OrbInactiveThenActive, keys.LevelOrbs[2]);
            //Set coins
            BaseClasses.SetSingleListActive(this.CoinInactiveThenActive, keys.LevelCoins[2]);
            //Set marks
            BaseClasses.SetSingleListActive(this.MarkInactiveThenActive, keys.LevelMarks[2]);
            //Set time
            BaseClasses.SetSingleListActive(this.TimeInactiveThenActive, keys.LevelTime);
            //Set king crown
            this.KingCrown.active = keys.LevelKing == 1;
            this.Number.active = true;
        }
        else
        {
            //Set the panel
            BaseClasses.SetSingleListActive(this.StagePanelsDisabledLast, this.StagePanelsDisabledLast.Count - 1);
            //Set orbs
            BaseClasses.SetSingleListActive(this.OrbInactiveThenActive, -1);
            //Set coins
            BaseClasses.SetSingleListActive(this.CoinInactiveThenActive, -1);
            //Set marks
            BaseClasses.SetSingleListActive(this.MarkInactiveThenActive, -1);
            //Set time
            BaseClasses.SetSingleListActive(this.TimeInactiveThenActive, -1);
            //Set king crown
            this.KingCrown.active = false;
            this.Number.active = false;
        }

    }
    

}
