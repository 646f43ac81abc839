// Stand-in for iTween, an outside tweening library that is not here: a small working replacement
// with only the calls the game makes. Each tween is a component on the tweened object that takes
// its value from where it is to its goal over its time ("time", 1 s when not given), frame by frame,
// after its "delay"; "onstart" and "oncomplete" are messages to the tweened object that need no
// receiver; "ignoretimescale" runs it on unscaled time; "looptype" loop starts it again at its end.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum LoopType { none, loop }

	Hashtable args;
	string kind;
	Vector3 from, to;
	float elapsed, waited;
	bool begun;

	public static Hashtable Hash (params object[] args) {
		Hashtable hash = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args) { launch (target, "MoveTo", args); }
	public static void MoveBy (GameObject target, Hashtable args) { launch (target, "MoveBy", args); }
	public static void ScaleTo (GameObject target, Hashtable args) { launch (target, "ScaleTo", args); }
	public static void RotateBy (GameObject target, Hashtable args) { launch (target, "RotateBy", args); }

	public static void Stop (GameObject target) {
		foreach (iTween tween in target.components.OfType<iTween> ().ToList ()) Destroy (tween);
	}

	static void launch (GameObject target, string kind, Hashtable args) {
		iTween tween = target.AddComponent<iTween> ();
		tween.kind = kind;
		tween.args = args;
	}

	float number (string key, float fallback) {
		return args.Contains (key) ? Convert.ToSingle (args[key]) : fallback;
	}

	Vector3 value {
		get { return kind == "ScaleTo" ? transform.localScale : kind == "RotateBy" ? transform.eulerAngles : transform.position; }
		set {
			if (kind == "ScaleTo") transform.localScale = value;
			else if (kind == "RotateBy") transform.eulerAngles = value;
			else transform.position = value;
		}
	}

	Vector3 goal () {
		switch (kind) {
		case "MoveTo": return (Vector3)args["position"];
		case "MoveBy": return from + new Vector3 (number ("x", 0), 0, 0);
		case "ScaleTo": return (Vector3)args["scale"];
		default: return from + new Vector3 (0, 0, 360 * number ("z", 0));
		}
	}

	void message (string key) {
		if (args.Contains (key)) Engine.Send (gameObject, (string)args[key], null, SendMessageOptions.DontRequireReceiver, false);
	}

	void Update () {
		float delta = Equals (args["ignoretimescale"], true) ? Time.unscaledDeltaTime : Time.deltaTime;
		if ((waited += delta) < number ("delay", 0)) return;
		if (!begun) {
			begun = true;
			from = value;
			to = goal ();
			message ("onstart");
		}
		float time = number ("time", 1);
		elapsed += delta;
		value = Vector3.Lerp (from, to, elapsed / time);
		if (elapsed < time) return;
		if (Equals (args["looptype"], LoopType.loop)) {
			elapsed = 0;
			from = value;
			to = goal ();
			return;
		}
		Destroy (this);
		message ("oncomplete");
	}
}
