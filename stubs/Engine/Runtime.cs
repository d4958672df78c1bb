// Stand-in for the Unity engine (not the real one): the scene, the frame loop, messages, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	internal static class Runtime
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> timedDestroys = new List<KeyValuePair<Object, double>>();
		static readonly List<Object> endDestroys = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool inFrame;
		internal static bool hasQuit;
		internal static string pendingLevel;
		internal static GameObject pointerTarget;

		sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double due;
		}

		internal static void Reset()
		{
			foreach (GameObject root in roots.ToArray()) {
				MarkDestroyed(root);
			}
			roots.Clear();
			coroutines.Clear();
			invokes.Clear();
			timedDestroys.Clear();
			endDestroys.Clear();
			inFrame = false;
			hasQuit = false;
			pendingLevel = null;
			pointerTarget = null;
		}

		internal static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			int index = list.FindIndex(x => ReferenceEquals(x, item));
			if (index >= 0) {
				list.RemoveAt(index);
			}
		}

		// ---- hierarchy

		internal static List<GameObject> Walk(bool activeOnly)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject root in roots.ToArray()) {
				Collect(root, activeOnly, list);
			}
			return list;
		}

		static void Collect(GameObject go, bool activeOnly, List<GameObject> list)
		{
			if (go.destroyed || (activeOnly && !go.activeInHierarchy)) {
				return;
			}
			list.Add(go);
			foreach (Transform child in go.transform.children) {
				Collect(child.gameObject, activeOnly, list);
			}
		}

		internal static string PathOf(GameObject go)
		{
			Transform parent = go.transform.parentTr;
			return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
		}

		// ---- messages

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			(Type, string, int) key = (type, name, argCount);
			if (methods.TryGetValue(key, out MethodInfo found)) {
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && (argCount < 0 || m.GetParameters().Length == argCount)) {
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		internal static object Call(object target, MethodInfo method, object[] args)
		{
			try {
				return method.Invoke(target, args);
			} catch (TargetInvocationException e) when (e.InnerException != null) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		// Sends a Unity message; like the engine, an exception in game code is printed and the loop goes on.
		internal static object Send(MonoBehaviour mb, string message, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
			if (m == null) {
				return null;
			}
			try {
				return Call(mb, m, args);
			} catch (Exception e) {
				Report(e);
				return null;
			}
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) {
				e = e.InnerException;
			}
			MethodBase at = new System.Diagnostics.StackTrace(e).GetFrame(0)?.GetMethod();
			string where = at != null ? " (at " + at.DeclaringType?.Name + "." + at.Name + ")" : "";
			StubOut.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + where);
		}

		internal static void SendAll(string message, params object[] args)
		{
			foreach (GameObject go in Walk(true)) {
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && go.activeInHierarchy) {
						Send(mb, message, args);
					}
				}
			}
		}

		// Awake for every behaviour that has just become active in hierarchy.
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed && go.activeInHierarchy) {
					Awake(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				Activate(child.gameObject);
			}
		}

		/// <summary>
		/// Only Awake is sent here; Unity follows Awake with OnEnable for an enabled behaviour,
		/// which this stub does not send at this point.
		/// </summary>
		internal static void Awake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Send(mb, "Awake");
		}

		static bool Alive(MonoBehaviour mb)
		{
			return !Object.IsDead(mb) && mb.gameObject.activeInHierarchy;
		}

		static bool Runnable(MonoBehaviour mb)
		{
			return mb.awoken && mb.enabled && Alive(mb);
		}

		// Stops the coroutines and invokes of behaviours that were destroyed or made inactive.
		internal static void Prune()
		{
			foreach (Coroutine c in coroutines) {
				if (!Alive(c.owner)) {
					c.stopped = true;
				}
			}
			coroutines.RemoveAll(c => c.stopped);
			invokes.RemoveAll(i => !Alive(i.owner));
		}

		// ---- coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			// Unity logs an error when a coroutine is started on an inactive object; here the
			// coroutine just comes back already stopped, with no message.
			if (routine == null || !Alive(owner)) {
				c.stopped = true;
				return c;
			}
			coroutines.Add(c);
			c.Step();
			if (c.done || c.stopped) {
				RemoveRef(coroutines, c);
			}
			return c;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			if (Alive(owner)) {
				invokes.Add(new Invocation { owner = owner, method = method, due = Time.now + time });
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done || c.stopped) {
					continue;
				}
				if (!Alive(c.owner)) {
					c.stopped = true;
				} else if (c.Ready(endOfFrame)) {
					c.Step();
				}
			}
			coroutines.RemoveAll(c => c.done || c.stopped);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray()) {
				if (Time.now + 1e-6 < i.due) {
					continue;
				}
				RemoveRef(invokes, i);
				if (Alive(i.owner)) {
					MethodInfo m = FindMethod(i.owner.GetType(), i.method, 0);
					if (m != null) {
						Guard(() => Call(i.owner, m, null));
					}
				}
			}
		}

		internal static void Guard(Action action)
		{
			try {
				action();
			} catch (Exception e) {
				Report(e);
			}
		}

		// ---- frames and scenes

		internal static void Frame(float dt, Action beforeUpdate)
		{
			try {
				if (hasQuit) {
					return;
				}
				Time.Advance(dt);
				inFrame = true;
				beforeUpdate?.Invoke();
				if (hasQuit) {
					return;
				}
				StartAndUpdate();
				if (hasQuit) {
					return;
				}
				RunCoroutines(false);
				RunInvokes();
				for (int i = 0; i < timedDestroys.Count;) {
					if (Time.now + 1e-6 >= timedDestroys[i].Value) {
						Object o = timedDestroys[i].Key;
						timedDestroys.RemoveAt(i);
						DestroyNow(o);
					} else {
						i++;
					}
				}
				RunCoroutines(true);
				while (endDestroys.Count > 0) {
					Object o = endDestroys[0];
					endDestroys.RemoveAt(0);
					DestroyNow(o);
				}
			} finally {
				inFrame = false;
				Input.Clear();
				pointerTarget = null;
			}
			if (!hasQuit && pendingLevel != null) {
				LoadScene(pendingLevel);
				inFrame = true;
				try {
					RunStarts();
				} finally {
					inFrame = false;
				}
			}
		}

		static void StartAndUpdate()
		{
			RunStarts();
			List<MonoBehaviour> updating = new List<MonoBehaviour>();
			foreach (GameObject go in Walk(true)) {
				foreach (Component c in go.components) {
					if (c is MonoBehaviour mb && mb.started) {
						updating.Add(mb);
					}
				}
			}
			foreach (MonoBehaviour mb in updating) {
				if (Runnable(mb)) {
					Send(mb, "Update");
				}
			}
		}

		// Start runs before the first Update; a scene loaded at the end of a frame gets it at once, so
		// the next screen shows the scene as its Start left it.
		static void RunStarts()
		{
			for (int pass = 0; pass < 16; pass++) {
				bool any = false;
				foreach (GameObject go in Walk(true)) {
					foreach (Component c in go.components.ToArray()) {
						if (c is MonoBehaviour mb && !mb.started && Runnable(mb)) {
							any = true;
							mb.started = true;
							if (Send(mb, "Start") is IEnumerator routine) {
								StartCoroutine(mb, routine);
							}
						}
					}
				}
				if (!any) {
					break;
				}
			}
		}

		internal static void LoadScene(string name)
		{
			string file = Path.Combine(Application.contentPath, "Scenes", name + ".scene");
			if (!File.Exists(file)) {
				// A missing scene file throws here, whereas Unity's scene loading logs an error
				// and loads nothing.
				throw new FileNotFoundException("Scene '" + name + "' is not in " + Path.Combine(Application.contentPath, "Scenes"), file);
			}
			pendingLevel = null;
			foreach (GameObject root in roots.ToArray()) {
				if (!root.keepOnLoad) {
					DestroyNow(root);
				}
			}
			Application.loadedLevelName = name;
			List<GameObject> loaded = ViewLoader.Parse(File.ReadAllText(file), file);
			foreach (GameObject root in loaded) {
				root.detached = false;
				roots.Add(root);
			}
			foreach (GameObject root in loaded) {
				Activate(root);
			}
		}

		internal static void Quit()
		{
			if (hasQuit) {
				return;
			}
			hasQuit = true;
			SendAll("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		// ---- Destroy

		internal static void Destroy(Object obj, float t)
		{
			if (Object.IsDead(obj)) {
				return;
			}
			if (t > 0f) {
				timedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
			} else if (inFrame) {
				if (endDestroys.FindIndex(x => ReferenceEquals(x, obj)) < 0) {
					endDestroys.Add(obj);
				}
			} else {
				DestroyNow(obj);
			}
		}

		/// <summary>
		/// Unlike Unity, no OnDisable or OnDestroy message is sent to the behaviours destroyed
		/// here; they are only marked destroyed, and Prune then drops their coroutines and invokes.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (Object.IsDead(obj)) {
				return;
			}
			if (obj is GameObject go) {
				// Destroying an asset returns silently here, whereas Unity logs an error and
				// refuses.
				if (go.isAsset) {
					return;
				}
				go.transform.Detach();
				MarkDestroyed(go);
			} else if (obj is Component c) {
				// Destroying a Transform is silently ignored here; Unity logs an error telling the
				// caller to destroy the game object instead.
				if (c is Transform || c.gameObject.isAsset) {
					return;
				}
				RemoveRef(c.gameObject.components, c);
				c.destroyed = true;
			} else {
				obj.destroyed = true;
			}
			Prune();
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) {
				c.destroyed = true;
			}
			foreach (Transform child in go.transform.children) {
				MarkDestroyed(child.gameObject);
			}
		}

		// ---- Instantiate: a deep copy of the object, its children and its components' fields

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsDead(original)) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original is Component comp ? comp.gameObject : original as GameObject;
			if (source == null) {
				// Unity can instantiate any engine object, such as a ScriptableObject or a
				// material; this stub copies only game objects and components and throws for
				// anything else.
				throw new NotSupportedException("Instantiate of " + original.GetType().Name + " is not supported by the stand-in");
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject copy = CopyTree(source, null, map, sources);
			foreach (Component c in sources) {
				CopyFields(c, (Component)map[c], map);
			}
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			copy.detached = false;
			roots.Add(copy);
			Activate(copy);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> sources)
		{
			GameObject go = new GameObject(source.name, true);
			go.tag = source.tag;
			go.selfActive = source.selfActive;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			if (parent != null) {
				go.detached = false;
				go.transform.Attach(parent);
			}
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					map[c] = go.AddComponent(c.GetType());
					sources.Add(c);
				}
			}
			foreach (Transform child in source.transform.children) {
				CopyTree(child.gameObject, go.transform, map, sources);
			}
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour b) {
				((Behaviour)to).enabled = b.enabled;
			}
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				CopyDeclaredFields(t, from, to, map);
			}
		}

		static void CopyDeclaredFields(Type type, object from, object to, Dictionary<object, object> map)
		{
			// Every instance field is copied here, private ones included, unless it is marked
			// NonSerialized; Unity's Instantiate carries only the fields its serializer keeps,
			// which are public ones or those marked SerializeField. So private state that Unity
			// would leave at its initial value survives the copy here.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (f.IsDefined(typeof(NonSerializedAttribute), false)) {
					continue;
				}
				if (TryCopy(f.GetValue(from), map, out object value)) {
					f.SetValue(to, value);
				}
			}
		}

		// Engine objects inside the copied hierarchy are remapped, others kept; arrays, lists and
		// [Serializable] classes of the game are copied deeply. Other reference types keep the new
		// component's own initial value, as the engine's serializer does not carry them.
		static bool TryCopy(object value, Dictionary<object, object> map, out object result)
		{
			result = value;
			if (value == null || value is string || value.GetType().IsValueType) {
				return true;
			}
			if (value is Object engineObject) {
				if (map.TryGetValue(engineObject, out object mapped)) {
					result = mapped;
				}
				return true;
			}
			Type type = value.GetType();
			if (value is Array array) {
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) {
					if (TryCopy(array.GetValue(i), map, out object item)) {
						copy.SetValue(item, i);
					}
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) {
					list.Add(TryCopy(item, map, out object copied) ? copied : null);
				}
				result = list;
				return true;
			}
			bool serializable = type.IsDefined(typeof(SerializableAttribute), false);
			if (serializable && !(type.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(type)) {
				object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
					? Activator.CreateInstance(type, true)
					: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
					CopyDeclaredFields(t, value, copy, map);
				}
				result = copy;
				return true;
			}
			return false;
		}
	}
}
