// Stand-in for the NGUI UI kit's buttons: a click runs the button's onClick delegates (the layout
// points them at the game's Push… methods) when the button is enabled; the button effects are
// Behaviours whose enabled flag the game switches.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		// Sent like a script's message: an exception in the handler is logged and the player goes on.
		if (target != null) Player.Send(target, methodName);
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] bool mIsEnabled = true;

	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set { mIsEnabled = value; }
	}

	// A tap on the button; false when it was ignored because the button is disabled or hidden.
	public bool OnClick()
	{
		if (!isEnabled || !gameObject.activeInHierarchy) return false;
		EventDelegate.Execute(onClick);
		return true;
	}
}

public class UIButtonColor : MonoBehaviour { }

public class UIButtonScale : MonoBehaviour { }

public class UIButtonOffset : MonoBehaviour { }
