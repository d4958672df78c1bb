// Stand-in for the NGUI user-interface library (not the real one): buttons, event delegates, widgets,
// labels, sprites, grids, scroll views, panels, tweeners, NGUITools.AddChild and Localization.language.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled = true;
}

[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate()
	{
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	// Calls the target's method by name.
	public bool Execute()
	{
		if (!target || string.IsNullOrEmpty(methodName)) {
			return false;
		}
		MethodInfo method = Runtime.FindMethod(target.GetType(), methodName, 0);
		if (method == null) {
			return false;
		}
		Runtime.Call(target, method, null);
		return true;
	}
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public float fillAmount = 1f;
	public string spriteName;
}

public class UIGrid : MonoBehaviour
{
	public void Reposition()
	{
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition()
	{
	}
}

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
}

public class UITweener : MonoBehaviour
{
	public int tweenGroup;

	public void ResetToBeginning()
	{
	}

	public void PlayForward()
	{
		enabled = true;
	}
}

public class TweenScale : UITweener
{
}

public static class NGUITools
{
	// A copy of the prefab under the parent, placed at the parent's origin; it keeps the prefab's name.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab);
		go.name = prefab.name;
		if (parent != null) {
			go.transform.SetParent(parent.transform, false);
		}
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}
}

public static class Localization
{
	public static string language { get; set; } = "English";
}
