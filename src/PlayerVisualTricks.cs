/*
 * Shows trick feedback for the player once AssignPlayerControls gives the name. Each trick start
 * shows the label for the player's count of tricks done. Each landing shows a points label, and
 * each failure shows a failure remark with its points, with particle bursts. _previous holds the
 * last shown trick or failure label, which is disabled when the next one appears.
 */
using UnityEngine;

public class PlayerVisualTricks : MonoBehaviour {
    public OneShotObjects[] SuccessParticles = new OneShotObjects[0];
    public OneShotObjects[] FailureParticles = new OneShotObjects[0];

    public AnimatedLabel[] TrickStatements = new AnimatedLabel[6]; 
    public AnimatedLabel[] CompletePointsStatements = new AnimatedLabel[6];
    public AnimatedLabel[] FailureStatements = new AnimatedLabel[3];
    public AnimatedLabel[] FailPointsStatements = new AnimatedLabel[3];

   private int _hiddenPlayerIndexValue = -1;
    /// <summary>
    /// Looked up by name from the tracker's systems and cached. The loop keeps the last matching
    /// index, and with no match the value stays -1 and the search runs again on the next read.
    /// </summary>
    public int PlayerIndex {
        get {
            if (_hiddenPlayerIndexValue == -1) {
                for (var i = 0; i < TrickScorePowerTracker.Instance.CharacterPointPowerSystems.Count; ++i) {
                    var point = TrickScorePowerTracker.Instance.CharacterPointPowerSystems[i];
                    if (point.Name != _playerName) continue;
                    _hiddenPlayerIndexValue = i;}
            }
            return _hiddenPlayerIndexValue;
        }
        set { _hiddenPlayerIndexValue = value; }
    }

    private string _playerName = "none";
    private AnimatedLabel _previous;
    private int _atIndex;

    private void Start() {
        MailBox.Instance.AssignPlayerControls += NewPlayer;
        MailBox.Instance.PlayerTrickBegan += ShowSuccessMessage;
        MailBox.Instance.TrickLandedAmmount += SetPointsAmmount;
        MailBox.Instance.TrickFailedAmmount += SetFailRemarks;
        // Until a trick or failure is shown, the label disabled first is TrickStatements[1].
        _previous = TrickStatements[1];
        BaseClasses.CreateObjectInherited(SuccessParticles, transform);
        BaseClasses.CreateObjectInherited(FailureParticles, transform);
    }

    private void NewPlayer(Transform player) {_playerName = player.name;}
    
    private void ShowSuccessMessage(string charname, CharacterTrick trick) {
        if (charname != _playerName)
            return;
        // Counts 0 through 5 pick one of the six trick labels; higher counts show nothing.
        _atIndex = TrickScorePowerTracker.Instance.CharacterPointPowerSystems[PlayerIndex].AmmountTricksDone;
        if (_atIndex > 5)
            return;
        BaseClasses.SetOneShotState(SuccessParticles, true);
        _previous.enabled = false;
        TrickStatements [_atIndex].EnableMe();
        _previous = TrickStatements [_atIndex];
    }

    private void SetPointsAmmount(string charName, int ammount) {
        if (charName != _playerName)
            return;
        // Amounts 1 through 6 map to points labels 0 through 5; an amount of 0 or less shows
        // nothing.
        _atIndex = ammount - 1;
        if (_atIndex < 0)
            return;
        BaseClasses.SetOneShotState(SuccessParticles, true);
        CompletePointsStatements [_atIndex].EnableMe();
    }

    private void SetFailRemarks(string charName, int ammount) {
        if (charName != _playerName)
            return;
        _atIndex = ammount;
        // Amount 0 shows only the first remark, with no particles or points and without touching
        // _previous. Amounts 1 or 2, 3 or 4, and 5 or 6 map to remark and points pair 0, 1 and 2.
        switch (_atIndex) {
        case 0:
            FailureStatements [0].EnableMe();
            return;
        case 1:
        case 2: 
            _atIndex = 0;
            break;
        case 3:
        case 4:
            _atIndex = 1;
            break;
        case 5:
        case 6:
            _atIndex = 2;
            break;
        }
        BaseClasses.SetOneShotState(FailureParticles, true);
        _previous.enabled = false;
        FailureStatements[_atIndex].EnableMe();
        FailPointsStatements[_atIndex].EnableMe();
        _previous = FailureStatements [_atIndex];
    }
}
