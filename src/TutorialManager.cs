/*
 * Runs tutorial stages, where each stage is a list of hint slides shown one at a time with a
 * character image and a small or large speech bubble. BeginTutorialGeneric swaps the scene cameras
 * for TutorialCamera, disables the stage's entry in DisabledComponents and shows the first slide.
 * Finger releases call NextScene, which only acts after a real-time delay, to step through the
 * slides. After the last slide it re-enables the component, tells MailBox the stage exited,
 * advances TutorialState and restores the cameras. Later stages start from MailBox events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class TutorialManager : MonoBehaviour
{
    [Serializable]
    public class IdleStateList
    {
        public IdleMenuState[] AnimationStates;
    }
    /// <summary>
    /// Indexed by TutorialState; each entry holds that stage's slides in display order.
    /// </summary>
    public IdleStateList[] HintTexts;
    public MaterialAnimator[] MaterialAnimationScripts;

    /// <summary>
    /// Indexed by TutorialState: the component disabled while that stage runs and re-enabled when
    /// it ends. Entry 0 becomes the start camera's BasicCameraInput. Entries from 1 up become the
    /// player's PlayerControls.
    /// </summary>
    public List<MonoBehaviour> DisabledComponents;
    public IdleMenuState TrixieImage;
    public IdleMenuState SmallSpeechBubble;
    public IdleMenuState SmallSpeechQuickSwitch;

    public IdleMenuState LargeSpeechBubble;
    public IdleMenuState LargeSpeechQuickSwitch;

    public int TutorialState = 1;
    public float InitialAllowContinueAfterSeconds = 2.5f;
    public float FollowingContinueAllowAfterSeconds = 1;

    int _textIndex;
    bool _canContinue;
    /// <summary>
    /// True while a stage is showing. AssignTutorialScreen ignores requests until NextScene clears
    /// it, and those requests are dropped, not queued.
    /// </summary>
    private bool _inTutorial;

    public List<Camera> SwitchOffCameras = new List<Camera>();
    public Camera TutorialCamera;
    private bool[] _switchCameraState;

    [Serializable]
    public class TaggedTutorialObjects
    {
        public GameObject[] TaggedObjects;
        public List<IdleMenuState> TheirIdles = new List<IdleMenuState>();

        public int Count
        {
            get { return TheirIdles.Count; }
        }
    }

    public TaggedTutorialObjects[] AllTaggedObjects;

    void Awake()
    {
        _inTutorial = true;
        if (DisabledComponents[TutorialState] != null)
        {
            DisabledComponents[TutorialState].enabled = false;
        }
        MailBox.Instance.GameRaceBegins += PlayerAnnouncedSecondTutorial;
        MailBox.Instance.AssignPlayerControls += AssignPlayerControls;
        MailBox.Instance.NewTutuorialEntered += AssignTutorialScreen;
    }

    void OnEnable()
    {
        InputEvents.Instance.FingerRelease += ContinueGestureDone;
    }

    void OnDisable()
    {
        InputEvents.Instance.FingerRelease -= ContinueGestureDone;
    }

    public void InitiateFromLanguageChange()
    {
        // Repeats the hide-everything part of Start without collecting cameras again, then
        // restarts the current stage two seconds later.
        DisabledComponents[0] = GameObject.FindGameObjectWithTag("StartCamera").GetComponent<BasicCameraInput>();
        DisabledComponents[0].enabled = false;

        foreach (
            var state in
                HintTexts.SelectMany(hintText => hintText.AnimationStates))
        {
            state.AnimateOut(state.ActiveCamera);
        }

        foreach (
            var animatorScript in
                MaterialAnimationScripts)
        {
            animatorScript.AnimateOut();
        }

        SmallSpeechBubble.AnimateOut(SmallSpeechBubble.ActiveCamera);
        LargeSpeechBubble.AnimateOut(LargeSpeechBubble.ActiveCamera);
        TrixieImage.AnimateOut(TrixieImage.ActiveCamera);

        Invoke("BeginTutorialGeneric", 2f);
    }

    // Use this for initialization
    void Start()
    {

        // Keeps every camera except those carrying CameraControls, GuiSplashScreen or
        // TutorialManager; these are the cameras switched off while a stage shows.
        SwitchOffCameras.Clear();
        //Toggle through the cameras from the other scene
        foreach (
            var activeCamera in
                (from Camera o in FindObjectsOfType(typeof(Camera))
                    where o.GetComponent<CameraControls>() == null
                    where o.GetComponent<GuiSplashScreen>() == null
                    where o.GetComponent<TutorialManager>() == null
                    select o))
        {
            SwitchOffCameras.Add(activeCamera);
        }

        // Stores which cameras were enabled, for TutorialCameraSwitch(true) to set them back.
        _switchCameraState = new bool[SwitchOffCameras.Count];

        // Needs an object tagged StartCamera with a BasicCameraInput. That input stays off until
        // stage 0 ends.
        DisabledComponents[0] = GameObject.FindGameObjectWithTag("StartCamera").GetComponent<BasicCameraInput>();
        DisabledComponents[0].enabled = false;

        foreach (
            var state in
                HintTexts.SelectMany(hintText => hintText.AnimationStates))
        {
            state.AnimateOut(state.ActiveCamera);
        }

        foreach (
            var animatorScript in
                MaterialAnimationScripts)
        {
            animatorScript.AnimateOut();
        }

        SmallSpeechBubble.AnimateOut(SmallSpeechBubble.ActiveCamera);
        LargeSpeechBubble.AnimateOut(LargeSpeechBubble.ActiveCamera);
        TrixieImage.AnimateOut(TrixieImage.ActiveCamera);

        Invoke("BeginTutorialGeneric", 2f);
    }

    /// <summary>
    /// False saves which cameras are enabled, disables them and turns TutorialCamera on. True
    /// restores the saved states and turns TutorialCamera off. Each false call overwrites the saved
    /// states, so calls pair as false then true.
    /// </summary>
    void TutorialCameraSwitch(bool toState)
    {
        if (toState)
        {
            Debug.Log("Enter Tut Switch");
            for (int i = 0; i < SwitchOffCameras.Count; i++)
            {
                Debug.Log("Enter Tut Switch" + i);
                SwitchOffCameras[i].enabled = _switchCameraState[i];
            }

            TutorialCamera.enabled = false;

        }
        else
        {
            for (int i = 0; i < SwitchOffCameras.Count; i++)
            {
                if (SwitchOffCameras[i].enabled)
                {
                    _switchCameraState[i] = true;
                    SwitchOffCameras[i].enabled = false;
                }
                else
                {
                    _switchCameraState[i] = false;
                }
            }

            TutorialCamera.enabled = true;
        }
    }

    void BeginTutorialGeneric()
    {
        TutorialCamera.cullingMask |= 1 << LayerMask.NameToLayer("Default");

        TutorialCameraSwitch(false);
        _inTutorial = true;

        _textIndex = 0;

        MailBox.Instance.InvokeNewTutorialAnnounced(TutorialState);
        // Shows slide 0 of the current stage. Whether that slide carries UseLargeSpeechBubble
        // decides which bubble appears below.
        HintTexts[TutorialState].AnimationStates[_textIndex].AnimateIn(HintTexts[TutorialState].AnimationStates[_textIndex].ActiveCamera);
        DisabledComponents[TutorialState].enabled = false;


        foreach (
            var animatorScript in MaterialAnimationScripts)
        {
            animatorScript.AnimateIn();
        }

        if (HintTexts[TutorialState].AnimationStates[_textIndex].GetComponent<UseLargeSpeechBubble>() != null)
        {
            LargeSpeechBubble.AnimateIn(LargeSpeechBubble.ActiveCamera);
        }
        else
        {
            SmallSpeechBubble.AnimateIn(SmallSpeechBubble.ActiveCamera);
        }
        TrixieImage.AnimateIn(TrixieImage.ActiveCamera);

        // Taps are ignored until this real-time delay ends and sets _canContinue.
        StartCoroutine(DelayForSeconds(InitialAllowContinueAfterSeconds));
    }

    void AssignTutorialScreen(int tutorialStage)
    {
        if (_inTutorial) return;
        TutorialState = tutorialStage;
        BeginTutorialGeneric();
    }
    void AssignPlayerControls(Transform player)
    {
        DisabledComponents[1] = player.GetComponent<PlayerControls>();
        // Copies the player's controls into every entry from 1 to the end, so every stage but 0
        // disables the same component. With Count 4, entries 1, 2 and 3 all point to it. The
        // do-while writes index 1 before checking, so Count must be at least 2.
        int index = 1;
        do
        {
            DisabledComponents[index] = DisabledComponents[1];
            index++;
        }
        while (index != DisabledComponents.Count);

        player.gameObject.AddComponent<PlayerImmunity>();
    }
    void PlayerAnnouncedSecondTutorial()
    {
        // Always restarts at stage 1, without the _inTutorial check made in AssignTutorialScreen.
        TutorialState = 1;
        Invoke("BeginTutorialGeneric", 0.1f);
    }

    void ContinueGestureDone(int finger, Vector2 position)
    {
        if (_canContinue)
        {
            NextScene();
        }
    }

    void NextScene()
    {
        Debug.Log("DID I GET HERE");
        _textIndex++;
        // Cleared on each advance so a second tap cannot skip a slide before the next delay ends.
        _canContinue = false;

        // With 3 slides, taps take the index to 1, then 2; the third tap makes it 3, which equals
        // the length and ends the stage.
        if (_textIndex != HintTexts[TutorialState].AnimationStates.Length)
        {
            HintTexts[TutorialState].AnimationStates[_textIndex].AnimateIn(
                HintTexts[TutorialState].AnimationStates[_textIndex].ActiveCamera);

            HintTexts[TutorialState].AnimationStates[_textIndex - 1].AnimateOut(
                HintTexts[TutorialState].AnimationStates[_textIndex - 1].ActiveCamera);

            StartCoroutine(DelayForSeconds(FollowingContinueAllowAfterSeconds));

            // The quick-switch bubbles change only when bubble size differs between the previous
            // and the new slide.
            if (HintTexts[TutorialState].AnimationStates[_textIndex]
                .GetComponent<UseLargeSpeechBubble>() != null)
            {
                if (HintTexts[TutorialState].AnimationStates[_textIndex - 1]
                    .GetComponent<UseLargeSpeechBubble>() == null)
                {
                    LargeSpeechQuickSwitch.AnimateIn(LargeSpeechQuickSwitch.ActiveCamera);
                    SmallSpeechQuickSwitch.AnimateOut(SmallSpeechQuickSwitch.ActiveCamera);
                }
            }
            else
            {
                if (HintTexts[TutorialState].AnimationStates[_textIndex - 1]
                    .GetComponent<UseLargeSpeechBubble>() != null)
                {
                    Debug.Log("NEXT SCENE OUT");
                    LargeSpeechQuickSwitch.AnimateOut(LargeSpeechQuickSwitch.ActiveCamera);
                    SmallSpeechQuickSwitch.AnimateIn(SmallSpeechQuickSwitch.ActiveCamera);
                }
            }
        }
        else
        {
            // Stage 11 ends by loading the main menu scene and skips all the clean-up below.
            if (TutorialState == 11)
            {
                GuiSplashScreen.Instance.StartNewLevelLoad("Main_Menu_Android");
                return;
            }

            // The predicate ignores the animator itself, so this hides all of them unless the
            // stage is 0, in which case it hides none.
            foreach (
                var animatorScript in
                    MaterialAnimationScripts.Where(animator => TutorialState != 0))
            {
                animatorScript.AnimateOut();
            }

            if (HintTexts[TutorialState].AnimationStates[_textIndex - 1]
                    .GetComponent<UseLargeSpeechBubble>() !=
                null)
            {
                LargeSpeechBubble.AnimateOut(LargeSpeechBubble.ActiveCamera);
            }
            else
            {
                SmallSpeechBubble.AnimateOut(SmallSpeechBubble.ActiveCamera);
            }


            TrixieImage.AnimateOut(TrixieImage.ActiveCamera);

            HintTexts[TutorialState].AnimationStates[_textIndex - 1].AnimateOut(
                HintTexts[TutorialState].AnimationStates[_textIndex - 1].ActiveCamera);

            if (DisabledComponents[TutorialState] != null)
            {
                DisabledComponents[TutorialState].enabled = true;
            }

            _textIndex = 0;

            MailBox.Instance.InvokeNewTutorialExited(TutorialState);
            // Incremented after the exit message, so listeners receive the stage that just ended.
            // A later BeginTutorialGeneric that does not set TutorialState shows the following
            // stage.
            TutorialState++;
            _inTutorial = false;
            TutorialCameraSwitch(true);
            Debug.Log("Tutorial scene ended");
        }
    }

    IEnumerator DelayForSeconds(float delay)
    {
        // Turns the delay into a deadline on the real-time clock, so a Time.timeScale of zero does
        // not stall it. Called at 10.0 with 2.5, it waits until 12.5.
        delay = Time.realtimeSinceStartup + delay;
        while (delay > Time.realtimeSinceStartup)
        {
            yield return null;
        }
        _canContinue = true;
    }
}
