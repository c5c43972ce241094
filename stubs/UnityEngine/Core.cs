// Stand-in for the Unity engine (UnityEngine): objects, components, transforms with parents, the
// frame loop that the host runs (Engine.Frame), coroutines, time, input and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;
		// Like Unity, a destroyed object tests false.
		public static implicit operator bool(Object o) { return o is object && !o.destroyed; }
		public static void Destroy(Object o) { Engine.Destroy(o); }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			component.order = Engine.nextOrder++;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }

		/// <summary>This object's and its active children's components, as Unity gives them by default.</summary>
		public T[] GetComponentsInChildren<T>() where T : class
		{
			return components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour>()) Engine.Send(script, methodName, value);
		}

		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name); }
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal int order;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Animation animation { get { return gameObject.animation; } }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		/// <summary>Looking at its own position leaves the rotation as it is.</summary>
		public void LookAt(Vector3 worldPosition) { if ((worldPosition - position).magnitude > 1e-5f) rotation = Quaternion.LookRotation(worldPosition - position); }
		public void Rotate(Vector3 axis, float angle) { rotation = rotation * Quaternion.AngleAxis(angle, axis); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>Runs the routine to its first yield now, and on from the frame loop.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;

		internal void Step()
		{
			if (!routine.MoveNext()) { Engine.coroutines.Remove(this); return; }
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute { }

	/// <summary>
	/// What Unity does around the scripts: the host builds objects, then calls Frame. Each frame
	/// starts new behaviours (in the order they were added), then runs FixedUpdate, the physics
	/// step, Update, the coroutines that are due and OnGUI, on active objects and enabled
	/// behaviours. A script's exception is printed and kept in errors, and the frame goes on.
	/// </summary>
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly List<Exception> errors = new List<Exception>();
		/// <summary>The levels that Application.LoadLevel builds, by index.</summary>
		public static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int nextOrder;

		public static void Frame()
		{
			Time.time += Time.deltaTime;
			foreach (Animation animation in Live<Animation>()) animation.Step(Time.deltaTime);
			StartNew();
			Call("FixedUpdate");
			Physics.Step();
			Call("Update");
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutines.Contains(coroutine) && coroutine.owner.gameObject.activeInHierarchy && Time.time >= coroutine.resumeAt - 1e-4f)
					Catch(coroutine.Step);
			}
			GUI.labels.Clear();
			Call("OnGUI");
			Input.EndFrame();
		}

		/// <summary>Unloads every object, as a new level does.</summary>
		public static void Unload()
		{
			foreach (GameObject obj in objects.ToArray()) Destroy(obj);
			coroutines.Clear();
		}

		/// <summary>The enabled components of type T on active objects, in the order they were added.</summary>
		public static List<T> Live<T>() where T : Behaviour
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).Where(c => c.enabled).OrderBy(c => c.order).ToList();
		}

		static void StartNew()
		{
			List<MonoBehaviour> pending;
			while ((pending = Live<MonoBehaviour>().Where(b => !b.started).ToList()).Count > 0)
			{
				foreach (MonoBehaviour behaviour in pending)
				{
					behaviour.started = true;
					Catch(() => Send(behaviour, "Start"));
				}
			}
		}

		static void Call(string method)
		{
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
			{
				if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.destroyed)
					Catch(() => Send(behaviour, method));
			}
		}

		/// <summary>Sends a message to the scripts of every active object, as PUN's callbacks go.</summary>
		public static void Broadcast(string method, params object[] args)
		{
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour>()) Send(behaviour, method, args);
		}

		static void Catch(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				// Printed once, as a collapsed console shows a repeated error.
				if (!errors.Any(x => x.ToString() == e.ToString())) Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace.Split('\n')[0].Trim());
				errors.Add(e);
			}
		}

		/// <summary>Finds a method of that name and number of parameters, private or inherited.</summary>
		public static MethodInfo FindMethod(Type type, string method, int parameters)
		{
			for (; type != null; type = type.BaseType)
			{
				foreach (MethodInfo info in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (info.Name == method && info.GetParameters().Length == parameters) return info;
			}
			return null;
		}

		/// <summary>Calls the method if the target has it; false if it has not.</summary>
		public static bool Send(object target, string method, params object[] args)
		{
			MethodInfo info = FindMethod(target.GetType(), method, args.Length);
			if (info == null) return false;
			try { info.Invoke(target, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return true;
		}

		internal static void Destroy(Object o)
		{
			o.destroyed = true;
			Component component = o as Component;
			if (component != null) component.gameObject.components.Remove(component);
			GameObject obj = o as GameObject;
			if (obj == null) return;
			objects.Remove(obj);
			foreach (Transform child in obj.transform.children.ToArray()) Destroy(child.gameObject);
		}
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
		public static float time;
	}

	public enum KeyCode { Space, LeftControl }

	/// <summary>Axes and keys that the host sets; a key is down or up for the frame after it is set.</summary>
	public static class Input
	{
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		public static float GetAxis(string axisName) { float value; return axes.TryGetValue(axisName, out value) ? value : 0; }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static void SetKey(KeyCode key, bool pressed) { (pressed ? down : up).Add(key); }
		internal static void EndFrame() { down.Clear(); up.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
