/*
 * Bridges EasyButton touch events to game actions for a jump or super button, and switches the
 * EasyButton on and off as game state changes. It subscribes to MailBox and EasyButton events in
 * OnEnable and removes them in OnDisable and OnDestroy. The jump button is turned on by start,
 * leaving configuration, unpausing and tutorial exits. It is turned off by entering configuration,
 * pausing, tutorial entry and the local player's race end. The super button follows power-bar and
 * super-inactive announcements for the local player. inSuper remembers whether super was
 * available, so it can be restored after a pause or tutorial.
 */
using UnityEngine;

public class EasyTouchInGameButton : MonoBehaviour {

    /// <summary>
    /// Overwritten with this component's own GameObject in OnEnable, so an Inspector value does not
    /// survive.
    /// </summary>
    public GameObject parent;

    private EasyButton parentButton;

    /// <summary>
    /// A separate enum from InGameButton.ButtonActionsType, with only the two actions this
    /// component handles.
    /// </summary>
    public enum ButtonActionsType
    {
        JumpButton,
        SuperButton
    }

    public ButtonActionsType DoAction;

    /// <summary>
    /// Set and cleared only for announcements naming the local player, and read when re-enabling
    /// super after a pause or tutorial.
    /// </summary>
    private bool inSuper = false;
    private bool inTutorial = false;


    void OnEnable()
    {
        parent = gameObject;
        parentButton = parent.GetComponent<EasyButton>();
        EasyButton.On_ButtonDown += MyButtonPressed;
        EasyButton.On_ButtonUp += MyButtonReleased;
        MailBox.Instance.StartButtonPressed += EnableMe;
        MailBox.Instance.ExitedConfiguration += EnableMe;
        MailBox.Instance.EnteredConfiguration += DisableMe;
        // Two handlers share this event: EnableSuper switches the button on, and SuperOn records
        // that super is available.
        MailBox.Instance.AnnouncePowerBarFull += EnableSuper;
        MailBox.Instance.AnnouncePowerBarFull += SuperOn;
        MailBox.Instance.AnnounceSuperInactive += DisableSuper;
        MailBox.Instance.AnnounceSuperInactive += SuperOff;
        MailBox.Instance.PausedGame += IsPaused;
        MailBox.Instance.RacerEndGame += RaceEnd;
        MailBox.Instance.NewTutorialAnnounced += TutorialEnter;
        MailBox.Instance.NewTutorialExited += TutorialExit;

        // Starts with the button off: a jump button waits for StartButtonPressed or
        // ExitedConfiguration, and a super button waits for AnnouncePowerBarFull.
        DisableMe();
        DisableSuper(PlayerControls.PlayerName);
    }

    void OnDisable()
    {
        EasyButton.On_ButtonDown -= MyButtonPressed;
        EasyButton.On_ButtonUp -= MyButtonReleased;
        MailBox.Instance.StartButtonPressed -= EnableMe;
        MailBox.Instance.AnnouncePowerBarFull -= SuperOn;
        MailBox.Instance.AnnouncePowerBarFull -= EnableSuper;
        MailBox.Instance.AnnounceSuperInactive -= DisableSuper;
        MailBox.Instance.AnnounceSuperInactive -= SuperOff;
        MailBox.Instance.PausedGame -= IsPaused;
        MailBox.Instance.RacerEndGame -= RaceEnd;
        MailBox.Instance.EnteredConfiguration -= DisableMe;
        MailBox.Instance.ExitedConfiguration -= EnableMe;
        MailBox.Instance.NewTutorialAnnounced -= TutorialEnter;
        MailBox.Instance.NewTutorialExited -= TutorialExit;
    }

