// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour): only what the project calls, with the message rules that Host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		/// <summary>
		/// Only the same reference is equal here; Unity's Equals, like ==, also treats a destroyed
		/// object as equal to null.
		/// </summary>
		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, null, map);
			foreach (Object o in map.Values)
			{
				if (o is Component)
				{
					Remap(o, map);
				}
			}
			Host.Wake(copy);
			return map[original];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			// Position and rotation are set after Instantiate has already run Awake and OnEnable
			// on the copy; in Unity those calls already see them.
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			// The copy keeps the source's name; Unity appends "(Clone)".
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.active = source.active;
			copy.transform.SetParent(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform)
				{
					continue;
				}
				// Copies every field, non-serialized ones included; Unity copies only serialized
				// state.
				var clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is Behaviour)
				{
					((Behaviour)clone).ResetState();
				}
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform)
			{
				Clone(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static void Remap(Object target, Dictionary<Object, Object> map)
		{
			for (Type type = target.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(target);
					Object mapped;
					if (value is Object && map.TryGetValue((Object)value, out mapped))
					{
						f.SetValue(target, mapped);
					}
					else if (value is Array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						var array = (Array)((Array)value).Clone();
						for (int i = 0; i < array.Length; i++)
						{
							var item = array.GetValue(i) as Object;
							if (item != null && map.TryGetValue(item, out mapped))
							{
								array.SetValue(mapped, i);
							}
						}
						f.SetValue(target, array);
					}
				}
			}
		}

		public static void Destroy(Object o)
		{
			Destroy(o, 0f);
		}

		public static void Destroy(Object o, float delay)
		{
			Host.destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}

		public static void DestroyImmediate(Object o)
		{
			var go = o as GameObject;
			if (go != null)
			{
				Host.DestroyTree(go);
				return;
			}
			var c = (Component)o;
			if (c is Behaviour)
			{
				Host.Deactivate((Behaviour)c);
			}
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object o)
		{
			Transform t = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
			while (t.parent != null)
			{
				t = t.parent;
			}
			t.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Host.objects)
			{
				if (go.activeInHierarchy)
				{
					foreach (Component c in go.components)
					{
						if (type.IsInstanceOfType(c))
						{
							return c;
						}
					}
				}
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal bool active = true;
		internal bool keepOnLoad, prefab;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == active)
			{
				return;
			}
			if (!value)
			{
				var live = Host.LiveBehaviours(Host.Tree(this));
				active = false;
				foreach (Behaviour b in live)
				{
					Host.Deactivate(b);
				}
				return;
			}
			active = true;
			Host.Wake(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			Host.Wake(this);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found)
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					found.Add((T)(object)c);
				}
			}
			foreach (Transform child in transform)
			{
				if (child.gameObject.active)
				{
					child.gameObject.Collect(found);
				}
			}
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			// Sends to inactive objects too; Unity sends no messages to them.
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour)
				{
					received |= Host.Call((MonoBehaviour)c, methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only; Unity also accepts a path with slashes.
			return Host.objects.Find(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Host.objects.Find(g => g.tag == tag && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name
		{
			get { return gameObject == null ? null : gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal bool awoken, live, started;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				_enabled = value;
				if (!value)
				{
					Host.Deactivate(this);
				}
				else if (gameObject != null)
				{
					Host.Wake(gameObject);
				}
			}
		}

		internal void ResetState()
		{
			awoken = live = started = false;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// On an inactive object the coroutine is dropped silently at its first step; Unity
			// logs an error and does not start it.
			var c = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add(c);
			Host.Step(c);
			return c;
		}

		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Time.time + time, frame = Time.frameCount });
		}
	}
}
