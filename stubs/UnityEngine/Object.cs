// Stand-in for Unity's objects (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour): the scene, life cycle, messages and coroutines.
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
		public virtual string name { get; set; }
		internal virtual bool dead => destroyed;

		// As in Unity, a destroyed object compares equal to null and is false.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.dead, bNull = b is null || b.dead;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;

		internal Object Clone() => (Object)MemberwiseClone();
		internal virtual void Kill() => destroyed = true;

		public static void Destroy(Object obj, float t = 0)
		{
			// Unity destroys at the end of the current frame; here a zero delay kills the object
			// at once, so it reads as null and leaves its list within the call.
			if (t > 0) PlayerLoop.destroys.Add((Time.time + t, obj));
			else if (obj) obj.Kill();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here: a component passed as original throws
			// InvalidCastException, where Unity would clone its GameObject.
			Transform from = ((GameObject)original).transform;
			GameObject copy = from.gameObject.Copy(null, rotation * Quaternion.Inverse(from.rotation), from.position, position);
			copy.name = original.name + "(Clone)";
			if (copy.activeInHierarchy && !GameObject.building) copy.Wake();
			return copy;
		}

		public static T[] FindObjectsOfType<T>() where T : Object =>
			GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static Object FindObjectOfType(Type type) => FindObjectsOfType<Component>().FirstOrDefault(type.IsInstanceOfType);
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static bool building;
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.up is null || transform.up.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was && !activeInHierarchy)
				foreach (MonoBehaviour m in Tree(true).SelectMany(g => g.components).OfType<MonoBehaviour>())
					m.routines.ForEach(r => r.stopped = true);
			// Only Awake is sent on activation here; Unity also sends OnEnable.
			if (!was && activeInHierarchy && !building) Wake();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			if (transform is not null && activeInHierarchy && !building) Wake();
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => Tree(false).SelectMany(g => g.components).OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		public static GameObject Find(string name) => scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Component[] receivers = components.Where(c => c.Method(methodName) != null).ToArray();
			foreach (Component c in receivers) c.Call(methodName, value);
			if (receivers.Length == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// This object and its children; with all false, inactive children and theirs are left out.
		internal IEnumerable<GameObject> Tree(bool all)
		{
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				if (all || child.gameObject.activeSelf)
					foreach (GameObject g in child.gameObject.Tree(all)) yield return g;
		}

		internal void Wake()
		{
			foreach (Component c in Tree(false).SelectMany(g => g.components).ToArray())
				if (!c.awake) { c.awake = true; c.Call("Awake"); }
		}

		internal override void Kill()
		{
			foreach (GameObject g in Tree(true).ToArray()) { g.destroyed = true; scene.Remove(g); }
			transform.SetParent(null);
		}

		internal GameObject Copy(Transform parent, Quaternion turn, Vector3 from, Vector3 to)
		{
			GameObject g = (GameObject)Clone();
			g.components = components.Select(c => c.CopyTo(g)).ToList();
			g.transform = g.GetComponent<Transform>();
			g.transform.children = new List<Transform>();
			g.transform.up = null;
			g.transform.position = to + turn * (transform.position - from);
			g.transform.rotation = turn * transform.rotation;
			g.transform.SetParent(parent);
			scene.Add(g);
			foreach (Transform child in transform.children) child.gameObject.Copy(g.transform, turn, from, to);
			return g;
		}
	}

	public class Component : Object
	{
		internal bool awake, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool dead => destroyed || gameObject.dead;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

		internal override void Kill() { destroyed = true; gameObject.components.Remove(this); }

		internal virtual Component CopyTo(GameObject g)
		{
			Component c = (Component)Clone();
			c.gameObject = g;
			c.awake = c.started = false;
			return c;
		}

		// Unity calls the scripts' methods by name, private ones too.
		internal MethodInfo Method(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		internal object Call(string name, object value = null)
		{
			MethodInfo m = Method(name);
			return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal class Routine { internal string name; internal IEnumerator body; internal float until; internal int frame; internal bool stopped; }
		internal List<Routine> routines = new List<Routine>();

		public void StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public void StartCoroutine(string methodName, object value) => Run((IEnumerator)Call(methodName, value), methodName);
		public void StartCoroutine(IEnumerator routine) => Run(routine, null);
		public void StopCoroutine(string methodName) => routines.FindAll(r => r.name == methodName).ForEach(r => r.stopped = true);

		void Run(IEnumerator body, string name)
		{
			Routine r = new Routine { name = name, body = body };
			routines.Add(r);
			Step(r);
		}

		// Runs to the next yield; a coroutine stopped on the way ends there.
		void Step(Routine r)
		{
			// Any yielded value other than WaitForSeconds, another coroutine included, waits just
			// one frame here, where Unity waits for that coroutine to finish.
			if (!r.stopped && r.body.MoveNext() && !r.stopped)
			{
				r.frame = Time.frameCount;
				r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			}
			else routines.Remove(r);
		}

		internal void Resume()
		{
			foreach (Routine r in routines.ToArray())
				if (r.stopped || r.frame < Time.frameCount && Time.time >= r.until) Step(r);
		}

		internal override Component CopyTo(GameObject g)
		{
			MonoBehaviour m = (MonoBehaviour)base.CopyTo(g);
			m.routines = new List<Routine>();
			return m;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
}
