// Stand-in for the engine's Object: null semantics for destroyed objects, Destroy, Instantiate and Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string m_Name;
		internal bool destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && IsNull(this); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { Player.Destroy(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Cloner.Clone(original);
			Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return copy;
		}

		public static Object FindObjectOfType(Type type)
		{
			// Only components on active scene objects are searched, so asking for GameObject or a
			// type that is not a component gives null here; Unity's FindObjectOfType also returns
			// such objects.
			foreach (Component c in Player.ActiveComponents(type)) return c;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = new List<Component>(Player.ActiveComponents(type));
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
	}

	// Copies a hierarchy the way the engine instantiates: serialized fields are copied and references
	// to objects inside the copy are pointed at their copies.
	static class Cloner
	{
		public static Object Clone(Object original)
		{
			GameObject root = original as GameObject ?? (original as Component)?.gameObject;
			// Any Object other than a GameObject, Component or Material comes back as the same
			// instance in this stub, whereas Unity's Instantiate makes a new copy of it.
			if (root == null) return original is Material m ? new Material(m) : original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			Player.BeginBuild();
			GameObject copy = CopyObject(root, null, map, pairs);
			for (int i = 0; i < pairs.Count; i += 2) pairs[i + 1].CopyFrom(pairs[i], o => Remap(o, map));
			Player.EndBuild();
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
		{
			GameObject dst = new GameObject(parent == null ? src.name + "(Clone)" : src.name);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.activeSelfField = src.activeSelf;
			map[src] = dst;
			map[src.transform] = dst.transform;
			if (parent != null) dst.transform.SetParentLocal(parent);
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component nc = dst.AddComponent(c.GetType());
				map[c] = nc;
				pairs.Add(c);
				pairs.Add(nc);
			}
			for (int i = 0; i < src.transform.childCount; i++) CopyObject(src.transform.GetChild(i).gameObject, dst.transform, map, pairs);
			return dst;
		}

		static Object Remap(Object o, Dictionary<Object, Object> map) { return o != null && map.TryGetValue(o, out Object c) ? c : o; }

		// Serialized fields: public or [SerializeField], not static, readonly or [NonSerialized].
		internal static void CopySerialized(object src, object dst, Type stop, Func<Object, Object> remap)
		{
			for (Type t = src.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), remap));
				}
			}
		}

		static object CopyValue(object v, Func<Object, Object> remap)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return remap(o);
			if (v is Array a)
			{
				Array c = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) c.SetValue(CopyValue(a.GetValue(i), remap), i);
				return c;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList c = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) c.Add(CopyValue(e, remap));
				return c;
			}
			if (v.GetType().IsSerializable)
			{
				object c = RuntimeHelpers.GetUninitializedObject(v.GetType());
				CopySerialized(v, c, typeof(object), remap);
				return c;
			}
			return v;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		/// <summary>
		/// Takes a single type; Unity's RequireComponent also has constructors taking two or three
		/// types.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}

namespace AOT
{
	[AttributeUsage(AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type) { }
	}
}
