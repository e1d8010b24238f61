// Stand-in for the Unity engine, written for this project: objects, components, transforms and
// behaviours, with Unity's rules that the game's logic reads back (destroyed objects equal null,
// Destroy at the end of the frame, Instantiate as a deep copy, active objects, parent math).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original)
		{
			GameObject src = original is Component ? ((Component)original).gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = src.transform.position;
			foreach (var pair in map)
			{
				if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			foreach (var c in map.Values.OfType<MonoBehaviour>()) Engine.Awake(c);
			return original is Component ? map[original] : copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.activeSelf = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.parentT = parent;
			if (parent != null) parent.children.Add(go.transform);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			((RectTransform)go.transform).sizeDelta = ((RectTransform)src.transform).sizeDelta;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType());
				n.go = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (var child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		// Public and [SerializeField] fields are copied, and every field of an engine type; events
		// start with no runtime listeners, and references into the copied tree point at the copy.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized) continue;
					if (!f.IsPublic && t.Assembly != typeof(Object).Assembly && f.GetCustomAttribute<SerializeField>() == null) continue;
					object v = f.GetValue(src);
					if (v is Events.UnityEventBase) v = Activator.CreateInstance(v.GetType());
					else if (v is Object && map.ContainsKey((Object)v)) v = map[(Object)v];
					f.SetValue(dst, v);
				}
			}
		}

		public static void Destroy(Object obj)
		{
			if (!(obj is null)) Engine.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go != null) go.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in Engine.objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (var c in go.components) if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool keep;
		[NonSerialized] internal bool isAsset;
		public bool activeSelf = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			// Every object here starts with a RectTransform, unlike Unity, where a new GameObject
			// gets a plain Transform, so the cast to RectTransform in CloneTree holds for every
			// object made through this class.
			var t = new RectTransform();
			t.go = this;
			components.Add(t);
			isAsset = Engine.BuildingAsset;
			if (!isAsset) Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
		}
		/// <summary>
		/// Only the flag changes: this SetActive calls no OnEnable or OnDisable, unlike Unity's.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			if (!isAsset && c is MonoBehaviour) Engine.Awake((MonoBehaviour)c);
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		/// <summary>An active object by name, or by a path of names from a root ("Canvas/Time").</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (var go in Engine.objects)
			{
				if (go.destroyed || go.name != path[path.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				for (int i = path.Length - 2; i >= 0 && t != null; i--)
				{
					t = t.parentT;
					if (t != null && t.gameObject.name != path[i]) t = null;
				}
				if (t != null && (path.Length == 1 || t.parentT == null)) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// World position comes from the parents' positions and scales alone; this stub has no
			// rotation, unlike Unity, where a parent's rotation also turns the child's offset.
			get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
			set
			{
				if (parentT == null) { localPosition = value; return; }
				Vector3 s = parentT.lossyScale;
				Vector3 d = value - parentT.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}
		public Vector3 lossyScale
		{
			get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
		}
		public Transform parent { get { return parentT; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			if (parentT != null) parentT.children.Remove(this);
			parentT = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays) position = world;
		}

		/// <summary>A direct child by name (active or not), or a path of names below this one.</summary>
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => !c.destroyed && c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform Find(string name) { return FindChild(name); }

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Translate(Vector3 translation) { position = position + translation; }

		public IEnumerator GetEnumerator() { return children.Where(c => !c.destroyed).ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && !destroyed && go.activeInHierarchy; } }
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal Coroutine waitFor;
		internal int startFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>Runs the routine to its first yield now; the engine resumes it once a frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { routine = routine, startFrame = Engine.FrameCount };
			coroutines.Add(c);
			Engine.Step(c);
			return c;
		}
	}
}
