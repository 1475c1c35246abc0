// Stand-in for the iTween tweening library: ScaleBy scales the object by x, y over time at the
// given speed, then sends the oncomplete message to it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }

	Vector3 from, to;
	float duration, elapsed;
	string oncomplete;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable hash = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash [args [i]] = args [i + 1];
		return hash;
	}

	static float Number (Hashtable args, string key, float defaultValue)
	{
		return args.ContainsKey (key) ? Convert.ToSingle (args [key]) : defaultValue;
	}

	public static void ScaleBy (GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween> ();
		Vector3 scale = target.transform.localScale;
		tween.from = scale;
		tween.to = new Vector3 (scale.x * Number (args, "x", 1), scale.y * Number (args, "y", 1), scale.z * Number (args, "z", 1));
		Vector3 d = tween.to - tween.from;
		tween.duration = (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z) / Number (args, "speed", 1);
		tween.oncomplete = args ["oncomplete"] as string;
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		float t = duration > 0 ? Math.Min (1, elapsed / duration) : 1;
		// The scale moves linearly here, and easetype, looptype or time entries in the hash are
		// ignored, while iTween eases by default.
		transform.localScale = new Vector3 (from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
		if (t >= 1) {
			Destroy (this);
			if (oncomplete != null)
				SendMessage (oncomplete);
		}
	}
}
