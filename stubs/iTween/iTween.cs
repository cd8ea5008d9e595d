// Stands in for the iTween tweening library: MoveTo and ScaleTo, with the keys the game passes
// ("x", "y", "position", "islocal", "time", "speed", "oncomplete"). Easing is always linear.
using UnityEngine;
using System;
using System.Collections;

public class iTween : MonoBehaviour {
	public enum EaseType {
		easeInBounce,
		linear
	}

	bool mScale;
	bool mLocal;
	Vector3 mFrom;
	Vector3 mTo;
	float mTime;
	float mRunningTime;
	string mOnComplete;

	public static Hashtable Hash (params object[] args) {
		Hashtable table = new Hashtable();
		// An odd last argument is dropped in this stub, unlike iTween, whose Hash logs an error
		// and returns null for an odd count.
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args) {
		bool local = args.Contains("islocal") && (bool)args["islocal"];
		Launch(target, args, false, local, local ? target.transform.localPosition : target.transform.position);
	}

	public static void ScaleTo (GameObject target, Hashtable args) {
		Launch(target, args, true, true, target.transform.localScale);
	}

	static void Launch (GameObject target, Hashtable args, bool scale, bool local, Vector3 from) {
		Vector3 to = from;
		if (args.Contains("position"))
			to = (Vector3)args["position"];
		// A "z" key is never read here, and ScaleTo's "scale" key isn't either, unlike iTween,
		// whose MoveTo and ScaleTo take z and ScaleTo takes scale.
		if (args.Contains("x"))
			to.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y"))
			to.y = Convert.ToSingle(args["y"]);

		// iTween's default time is one second; a speed gives the time from the distance.
		float time = 1f;
		if (args.Contains("time"))
			time = Convert.ToSingle(args["time"]);
		if (args.Contains("speed")) {
			float dx = to.x - from.x, dy = to.y - from.y, dz = to.z - from.z;
			time = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz) / Convert.ToSingle(args["speed"]);
		}

		iTween tween = target.AddComponent<iTween>();
		tween.mScale = scale;
		tween.mLocal = local;
		tween.mFrom = from;
		tween.mTo = to;
		tween.mTime = time;
		tween.mOnComplete = args["oncomplete"] as string;
	}

	void Update () {
		mRunningTime += Time.deltaTime;
		float t = mTime > 0f ? Mathf.Clamp01(mRunningTime / mTime) : 1f;
		Vector3 pos = new Vector3(Mathf.Lerp(mFrom.x, mTo.x, t), Mathf.Lerp(mFrom.y, mTo.y, t), Mathf.Lerp(mFrom.z, mTo.z, t));
		if (mScale)
			transform.localScale = pos;
		else if (mLocal)
			transform.localPosition = pos;
		else
			transform.position = pos;

		if (t >= 1f) {
			Destroy(this);
			if (mOnComplete != null)
				gameObject.SendMessage(mOnComplete);
		}
	}
}
