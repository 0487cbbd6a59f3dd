/*
 * Attaches one tag to each new character and keeps the tags ranked by z. Awake subscribes to
 * MailBox and hides every tag's children. Each created character takes the next unused tag. Every
 * frame the characters are re-sorted so Tags[0] follows the one with the greatest z, and
 * PlayerPosition records the index of the human player's tag.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TagMaster : MonoBehaviour
{
	public int PlayerPosition = -1;
	public List <TagFollower> Tags = new List<TagFollower>();
	public Vector3 OffSet = new Vector3(0f,0.1f,0f);
	private GameObject[][] _tagsChildren;
	private List<int> _myCurrentPosition;
	public int UpdateFrequency = 2;
	private List<PlayerPositions> _myPlayers = new List<PlayerPositions>();
	private int _count;
	
	void Awake()
	{
		MailBox.Instance.NewCharacterCreated += NewTagAssignment;
		MailBox.Instance.AssignPlayerControls += AssignPlayerTagPosition;
		// Tags must be filled before Awake, because the children arrays are sized and filled from
		// it only here.
		_tagsChildren = new GameObject[Tags.Count][];

		for (int i = 0; i < Tags.Count; i++)
		{
			_tagsChildren[i] = BaseClasses.SetRecursiveChildren(Tags[i].gameObject);
			BaseClasses.SetAllActiveStates(_tagsChildren[i], false);
		}
	}

	void AssignPlayerTagPosition(Transform player)
	{
		int i = _myPlayers.FindIndex(e => e.CharacterTranform == player);
		if (i==-1)
			return;

		_myPlayers[i].IsPlayer = true;
		// Stores the index of the tag that follows this player, or -1 if no tag does.
		PlayerPosition = Tags.FindIndex(e => e.FollowPlayer == _myPlayers[i].CharacterTranform);
	}

	void NewTagAssignment(GameObject prefabchampion)
	{
		// Characters beyond the number of tags are neither tagged nor ranked.
		if(_count == Tags.Count)
			return;
	
		_myPlayers.Add(new PlayerPositions(prefabchampion.transform));
		_count = _myPlayers.Count;
		BaseClasses.SetAllActiveStates(_tagsChildren[_count-1], true);
		Tags[_count-1].ChangeOffset(OffSet);
		Tags[_count-1].OnNewPlayer(prefabchampion.transform);
	}

	private void Update()
	{
		// The sort is ascending and the lookup runs backwards, so for z values 5, 9 and 2, Tags[0]
		// follows 9, Tags[1] follows 5 and Tags[2] follows 2.
		_myPlayers.Sort();
		for (int i = 0; i < _myPlayers.Count; i++)
		{
			// A tag is reparented only when its character changes.
			if (Tags[i].FollowPlayer==_myPlayers[_myPlayers.Count-1-i].CharacterTranform)
				continue;

			Tags[i].OnNewPlayer(_myPlayers[_myPlayers.Count-1-i].CharacterTranform);			
			// PlayerPosition changes only on a frame where the player's tag was reassigned.
			if (_myPlayers[_myPlayers.Count - 1 - i].IsPlayer)
				PlayerPosition = i;
			
		}

	}

}