    /// <summary>
    /// Repeats the OnDisable removals. Removing a handler that is no longer attached leaves the
    /// event unchanged.
    /// </summary>
    void OnDestroy()
    {
        EasyButton.On_ButtonDown -= MyButtonPressed;
        EasyButton.On_ButtonUp -= MyButtonReleased;
        MailBox.Instance.StartButtonPressed -= EnableMe;
        MailBox.Instance.AnnouncePowerBarFull -= SuperOn;
        MailBox.Instance.AnnouncePowerBarFull -= EnableSuper;
        MailBox.Instance.AnnounceSuperInactive -= DisableSuper;
        MailBox.Instance.AnnounceSuperInactive -= SuperOff;
        MailBox.Instance.PausedGame -= IsPaused;
        MailBox.Instance.RacerEndGame -= RaceEnd;
        MailBox.Instance.EnteredConfiguration -= DisableMe;
        MailBox.Instance.ExitedConfiguration -= EnableMe;
        MailBox.Instance.NewTutorialAnnounced -= TutorialEnter;
        MailBox.Instance.NewTutorialExited -= TutorialExit;
    }

    public void TutorialEnter(int tutorial) {
        DisableMe();
        DisableSuper(PlayerControls.PlayerName);
    }

    /// <summary>
    /// Tutorial id 0 leaves the buttons off; other ids restore jump, and super too if it was
    /// available.
    /// </summary>
    public void TutorialExit(int tutorial) {
        if (tutorial != 0) {
            EnableMe();
            if (inSuper) {
                EnableSuper(PlayerControls.PlayerName);
            }
        }
    }

    /// <summary>
    /// Matches by the collider's object name against the local player's name.
    /// </summary>
    void RaceEnd(Collider who)
    {
        if(who.name == PlayerControls.PlayerName)
        {
            DisableMe();
            DisableSuper(PlayerControls.PlayerName);
        }
    }

    void IsPaused(bool isPaused)
    {
        if (isPaused)
        {
            DisableMe();
            DisableSuper(PlayerControls.PlayerName);
            
        }
        else
        {
            EnableMe();
            if (inSuper)
            {
                EnableSuper(PlayerControls.PlayerName);
            }
            
        }
    }

    void SuperOn(string Charname)
    {
        if(Charname == PlayerControls.PlayerName)
        {
            inSuper = true;
        }
    }
    void SuperOff(string Charname)
    {
        if(Charname == PlayerControls.PlayerName)
        {
            inSuper = false;
        }
    }
    

    /// <summary>
    /// Affects only a jump button, setting both enabled and isActivated on the EasyButton.
    /// </summary>
    void EnableMe()
    {
        if (DoAction == ButtonActionsType.JumpButton)
        {
            parentButton.enabled = true;
            parentButton.isActivated = true;
        }
    }

    void DisableMe()
    {
        if (DoAction == ButtonActionsType.JumpButton)
        {
            parentButton.enabled = false;
            parentButton.isActivated = false;
        }
    }

    /// <summary>
    /// Affects only a super button for the local player, and touches enabled but not isActivated.
    /// </summary>
    void EnableSuper(string charName)
    {
        if (DoAction == ButtonActionsType.SuperButton && charName == PlayerControls.PlayerName)
        {
            parentButton.enabled = true;
        }
    }

    void DisableSuper(string charName)
    {
        if (DoAction == ButtonActionsType.SuperButton && charName == PlayerControls.PlayerName)
        {
            parentButton.enabled = false;
        }
    }

    /// <summary>
    /// The EasyButton event is static and fires for every button, so the name check filters for
    /// this one. The enabled check refers to this component, not to the EasyButton.
    /// </summary>
    public void MyButtonPressed(string buttonName)
    {
        if (buttonName == parentButton.name)
        {
            if (!enabled)
            {
                return;
            }
            switch (DoAction)
            {
                case ButtonActionsType.JumpButton:
                    MailBox.Instance.InvokeJumpButtonDown();
                    Debug.Log(buttonName + " Was Pressed");
                    break;
                case ButtonActionsType.SuperButton:
                    Debug.Log(buttonName + " Was Pressed");
                    MailBox.Instance.InvokeAnnounceSuperPressed(PlayerControls.PlayerName);
                    break;
            }
        }
    }

    /// <summary>
    /// Only the jump action reacts to release; super has no release behaviour.
    /// </summary>
    public void MyButtonReleased(string buttonName)
    {
        if (!enabled)
        {
            return;
        }
        if (buttonName == parentButton.name)
        {
            switch (DoAction)
            {
                case ButtonActionsType.JumpButton:
                    MailBox.Instance.InvokeJumpButtonReleased();
                    break;
            }
        }
    }
}
