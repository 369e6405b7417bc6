// Stands in for Unity's engine: objects, components, their messages, a frame loop, coroutines and box triggers, only as far as the game's scripts and the start need them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal virtual bool Dead => destroyed;

		public static bool operator ==(Object a, Object b) => a is null || a.Dead ? b is null || b.Dead : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object o) => Engine.doomed.Add(o);
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) => Engine.Clone(original, position, parent);
		public static T FindObjectOfType<T>() where T : Component => Engine.All<T>().FirstOrDefault();
	}

	public class GameObject : Object
	{
		public string tag;
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject()
		{
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			activeSelf = value;
			Engine.Sync(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, enabled, started;
		internal override bool Dead => destroyed || gameObject.destroyed;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal Component Copy() => (Component)MemberwiseClone();
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, steps = routine });
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get => parent is null ? localPosition : parent.position + localPosition;
			set => localPosition = parent is null ? value : value - parent.position;
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public IEnumerator GetEnumerator() => children.GetEnumerator();
	}

	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float until;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		static List<Routine> routines = new List<Routine>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static int frame;
		public static bool quit;

		public static void Reset()
		{
			objects.ForEach(o => o.destroyed = true);
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			touching.Clear();
			Input.axes.Clear();
			frame = 0;
			Time.time = 0;
			quit = false;
		}

		public static void Frame()
		{
			Time.time = ++frame * Time.deltaTime;
			objects.Where(o => o.transform.parent is null).ToList().ForEach(Sync);
			Each(c => !c.started, c =>
			{
				c.started = true;
				Call(c, "Start");
			});
			// Bodies only move by their velocity here; unlike Unity, no gravity or mass acts on a
			// Rigidbody2D.
			foreach (Rigidbody2D body in All<Rigidbody2D>())
				body.transform.position += Time.deltaTime * body.velocity;
			List<Collider2D> colliders = All<Collider2D>();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			// Every pair of active colliders gets trigger messages here, while Unity sends them
			// only when one collider is a trigger and a Rigidbody2D is involved; boxes are
			// compared by centre and size alone, ignoring rotation and z.
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (Overlap(colliders[i], colliders[j]))
						now.Add((colliders[i], colliders[j]));
			foreach (var pair in now.Except(touching).ToList())
				Trigger(pair, "OnTriggerEnter2D");
			foreach (var pair in touching.Except(now).ToList())
				Trigger(pair, "OnTriggerExit2D");
			touching = now;
			Each(c => true, c => Call(c, "Update"));
			foreach (Routine routine in routines.ToList())
			{
				if (routine.owner.Dead)
					routines.Remove(routine);
				else if (Time.time > routine.until)
					Step(routine);
			}
			foreach (Object o in doomed)
			{
				o.destroyed = true;
				if (o is GameObject dead)
					Kill(dead);
				else
					((Component)o).gameObject.components.Remove((Component)o);
			}
			doomed.Clear();
		}

		internal static List<T> All<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();

		static void Each(Func<Component, bool> when, Action<Component> act)
		{
			foreach (GameObject o in objects.ToList())
				foreach (Component c in o.components.ToList())
					if (o.activeInHierarchy && !c.Dead && when(c))
						act(c);
		}

		internal static void Sync(GameObject o)
		{
			foreach (Component c in o.components.ToList())
			{
				if (o.activeInHierarchy && !c.enabled)
				{
					if (!c.awoken)
					{
						c.awoken = true;
						Call(c, "Awake");
					}
					c.enabled = true;
					Call(c, "OnEnable");
				}
				else if (!o.activeInHierarchy && c.enabled)
				{
					c.enabled = false;
					Call(c, "OnDisable");
					routines.RemoveAll(r => ReferenceEquals(r.owner, c));
				}
			}
			foreach (Transform child in o.transform.children.ToList())
				Sync(child.gameObject);
		}

		/// <summary>
		/// Destroying an object here calls no OnDisable or OnDestroy; Unity calls both.
		/// </summary>
		static void Kill(GameObject o)
		{
			o.destroyed = true;
			objects.Remove(o);
			foreach (Transform child in o.transform.children.ToList())
				Kill(child.gameObject);
			o.transform.parent = null;
		}

		internal static GameObject Clone(GameObject original, Vector3 position, Transform parent)
		{
			// A clone always starts active here, whereas Unity copies the original's active state,
			// so clones of inactive prefabs run at once.
			GameObject clone = new GameObject { tag = original.tag };
			clone.transform.parent = parent;
			clone.transform.position = position;
			Dictionary<object, object> mine = new Dictionary<object, object> { [original] = clone, [original.transform] = clone.transform };
			foreach (Component c in original.components.Skip(1))
			{
				Component copy = c.Copy();
				clone.components.Add(copy);
				mine[c] = copy;
			}
			foreach (Component c in clone.components.Skip(1))
				for (Type type = c.GetType(); type != null; type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(c);
						if (value != null && mine.TryGetValue(value, out object own))
							field.SetValue(c, own);
					}
			Sync(clone);
			return clone;
		}

		internal static void Step(Routine routine)
		{
			routines.Remove(routine);
			try
			{
				if (!routine.steps.MoveNext())
					return;
			}
			catch (Exception e)
			{
				Log(e);
				return;
			}
			routine.until = Time.time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
			routines.Add(routine);
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector3 d = a.transform.position - b.transform.position;
			return Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y;
		}

		static void Trigger((Collider2D a, Collider2D b) pair, string message)
		{
			foreach ((Collider2D to, Collider2D other) in new[] { pair, (pair.b, pair.a) })
				if (!to.Dead && to.gameObject.activeInHierarchy)
					foreach (Component c in to.gameObject.components.ToList())
						Call(c, message, other);
		}

		static void Call(Component c, string name, params object[] args)
		{
			MethodInfo method = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				method?.Invoke(c, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Log(e.InnerException);
			}
		}

		static void Log(Exception e) => Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
	}
}
