/*
 * Greys out menu buttons whose character or stage is marked unavailable. Start schedules SetStates
 * two seconds later through RunMethodMaster. SetStates looks up each child button's value first
 * among the character names, then among the stage names, and tints its material with DisabledColor
 * if the matching flag in StageChampionAvailability is false. Buttons matching neither list are
 * left alone.
 */
using System.Linq;
using UnityEngine;

public class MenuButtonDisabler : MonoBehaviour
{
    public Color DisabledColor = Color.gray;
    ButtonStateControls[] _buttons;
    bool[] _availability;
    int _index;
	// Use this for initialization
	void Start ()
	{
        RunMethodMaster.Instance.RunFunctionAfterDelay(2.0f, SetStates, false);
	}
    void SetStates()
    {
	    this._buttons = this.GetComponentsInChildren<ButtonStateControls>();
        this._availability = SpeedBlazersSettings.StageChampionAvailability;
        for (int i = 0; i < this._buttons.Length; i++)
        {
            //Figure out if its a character button or a stage button
            this._index = SpeedBlazersSettings.GlobalCharacterNames.ToList().FindIndex(e => e == this._buttons[i].AccessLevelValue);
            if (this._index != -1)
            {
                if (!this._availability[this._index])
                {
                    this._buttons[i].GetComponent<MeshRenderer>().material.color = this.DisabledColor;
                }
                // A value found among the character names is never checked against the stage
                // names.
                continue;
            }
            // A stage's position in GlobalStageNames indexes the same availability array that
            // character positions use.
            this._index = SpeedBlazersSettings.GlobalStageNames.ToList().FindIndex(e => e == this._buttons[i].AccessLevelValue);
            if (this._index == -1) continue;
            if (!this._availability[this._index])
            {
                this._buttons[i].GetComponent<MeshRenderer>().material.color = this.DisabledColor;
            }
        }
    }
}
