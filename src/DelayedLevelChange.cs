/*
 * Swaps the level menu to a newly selected stage. The outgoing menu and linked states animate out,
 * and after a delay the stage label and every child LevelButtonController are refreshed before
 * everything animates back in. Start reads the saved champion and stage, subscribes to stage and
 * character mailbox events, and calls ChangeLevel directly for the first display. A character
 * change only records the new champion, and the next ChangeLevel uses it.
 */
using UnityEngine;
 
public class DelayedLevelChange : MonoBehaviour
{
    public Sprite[] StageNamesFirstToLast = new Sprite[4];
    public float DelayChangeForAnimation = 1.0f;
    public IdleMenuState[] AnimationStatesToRun;
    private LevelButtonController[] _buttons;
    private string _stage = "_1sky_";
    string _champion = "1axle";
    IdleMenuState _menu;
    
	// Use this for initialization
	void Start ()
	{
	   this._champion = SpeedBlazersSettings.ChosenChampion;
	   this._stage = SpeedBlazersSettings.ChosenStage;
        MailBox.Instance.NewStageSelected += this.StageChangedLevelAnimate;
        MailBox.Instance.NewCharacterSelected += this.ChampChange;
        this.StageChangedLevelAnimate(SpeedBlazersSettings.ChosenStage);
	    this._menu = this.GetComponent<IdleMenuState>();
        this._buttons = this.GetComponentsInChildren<LevelButtonController>();
        ChangeLevel();
	}
    void ChampChange(string charname)
    {
        this._champion = charname;
    }
    void StageChangedLevelAnimate(string stageName)
    {
        if (this._menu == null)
            return;
        // Selecting the stage that is already shown does nothing, so no out-and-in animation runs.
        if (this._stage == stageName)
            return;
        this._stage = stageName;
        for (int i = 0; i < this.AnimationStatesToRun.Length; i++)
        {
            this.AnimationStatesToRun[i].AnimateOut(this.AnimationStatesToRun[i].ActiveCamera);
        }
        this._menu.AnimateOut(this._menu.ActiveCamera);
        // Invoke defers ChangeLevel by DelayChangeForAnimation seconds, giving the out animations
        // time to play before the icons change.
        Invoke("ChangeLevel", this.DelayChangeForAnimation);
    }
    void ChangeLevel()
    {

        for (int i = 0; i < this.StageNamesFirstToLast.Length; i++)
        {
            // Entry i is matched to GlobalStageNames[i], so only the entry for the current stage
            // is enabled; this indexing requires GlobalStageNames to have at least as many entries
            // as StageNamesFirstToLast.
            this.StageNamesFirstToLast[i].enabled = SpeedBlazersSettings.GlobalStageNames[i] == this._stage;
        }
        for (int i = 0; i < this._buttons.Length; i++)
        {
            this._buttons[i].SetLevelIcon(this._champion, this._stage);
        }

        for (int i = 0; i < this.AnimationStatesToRun.Length; i++)
        {
            this.AnimationStatesToRun[i].AnimateIn(this.AnimationStatesToRun[i].ActiveCamera);
        }
        this._menu.AnimateIn(this._menu.ActiveCamera);
    }
}
