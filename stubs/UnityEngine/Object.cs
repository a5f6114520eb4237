// Stand-in for the Unity engine (not the engine itself): objects, components and the script
// lifecycle, written from what src/ calls. EngineHost drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) EngineHost.ScheduleDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return go.Clone(null, new Dictionary<object, object>());
			return (Object)original.MemberwiseClone();
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			Attach(transform);
			EngineHost.Register(this);
			foreach (Type t in components) if (t != typeof(RectTransform)) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) EngineHost.ActivationChanged(this, !was);
		}

		void Attach(Component c) { c.gameObject = this; c.name = name; components.Add(c); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			EngineHost.ComponentAdded(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			CollectInChildren(found);
			return found.ToArray();
		}
		void CollectInChildren<T>(List<T> found)
		{
			foreach (Component c in components) if (c is T t && !c.destroyed) found.Add(t);
			foreach (Transform child in transform.children) child.gameObject.CollectInChildren(found);
		}
		internal IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (Component c in components.ToArray()) if (c is MonoBehaviour m && !m.destroyed) yield return m;
		}

		/// <summary>Calls the named method on every script of this object, with or without the value.</summary>
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (MonoBehaviour m in Behaviours()) received |= EngineHost.Call(m, methodName, value);
			if (!received) Console.Error.WriteLine("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name) { return EngineHost.Find(name); }

		internal GameObject Clone(Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(name) { tag = tag, active = active };
			map[this] = copy; map[transform] = copy.transform;
			if (transform is RectTransform rt)
			{
				copy.components.Remove(copy.transform);
				var crt = new RectTransform { anchoredPosition = rt.anchoredPosition };
				copy.transform = crt; copy.Attach(crt); map[transform] = crt;
			}
			copy.transform.localPosition = transform.localPosition;
			copy.transform.eulerAngles = transform.eulerAngles;
			if (parent != null) copy.transform.SetParent(parent);
			var pairs = new List<Component>();
			foreach (Component c in components)
			{
				if (c is Transform || c.destroyed) continue;
				var cc = (Component)c.ShallowCopy();
				cc.gameObject = copy; cc.OnCloned();
				copy.components.Add(cc); map[c] = cc; pairs.Add(cc);
			}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Clone(copy.transform, map);
			if (parent == null)
			{
				foreach (object o in new List<object>(map.Values)) if (o is Component c && !(c is Transform)) Remap(c, map);
				foreach (object o in map.Values) if (o is MonoBehaviour m) EngineHost.ComponentAdded(m);
			}
			return copy;
		}

		static void Remap(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v != null && map.TryGetValue(v, out object mapped)) f.SetValue(c, mapped);
				}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
		/// <summary>Deep-copies the state that a clone must not share with its original.</summary>
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour m && gameObject.activeInHierarchy) EngineHost.EnabledChanged(m, value);
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineHost.CancelInvoke(this); }
		public bool IsInvoking(string methodName) { return EngineHost.IsInvoking(this, methodName); }
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = EngineHost.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)method.Invoke(this, new object[method.GetParameters().Length]));
		}
		internal override void OnCloned() { awoken = false; started = false; }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 eulerAngles;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public void SetParent(Transform newParent)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
		}
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string name) { return children.Find(c => c.gameObject.name == name); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}

	public class Coroutine { }
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}
