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

// iTweenEvent's argument table, held in serialized entries (number, flag, text, vector, colour,
// object, node array or enum) so that a copy of a prefab carries it.
[Serializable]
public class TweenValues {
	[Serializable]
	internal class Entry {
		public string key, kind, text;
		public float number;
		public int integer;
		public bool flag;
		public Vector3 vector;
		public Color color;
		public UnityEngine.Object reference;
		public Vector3[] nodes;
	}

	[SerializeField] List<Entry> entries = new List<Entry>();

	// Adds a key, as a dictionary does: a key already there is an error.
	public void Add(string key, object value) {
		if (entries.Exists(e => e.key == key)) throw new ArgumentException("An item with the same key has already been added. Key: " + key);
		this[key] = value;
	}

	public object this[string key] {
		get {
			Entry e = entries.Find(x => x.key == key);
			if (e == null) throw new KeyNotFoundException(key);
			return Read(e);
		}
		set {
			entries.RemoveAll(x => x.key == key);
			entries.Add(Write(key, value));
		}
	}

	internal Hashtable ToHashtable() {
		Hashtable table = new Hashtable();
		foreach (Entry e in entries) table[e.key] = Read(e);
		return table;
	}

	static Entry Write(string key, object value) {
		Entry e = new Entry { key = key };
		if (value == null) e.kind = "null";
		else if (value is string) { e.kind = "string"; e.text = (string)value; }
		else if (value is bool) { e.kind = "bool"; e.flag = (bool)value; }
		else if (value is int) { e.kind = "int"; e.integer = (int)value; }
		else if (value is float || value is double) { e.kind = "float"; e.number = Convert.ToSingle(value); }
		else if (value is Vector3) { e.kind = "Vector3"; e.vector = (Vector3)value; }
		else if (value is Vector2) { e.kind = "Vector2"; e.vector = (Vector2)value; }
		else if (value is Color) { e.kind = "Color"; e.color = (Color)value; }
		else if (value is UnityEngine.Object) { e.kind = "Object"; e.reference = (UnityEngine.Object)value; }
		else if (value is Vector3[]) { e.kind = "Vector3[]"; e.nodes = (Vector3[])value; }
		else if (value is Enum) { e.kind = value.GetType().AssemblyQualifiedName; e.text = value.ToString(); }
		else throw new ArgumentException("iTweenEvent cannot keep a value of type " + value.GetType().Name + " for " + key);
		return e;
	}

	static object Read(Entry e) {
		switch (e.kind) {
		case "null": return null;
		case "string": return e.text;
		case "bool": return e.flag;
		case "int": return e.integer;
		case "float": return e.number;
		case "Vector3": return e.vector;
		case "Vector2": return (Vector2)e.vector;
		case "Color": return e.color;
		case "Object": return e.reference;
		case "Vector3[]": return e.nodes;
		}
		return Enum.Parse(Type.GetType(e.kind), e.text);
	}
}
