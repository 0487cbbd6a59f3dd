using UnityEngine;
using System.Collections;

/// <summary>
/// plays an animation that tells the player how to play the game, it should only activate is the ftue stuff is on
/// performs checks to ensure tht the instructions are delayed if in the watching vids or tournment section
/// </summary>
public class FadeInAchievement : MonoBehaviour 
{
	//forces the check mechanism to run, debug only
	public bool Run;
	//Tells the script whether to fade in the bottom boolean set corresponding to the checks bool[] array
	public bool[] Checks = new bool[3];
	//the material animators that contain all the screen achievements
	public MaterialAnimator[] AnimateMaterials = new MaterialAnimator[3];
	//the panel images that hold all the animations
	public MeshRenderer[] AnimatePanels = new MeshRenderer[3];
	//the people that make up the panel display actions mnemonic
	public MeshRenderer[] AnimatePeople = new MeshRenderer[3];
	//the child items that are the same between the 3 animation sets and never down differently, perform simple faded in and out
	public MeshRenderer[] AnimateGeneric = new MeshRenderer[0];
	//the camera we use to display all the achievement objects, should be orthographic on layer "2D"
    public Camera ThisCamera;
	//the color we are using to fade all the achievements, this gets called many times so we want to set its memory so we can reuse it for any minor usages 
	private static readonly Color noColor = new Color(1, 1, 1, 0);
	//how long in seconds the achievements take to go from invisible to usable, we fade in all the items together using the one custom renderer
	public float AnimateOverTime = 1;
	//how long to wait before displaying the exit key as enabled
	public float WaitTime = 3;
	//if this is on then the player can click to remove the escape sequence
	private bool _isReadyToExit;
	//if the achievements are currently running, we shouldnt run them multiple times
	private bool _isRunning;
	//check final index in the boolean array of activations
	private bool _lastInArray;
	//the ammunition package that control input for our game, put here for easy setting off and on between courses
	private BasicCameraInput[] _inputs;
	//setup the inputs when the game initially starts
	private void Start()
	{
		//assign the press for input events
        InputEvents.Instance.FingerPress += ContinueFromAchievement;
		// Each animator gets AnimateOverTime as its duration and fades to fully shown.
		foreach (MaterialAnimator materialAnimator in AnimateMaterials)
		{
			//cache the time periods for the animations before we turn them on
			materialAnimator.MaterialAnimation.OverTime = AnimateOverTime;
			materialAnimator.MaterialAnimation.ToAlpha = 1;
		}
		//fade the panels out of view gradually
		foreach (var mesh in AnimatePanels)
		{
			// The panels start fading out at once, so they are invisible before any unlock is
			// shown.
			iTween.ColorTo(mesh.gameObject, noColor, AnimateOverTime);
		}
		//push the animated people into invisibility
		foreach (var mesh in AnimatePeople)
		{
			// People and generic items are made transparent at once; _lastInArray is still false
			// here, so the generic items are always hidden.
			mesh.material.SetColor("_Color", noColor);
		}
		//the generic items are only faded when this is not the last display in the array
		if (!_lastInArray)
		{
			//fade any button graphics we override iin the material animator (which do not change between the various display arrays)
			foreach (var mesh in AnimateGeneric)
			{
				mesh.material.SetColor("_Color", noColor);
			}
		}
		//check the unlock flags stored in the settings
		DoCheck(SpeedBlazersSettings.ShowUnlockScreen);
	}
	/// <summary>
	/// performs the conditions which run if there is an unlocked feature the player doesnt know about yet
	/// </summary>
	/// <param name="onBools">true or false value</param>
	private void DoCheck(bool[] onBools)
	{
		//if there is already an achievement being displayed we should not call the display code
		if (_isRunning || onBools == null)
		{
			// Only one announcement runs at a time; this flag is cleared only when the player taps
			// to continue. Null flags: one has been shown this run.
			return;
		}
		// Several true flags each schedule a panel after 3 seconds; a true last flag also sets
		// _lastInArray.
		for (int i = 0; i < onBools.Length; i++)
		{
			//if the unlock is true, display and pause input
			if (onBools[i])
			{
				//just retrieve a null if we cant get casting to array
                _inputs = FindObjectsOfType(typeof(BasicCameraInput)) as BasicCameraInput[];
				//iterate through all the inputs in array
				foreach (BasicCameraInput input1 in _inputs)
				{
					//disable them all
					input1.enabled = false;
				}
				//delay the showing of the achievement.
                RunMethodMaster.Instance.RunFunctionAfterDelay(3, StartAchievementPanel, i, false);
				//tells the script that  this is the last animation we have to worry about to handle generic items
				_lastInArray = i == onBools.Length - 1;
				//this code is now running
				_isRunning = true;
			}
			else
			{
				//turn of the items so they dont poke through
				AnimatePanels[i].gameObject.active = false;
				// Unlocks that are not shown have their panel and person hidden so they do not
				// show through the active one.
				AnimatePeople[i].gameObject.active = false;
			}
			
		}
	}
	/// <summary>
	/// starts the achievement for the timeline desired
	/// </summary>
	/// <param name="i"></param>
	private void StartAchievementPanel(int i)
	{
		//find the panels at the array position 
		Hashtable ht = iTween.Hash("from", noColor, "to", Color.white, "time", AnimateOverTime, "easetype", iTween.EaseType.linear, "onupdate", "FadeTo");
		//change the colors from noColor (invisible alpha) to visible, for all items
		iTween.ValueTo(gameObject, ht);
		//turn on the material animation, and panel in the current display
		AnimatePanels[i].gameObject.active = true;
		// Only the chosen index is activated, but every panel gets a fade-in below.
		AnimatePeople[i].gameObject.active = true;
		//instantiate the camera
		ThisCamera.enabled = true;
		foreach (MaterialAnimator materialAnimator in AnimateMaterials)
		{
			materialAnimator.AnimateIn();
		}
		//slide the panel into view
		foreach (MeshRenderer mesh in AnimatePanels)
		{
			//fade in the panel
			iTween.ColorTo(mesh.gameObject, new Color(1, 1, 1, 1), AnimateOverTime);
		}
		//assign a delay for when the player can exit the achievement prompt
		RunMethodMaster.Instance.RunFunctionAfterDelay(WaitTime, EnableExit, false);
	}
	//sets the color we apply to the animations
	private void FadeTo(Color color)
    {
		// Called each tween step with the current color for the people and, unless this is the
		// last entry, the generic items.
		foreach (var meshRenderer in AnimatePeople)
		{
			meshRenderer.material.SetColor("_Color", color);
		}
		//generic meaning, we dont do this for all of the structures, sadly. at the moment
		if (_lastInArray)
		{
			return;
		}
		//we all generic animations in the panel
		foreach (var meshRenderer in AnimateGeneric)
		{
			meshRenderer.material.SetColor("_Color", color);
		}
    }
	/// <summary>
	/// Normally this won't be run, we only need this during the initial creation of the ftue, which will run this automatically on start
	/// </summary>
	private void Update()
	{
		// Lets DoCheck be run from the inspector with the Checks flags; the flag resets so it runs
		// once.
		if (!Run)
		{
			return;
		}
		Run = false;
		DoCheck(Checks);
	}
	/// <summary>
	/// Stops the achievement playing for a certain time, since those animations get checked after they get cueued off page
	/// </summary>
	private void EnableExit()
	{
		// Taps are ignored until WaitTime has passed after the panel starts.
		_isReadyToExit = true;
	}
	/// <summary>
	/// the method we call from the input, which represents a generic tap anywhere on the screen that tells the achievement it iss
	/// okay to exit the achievement sequence
	/// </summary>
	/// <param name="value"></param>
	/// <param name="othervalue"></param>
    private void ContinueFromAchievement(int value, Vector2 othervalue)
    {
		//the tap needs to be after the earliest stage in time for the achievement
        if (!_isReadyToExit || !_isRunning)
        {
            // A tap needs both the wait to be over and an announcement running.
            return;
        }
		//ends the run function
		_isRunning = false;
		//set the hash table for color animation back to on
		Hashtable ht = iTween.Hash("from", Color.white, "to", noColor, "time", AnimateOverTime, "easetype", iTween.EaseType.linear, "onupdate", "FadeTo", "oncomplete", "TurnOffCamera");
		//turn the objects back to non viable form
		iTween.ValueTo(gameObject, ht);
		//restart the control input on the cameras (basically the menu years)
		foreach (var input1 in _inputs)
		{
			// _inputs is set only when DoCheck found a true flag, which _isRunning also needs, so
			// it is filled here.
			input1.enabled = true;
		}
		//animate back out, and turn off the camera for the custom layer
		foreach (MaterialAnimator materialAnimator in AnimateMaterials)
		{
			materialAnimator.AnimateOut();
		}
		foreach (MeshRenderer mesh in AnimatePanels)
		{
			iTween.ColorTo(mesh.gameObject, noColor, AnimateOverTime);
		}
       
    }
	//stops the display code from running
	private void TurnOffCamera()
	{
		//disable the ui camera
		ThisCamera.enabled = false;
		//ensure the achievement prompt doesnt pop up 3 times in the one playthrough, to use again it has to be quit and restart
		SpeedBlazersSettings.ShowUnlockScreen = null;
	}
}
