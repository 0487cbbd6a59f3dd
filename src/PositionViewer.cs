/*
 * Ranks racers by z position and shows the player's place tag. Each created racer is recorded, and
 * a coroutine re-sorts them every UpdateFrequency/60 seconds. It then lights the tag for the
 * player's rank and stores that rank in PlayerPosition. Tags are indexed by rank, so TagNumbers
 * needs at least as many entries as racers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PositionViewer : MonoBehaviour {
    public List<GameObject> TagNumbers = null;
    public int UpdateFrequency;

    public static int PlayerPosition = 1;

    private float _update;
    private List<int> _myCurrentPosition;
    private int _count;

    private readonly List<GameObject[]> _tagChildren = new List<GameObject[]>(); 
    private List<PlayerLocations> _myPlayers = new List<PlayerLocations>();

    private void Awake() {
        // UpdateFrequency counts frames at 60 per second and is clamped to 1 through 1000, so 30
        // gives an interval of 0.5 s.
        UpdateFrequency = Mathf.Clamp(UpdateFrequency, 1, 1000);
        _update = UpdateFrequency/60f;
        
        MailBox.Instance.NewCharacterCreated += NewTagAssignment;
        MailBox.Instance.AssignPlayerControls += AssignPlayer;
        StartCoroutine(PositionUpdate());

        for (var i = 0; i < TagNumbers.Count; ++i) { 
            _tagChildren.Add(BaseClasses.SetRecursiveChildren(TagNumbers[i]));
            BaseClasses.SetAllActiveStates(_tagChildren[i], false);
        }
        // Only the child arrays are kept, and every tag starts hidden.
        TagNumbers.Clear();
    }

    private void NewTagAssignment(GameObject prefabchampion) {
        _myPlayers.Add(new PlayerLocations(prefabchampion.transform));
        _count = _myPlayers.Count;
        if ((prefabchampion.GetComponent<PlayerControls>()) == null)
            return;
        _myPlayers[_myPlayers.Count - 1].IsPlayer = true;
    }

    // PlayerControls is added when the race begins, after the racers were created.
    private void AssignPlayer(Transform player) {
        // The racer must already be recorded by NewTagAssignment, because Find returns null
        // otherwise.
        _myPlayers.Find(e => e.Location == player).IsPlayer = true;
    }

    private IEnumerator PositionUpdate()  {
        while (true) {
            yield return new WaitForSeconds(_update);
            // Racers sort by farthest z first, e.g. z values of 10, 30 and 20 become 30, 20, 10. A
            // player at 20 gets the zero-based PlayerPosition 1, and tag 1 is shown.
            _myPlayers.Sort();
            for (var i = 0; i < _count; ++i) {
                if (_myPlayers[i].IsPlayer) {
                    PlayerPosition = i;
                    BaseClasses.SetAllActiveStates(_tagChildren[i], true);
                }
                else 
                    BaseClasses.SetAllActiveStates(_tagChildren[i], false);
            }
        }
    }
}

[System.Serializable]
public class PlayerLocations : System.IComparable<PlayerLocations> {
    public Transform Location;
    private float _distance;
    public bool IsPlayer;
    public PlayerLocations() {}
    
    public PlayerLocations(Component position) {
        Location = position.transform;
    }
   
    public float Distance { get { return Location.position.z;}}
    
    public int CompareTo(PlayerLocations other) { // Descending
        return other.Distance.CompareTo(Distance);
    }
}
