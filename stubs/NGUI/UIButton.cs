// Stand-in for the NGUI UI kit's buttons: a click runs the button's onClick delegates (the layout
// points them at the game's Push… methods) when the button is enabled; the button effects are
// Behaviours whose enabled flag the game switches.
using System;
using System.Collections.Generic;
using System.Reflection;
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
		if (target == null) return;
		MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		try
		{
			m.Invoke(target, null);
		}
		catch (TargetInvocationException e)
		{
			// Like an exception in a script's message: logged, and the player goes on.
			Exception inner = e.InnerException ?? e;
			Player.Log("Exception in " + target.GetType().Name + "." + methodName + ": " + inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
		}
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
