/*
 * Keeps a per-character point system of tricks, score and power bar, driven by MailBox events
 * subscribed in Awake. Characters are added on creation and found by name; TrickComplete builds a
 * count that a landing turns into bar and score and a crash takes away. The human player's index,
 * set when controls are assigned, gets pickup score and alone is checked for the ten-trick
 * achievement. PlayerPointSystem clamps and announces each score and bar change, and its +
 * operator maps a trick step to a score change.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrickScorePowerTracker : MonoBehaviour
{
    private static TrickScorePowerTracker _instance;

    /// <summary>
    /// Lookups scan by Name and take the first match, so two characters with one name share the
    /// first entry.
    /// </summary>
    public List<PlayerPointSystem> CharacterPointPowerSystems = new List<PlayerPointSystem>();

    public static TrickScorePowerTracker Instance
    {
        get
        {
            if (_instance == null)
            {
                if (_instance == null)
                {
                    _instance = (TrickScorePowerTracker)FindObjectOfType(typeof(TrickScorePowerTracker));
                    if (_instance == null)
                    {
                        var instantiatedGameObject = GameObject.Find("--INSTANTIATED--");
                        if (instantiatedGameObject != null)
                        {
                            _instance = instantiatedGameObject.AddComponent<TrickScorePowerTracker>();
                        }
                        else
                        {
                            var singleton = new GameObject { name = "--INSTANTIATED--" };
                            _instance = singleton.AddComponent<TrickScorePowerTracker>();
                        }
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Stays 0 until AssignPlayerTaget runs, so pickups before that go to the first list entry.
    /// </summary>
    private int _playeIndex;
    public int MaxBarLength = 200;
    /// <summary>
    /// Shared scan index for every name lookup; after a failed scan it equals the list Count.
    /// </summary>
    private int _i;
    private int _atIndex;

    // Use this for initialization
    void Awake()
    {

        MailBox.Instance.AssignPlayerControls += AssignPlayerTaget;
        MailBox.Instance.NewCharacterCreated += AssignPointSystem;
        MailBox.Instance.TrickComplete += AddToAmmount;
        MailBox.Instance.TrickLanded += AddFinalScore;
        MailBox.Instance.TrickCrashed += RemoveFinalScore;
        MailBox.Instance.RecievedPickUp += AddToPlayerScore;
    }

    private void AssignPlayerTaget(Transform player)
    {
        //find the index to the player
        _playeIndex = CharacterPointPowerSystems.FindIndex(e => e.Name == player.name);
        // NewCharacterCreated must have added a point system under the player's object name before
        // controls are assigned, or this throws.
        if (_playeIndex == -1)
            throw new System.Exception("Cannot find player!");
    }

    private void AddToPlayerScore(PickUpObject.PickUpType mytype, int scoreGain)
    {
        // The pickup type is ignored; the Score setter floors the total at zero and announces it.
        CharacterPointPowerSystems[_playeIndex].Score += scoreGain;
    }

    private void AddToAmmount(string charname)
    {

        //find the player that is calling this
        for (_i = 0; _i < CharacterPointPowerSystems.Count; _i++)
        {
            if (CharacterPointPowerSystems[_i].Name == charname)
                break;
        }

        //if can't find player leave
        if (_i == CharacterPointPowerSystems.Count)
            return;
        // Tricks only accumulate here; points are paid or taken when the trick lands or crashes.
        CharacterPointPowerSystems[_i].AmmountTricksDone++;
    }

    //yuk yuk, find the ai that started doing a trick and add the points
    private void AddFinalScore(string charname)
    {

        //find the player that is calling this
        for (_i = 0; _i < CharacterPointPowerSystems.Count; _i++)
        {
            if (CharacterPointPowerSystems[_i].Name == charname)
                break;
        }

        //if can't find player leave
        if (_i == CharacterPointPowerSystems.Count)
            return;

        // Read before SetTrickPoints resets the count to zero, since the achievement check needs
        // it.
        int tricksDone = CharacterPointPowerSystems[_i].AmmountTricksDone;
        //found player, set points for this player
        SetTrickPoints(_i);

        // Needs ten tricks within one landing by the human player; the unlock and the PlayerPrefs
        // flag are written again on each such landing.
        if (_i != _playeIndex)
            return;
        if (tricksDone < 10)
            return;
        GameCenterController.UnlockAchievement("10_tricks");
        PlayerPrefs.SetInt("10_tricks",1);
    }

    //find the player that needs to remove points for messing up the trick
    void RemoveFinalScore(string charname)
    {
        //less errors don't look
        if (charname == null)
            return;

        //find the player calling this event
        for (_i = 0; _i < CharacterPointPowerSystems.Count; _i++)
        {
            if (CharacterPointPowerSystems[_i].Name == charname)
                break;
        }

        //if didn't find player leave
        if (_i == CharacterPointPowerSystems.Count)
            return;

        //found player
        LoseTrickPoints(_i);

    }

    //add the finished avatar to my point system list
    private void AssignPointSystem(GameObject prefabchampion)
    {
        // The entry takes the created object's name, which AssignPlayerTaget later matches against
        // the player transform's name.
        CharacterPointPowerSystems.Add( new PlayerPointSystem(prefabchampion.name));
    }

    //get the point system for the player from it's character name
    public PlayerPointSystem GetPlayerPointSystem(string charname)
    {
        for (_i = 0; _i < CharacterPointPowerSystems.Count; _i++)
        {
            if (CharacterPointPowerSystems[_i].Name == charname)
                break;
        }
        // An unknown name leaves _i equal to Count, so this indexer throws
        // ArgumentOutOfRangeException instead of returning null.
        return CharacterPointPowerSystems[_i];
    }


    //request to use a power, do it if there is enough points
    public bool UsePowerBar(string charname, int ammount)
    {
        for (_i = 0; _i < CharacterPointPowerSystems.Count; _i++)
        {
            if (CharacterPointPowerSystems[_i].Name == charname)
                break;
        }

        if (_i == CharacterPointPowerSystems.Count)
            return false;

        // Example: a bar of 50 refuses a request for 60 and stays unchanged; a request for 30
        // leaves 20.
        if (CharacterPointPowerSystems[_i].PowerBar < ammount)
            return false;

        CharacterPointPowerSystems[_i].PowerBar -= ammount;
        return true;
      }


    /// <summary>
    /// The trick count is capped at 6: 3 tricks add 30 bar and step 3, which the + operator turns
    /// into 50 score; 8 tricks add 60 bar and 1000 score.
    /// </summary>
    void SetTrickPoints(int i)
    {
        //we have succesfull trick
        CharacterPointPowerSystems[i].PowerBar += Mathf.Clamp(CharacterPointPowerSystems[i].AmmountTricksDone, 0, 6) * 10;
        CharacterPointPowerSystems[i] += Mathf.Clamp(CharacterPointPowerSystems[i].AmmountTricksDone, 0, 6);
        //show that the race ended in a good trick
        if (CharacterPointPowerSystems[i].AmmountTricksDone > 0)
        {
            MailBox.Instance.InvokeTrickLandedAmmount(CharacterPointPowerSystems[i].Name, Mathf.Clamp(CharacterPointPowerSystems[i].AmmountTricksDone,0,6));
        }
        CharacterPointPowerSystems[i].AmmountTricksDone = 0;

        // The bar setter clamps to MaxBarLength, so equality means full; this announces again on
        // every landing while the bar stays full, even with zero tricks.
        if (CharacterPointPowerSystems[i].PowerBar != MaxBarLength)
            return;
        MailBox.Instance.InvokeAnnouncePowerBarFull(CharacterPointPowerSystems[i].Name);
    }

    /// <summary>
    /// Takes 10 bar points per trick, capped at 6 tricks, and the matching negative score step.
    /// Example: 8 tricks lose 60 bar and step -6, so -500 score.
    /// </summary>
    void LoseTrickPoints(int i)
    {
        // The failure is announced before the count is reset, with the capped count, even when it
        // is zero.
        MailBox.Instance.InvokeTrickFailedAmmount(CharacterPointPowerSystems[i].Name, Mathf.Clamp(CharacterPointPowerSystems[i].AmmountTricksDone, 0, 6));
        //neg bar movement
        CharacterPointPowerSystems[i].PowerBar -= Mathf.Clamp(CharacterPointPowerSystems[i].AmmountTricksDone, 0, 6) * 10;
        // The operator changes Score on the same object and returns it, so this assignment stores
        // the same reference back.
        CharacterPointPowerSystems[i] += -Mathf.Clamp(CharacterPointPowerSystems[i].AmmountTricksDone, 0, 6);
        CharacterPointPowerSystems[i].AmmountTricksDone = 0;
    }

}


[System.Serializable]
public class PlayerPointSystem
{
    public string Name;
    public int AmmountTricksDone = 0;
    int _score;
    /// <summary>
    /// Writing this field directly skips the clamp and the announcement done by PowerBar.
    /// </summary>
    public int _powerBar;

    public PlayerPointSystem(string name)
    {
        Name = name;
    }

 

    public int Score
    {
        get { return _score; }
        set
        {
            // Negative totals become zero, and every assignment is announced, even when the value
            // does not change.
            _score = value;
            //low score check;
            if (_score < 0)
                _score = 0;

            MailBox.Instance.InvokeAnnounceScore(Name, _score);
        }
    }


    public int PowerBar
    {
        get
        {
            return _powerBar;
        }
        set
        {
            // The upper bound is read from the tracker singleton on each set; 250 with a 200
            // maximum stores 200.
            _powerBar = Mathf.Clamp(value, 0, TrickScorePowerTracker.Instance.MaxBarLength);
            MailBox.Instance.InvokeAnnouncePowerBarAmmount(Name, _powerBar);
        }
    }



    public bool CheckPointsUsage(int ammount)
    {
        return PowerBar - ammount >= 0;
    }


    /// <summary>
    /// Steps 1 to 6 add 10, 20, 50, 100, 500, 1000; negative steps use coarser pairs of -10, -100,
    /// -500; 0 and values outside -6..6 change nothing.
    /// </summary>
    public static PlayerPointSystem operator +(PlayerPointSystem player, int addScore)
    {
        switch (addScore)
        {
            case 0:
                {
                }
                break;



            case -2:
            case -1:
                {
                    player.Score += -10;
                }
                break;


            case -4:
            case -3:
                {
                    player.Score += -100;
                }
                break;

            case -5:
            case -6:
                {
                    player.Score += -500;
                }
                break;

            case 1:
                {
                    player.Score += 10;
                }
                break;
            case 2:
                {
                    player.Score += 20;
                }
                break;
            case 3:
                {
                    player.Score += 50;
                }
                break;


            case 4:
                {
                    player.Score += 100;
                }
                break;

            case 5:
                {
                    player.Score += 500;
                }
                break;

            case 6:
                {
                    player.Score += 1000;
                }
                break;


            default:
                {
                }
                break;
        }
        return player;
    }
}
