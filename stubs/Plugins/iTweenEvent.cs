// Stand-in for iTweenEvent (iTween's editor component): a tween type and its arguments, kept with the object, started by Play().
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTweenEvent : MonoBehaviour {
	public enum TweenType {
		ValueTo, ColorTo, FadeTo, AudioTo, LookTo, MoveTo, MoveAdd, MoveBy, RotateTo, RotateAdd, RotateBy,
		ScaleTo, ScaleAdd, ScaleBy, PunchPosition, PunchRotation, PunchScale, ShakePosition, ShakeRotation, ShakeScale
	}

	public TweenType type = TweenType.MoveTo;
	// The tween's arguments by iTween key; serialized, so Instantiate copies them.
	public TweenValues Values = new TweenValues();

	// Starts the tween on this object.
	public void Play() {
		iTween.Launch(gameObject, type.ToString(), Values.ToHashtable());
	}
}

// iTweenEvent's argument table, held in serialized entries so that a copy of a prefab carries it;
// the scripts add text values only.
[Serializable]
public class TweenValues {
	[Serializable]
	internal class Entry {
		public string key, text;
	}

	[SerializeField] List<Entry> entries = new List<Entry>();

	public void Add(string key, string value) {
		entries.Add(new Entry { key = key, text = value });
	}

	internal Hashtable ToHashtable() {
		Hashtable table = new Hashtable();
		foreach (Entry e in entries) table[e.key] = e.text;
		return table;
	}
}
