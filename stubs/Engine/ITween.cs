// Stand-in for the iTween animation library (not the real one): the object is put at the target at once;
// time and easeType are ignored.
using System;
using System.Collections;
using UnityEngine;

public static class iTween
{
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		if (target) {
			target.transform.localScale = Apply(target.transform.localScale, args);
		}
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		if (!target) {
			return;
		}
		Transform t = target.transform;
		if (args.ContainsKey("isLocal") && Convert.ToBoolean(args["isLocal"])) {
			t.localPosition = Apply(t.localPosition, args);
		} else {
			t.position = Apply(t.position, args);
		}
	}

	// Moves by x/y/z in the object's own space.
	public static void MoveBy(GameObject target, Hashtable args)
	{
		if (target) {
			Transform t = target.transform;
			t.position = t.position + t.rotation * Apply(Vector3.zero, args);
		}
	}

	static Vector3 Apply(Vector3 v, Hashtable args)
	{
		if (args.ContainsKey("x")) {
			v.x = Convert.ToSingle(args["x"]);
		}
		if (args.ContainsKey("y")) {
			v.y = Convert.ToSingle(args["y"]);
		}
		if (args.ContainsKey("z")) {
			v.z = Convert.ToSingle(args["z"]);
		}
		return v;
	}
}
