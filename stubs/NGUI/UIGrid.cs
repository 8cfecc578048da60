// Stand-in for the NGUI UI kit's scrolling pieces: UIGrid keeps and places its children one cell
// apart, UICenterOnChild springs the scroll view so that a child sits in the middle.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BetterList<T>
{
	public T[] buffer;
	public int size;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) Array.Resize(ref buffer, Math.Max(8, size * 2));
		buffer[size++] = item;
	}

	public void Release()
	{
		size = 0;
		buffer = null;
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	readonly HashSet<Transform> removed = new HashSet<Transform>();
	BetterList<Transform> mList;

	void Start() { Reposition(); }

	// The children in order, without those handed out by RemoveChild; they stay attached until destroyed.
	internal List<Transform> Children()
	{
		List<Transform> l = new List<Transform>();
		foreach (Transform t in transform) if (t != null && !removed.Contains(t)) l.Add(t);
		return l;
	}

	public BetterList<Transform> GetChildList()
	{
		mList = new BetterList<Transform>();
		foreach (Transform t in Children()) mList.Add(t);
		return mList;
	}

	public Transform GetChild(int index)
	{
		List<Transform> l = Children();
		return index < l.Count ? l[index] : null;
	}

	public void AddChild(Transform trans, int index)
	{
		trans.parent = transform;
		List<Transform> l = Children();
		l.Remove(trans);
		if (index < l.Count) trans.SetSiblingIndex(l[index].GetSiblingIndex());
		Reposition();
	}

	// Index into the list last given by GetChildList, so a loop over that list hands out every child.
	public Transform RemoveChild(int index)
	{
		BetterList<Transform> l = mList != null && mList.buffer != null ? mList : GetChildList();
		if (index >= l.size) return null;
		removed.Add(l[index]);
		Reposition();
		return l[index];
	}

	public void Reposition()
	{
		List<Transform> l = Children();
		for (int i = 0; i < l.Count; i++) l[i].localPosition = new Vector3(i * cellWidth, 0, 0);
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(0, p.y, p.z);
		SpringPanel spring = GetComponent<SpringPanel>();
		if (spring) spring.enabled = false;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel) panel.clipOffset = new Vector2(0, 0);
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 8f;

	void Update()
	{
		Vector3 p = Vector3.Lerp(transform.localPosition, target, 1f - (float)Math.Exp(-strength * Time.deltaTime));
		if (Vector3.Distance(p, target) < 1f)
		{
			p = target;
			enabled = false;
		}
		// Only the scroll view's position moves in this stub, and its UIPanel clipOffset stays as
		// it was; NGUI's SpringPanel also shifts the panel's clipOffset back by each step, so the
		// clipped area follows the move.
		transform.localPosition = p;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (!sp) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	Transform ScrollView
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent) if (t.GetComponent<UIScrollView>()) return t;
			return transform.parent;
		}
	}

	List<Transform> Pages()
	{
		UIGrid grid = GetComponent<UIGrid>();
		if (grid) return grid.Children();
		List<Transform> l = new List<Transform>();
		foreach (Transform t in transform) l.Add(t);
		return l;
	}

	float Offset(Transform page) { return page.localPosition.x * transform.localScale.x + transform.localPosition.x; }

	// Centres on the child nearest to the middle of the scroll view.
	public void Recenter()
	{
		float middle = -ScrollView.localPosition.x;
		Transform best = null;
		foreach (Transform t in Pages())
			if (best == null || Math.Abs(Offset(t) - middle) < Math.Abs(Offset(best) - middle)) best = t;
		if (best != null) CenterOn(best);
	}

	public void CenterOn(Transform target)
	{
		Transform view = ScrollView;
		Vector3 p = view.localPosition;
		SpringPanel.Begin(view.gameObject, new Vector3(-Offset(target), p.y, p.z), springStrength);
		mCenteredObject = target.gameObject;
	}
}

public class UICamera : MonoBehaviour
{
	public static int touchCount { get { return Input.touchCount; } }
}
