// Stand-in for Unity's engine: the player loop, scene loading and Instantiate's copying. The host
// registers scene builders and prefabs here and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static int suspended;
		internal static string pendingScene, loadedScene = "";

		/// <summary>Registers the builder of a scene, which makes its objects as Unity would load them.</summary>
		public static void Scene(string name, Action builder) { scenes[name] = builder; }
		internal static bool HasScene(string name) { return scenes.ContainsKey(name); }

		/// <summary>Registers a prefab for Resources.Load.</summary>
		public static void Resource(string path, Object prefab) { resources[path] = prefab; }

		/// <summary>An object outside the scene, with no lifecycle, for Instantiate to copy.</summary>
		public static GameObject Prefab(string name) {
			GameObject g = new GameObject(name);
			g.prefab = true;
			return g;
		}

		/// <summary>Every object of the scene, active or not, in the order they were made.</summary>
		public static GameObject[] Objects() { return all.Where(g => !Root(g).prefab).ToArray(); }
		static GameObject Root(GameObject g) { return g.transform.parent == null ? g : Root(g.transform.parent.gameObject); }

		/// <summary>One frame: Start, FixedUpdate, trigger contacts, Update, then destroys and a scene load.</summary>
		public static void Step() {
			Time.frameCount++;
			// Each frame lasts exactly fixedDeltaTime times timeScale in this stub, unlike Unity,
			// whose deltaTime is the measured real frame time.
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.unscaledDeltaTime = Time.fixedDeltaTime;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour m in Live()) {
				if (!m.started && m.live) {
					m.started = true;
					Call(m, "Start");
				}
			}
			// FixedUpdate runs once per frame here, and not at all while timeScale is zero, unlike
			// Unity, which runs it as many times as fixed steps have elapsed.
			if (Time.timeScale != 0) foreach (MonoBehaviour m in Live()) if (m.started && m.live) Call(m, "FixedUpdate");
			Contacts();
			foreach (MonoBehaviour m in Live()) if (m.started && m.live) Call(m, "Update");
			EndOfFrame();
		}

		static List<MonoBehaviour> Live() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in all.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components) if (c is MonoBehaviour m && m.live) list.Add(m);
			return list;
		}

		static void Call(Component c, string method, params object[] args) {
			if (c.destroyed) return;
			Type type = c.GetType();
			if (!methods.TryGetValue((type, method), out MethodInfo info)) {
				for (Type t = type; t != null && info == null; t = t.BaseType)
					info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
				methods[(type, method)] = info;
			}
			if (info == null) return;
			try {
				info.Invoke(c, args);
			} catch (TargetInvocationException e) {
				// An exception thrown by a script stops the whole frame here, while Unity logs it
				// and goes on with the other scripts.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static void Activate(GameObject g) {
			if (suspended > 0 || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray()) {
				if (!(c is MonoBehaviour m) || m.destroyed) continue;
				if (!m.awoken) {
					m.awoken = true;
					Call(m, "Awake");
				}
				if (m.enabled && !m.live && g.activeInHierarchy) {
					m.live = true;
					Call(m, "OnEnable");
				}
			}
			foreach (Transform child in g.transform.children.ToArray()) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject g) {
			foreach (Component c in g.components) if (c is MonoBehaviour m) m.live = false;
			foreach (Transform child in g.transform.children) Deactivate(child.gameObject);
		}

		// A trigger contact begins when two active colliders, one a trigger, come within the sum of their radii.
		static void Contacts() {
			// Only OnTriggerEnter is sent, and every collider counts as a sphere; Unity also sends
			// OnTriggerStay and OnTriggerExit and tests the real collider shapes.
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject g in all.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components) if (c is Collider col && col.enabled) colliders.Add(col);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject) continue;
					if ((a.transform.position - b.transform.position).magnitude >= a.radius + b.radius) continue;
					now.Add((a, b));
					if (contacts.Contains((a, b)) || contacts.Contains((b, a))) continue;
					foreach (Component c in a.gameObject.components.ToArray()) if (c is MonoBehaviour) Call(c, "OnTriggerEnter", b);
					foreach (Component c in b.gameObject.components.ToArray()) if (c is MonoBehaviour) Call(c, "OnTriggerEnter", a);
				}
			}
			contacts = now;
		}

		static void EndOfFrame() {
			Object[] doomed = pendingDestroy.ToArray();
			pendingDestroy.Clear();
			foreach (Object o in doomed) {
				if (o is GameObject g) {
					if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
					Remove(g);
				} else if (o is Component c) {
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
			}
			if (pendingScene != null) {
				string name = pendingScene;
				pendingScene = null;
				LoadNow(name);
			}
		}

		static void Remove(GameObject g) {
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			all.Remove(g);
			foreach (Transform child in g.transform.children) Remove(child.gameObject);
		}

		static void LoadNow(string name) {
			foreach (GameObject g in all.ToArray()) Remove(g);
			// Registered resources are dropped on each scene load, unlike Unity, whose Resources
			// stay loadable in any scene.
			resources.Clear();
			contacts.Clear();
			pendingDestroy.Clear();
			loadedScene = name;
			suspended++;
			try {
				scenes[name]();
			} finally {
				suspended--;
			}
			foreach (GameObject g in all.ToArray()) if (g.transform.parent == null) Activate(g);
		}

		// Copies a GameObject with its children and components; references inside the copied
		// hierarchy point at the copies.
		internal static Object Clone(Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<(Component, Component)> copies = new List<(Component, Component)>();
			suspended++;
			GameObject root;
			try {
				root = CopyTree(source, map, copies);
				foreach ((Component from, Component to) in copies) CopyFields(from, to, map);
				root.name = source.name + "(Clone)";
				root.transform.position = source.transform.position;
				root.transform.rotation = source.transform.rotation;
			} finally {
				suspended--;
			}
			Activate(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> copies) {
			GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copies.Add((source.transform, copy.transform));
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component cc = copy.AddComponent(c.GetType());
				map[c] = cc;
				copies.Add((c, cc));
			}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, map, copies).transform.SetParent(copy.transform, false);
			return copy;
		}

		static void CopyFields(Component source, Component copy, Dictionary<object, object> map) {
			for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) f.SetValue(copy, Map(f.GetValue(source), map));
		}

		static object Map(object value, Dictionary<object, object> map) {
			if (value is Object o) return map.TryGetValue(o, out object copy) ? copy : value;
			// A UnityEvent comes out empty in the copy, unlike Unity, which copies its persistent
			// listeners.
			if (value is Events.UnityEventBase) return Activator.CreateInstance(value.GetType());
			if (value is Array array) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Map(item, map));
				return copy;
			}
			return value;
		}
	}
}
