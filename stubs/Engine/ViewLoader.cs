// Stand-in for the Unity engine (not the real one): Resources.Load and the loader of the plain-text view
// (scenes in Scenes/<Name>.scene, prefabs in Resources/<path>.prefab; format in the build spec).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		static Object Load(string path, Type type)
		{
			bool clip = type == typeof(AudioClip);
			string key = clip ? path + "|clip" : path;
			if (cache.TryGetValue(key, out Object cached)) {
				return Cast(cached, type);
			}
			string file = Path.Combine(Application.contentPath, "Resources", path);
			string lastName = path.Substring(path.LastIndexOf('/') + 1);
			Object asset;
			if (File.Exists(file + ".prefab")) {
				asset = ViewLoader.LoadPrefab(file + ".prefab");
			} else if (File.Exists(file + ".txt")) {
				asset = new TextAsset(lastName, File.ReadAllText(file + ".txt"));
			} else if (clip) {
				asset = new AudioClip { name = lastName };
			} else {
				GameObject blank = new GameObject(lastName, true);
				blank.isAsset = true;
				asset = blank;
			}
			cache[key] = asset;
			return Cast(asset, type);
		}

		static Object Cast(Object asset, Type type)
		{
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) {
				return go.GetComponent(type);
			}
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		internal static void Reset()
		{
			cache.Clear();
		}
	}

	internal static class ViewLoader
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static bool scannedFolder;

		sealed class Pending
		{
			internal Component component;
			internal string member;
			internal string value;
			internal string where;
		}

		internal static GameObject LoadPrefab(string file)
		{
			List<GameObject> roots = Parse(File.ReadAllText(file), file);
			if (roots.Count != 1) {
				throw new FormatException(file + ": a prefab holds exactly one root object, found " + roots.Count);
			}
			MarkAsset(roots[0]);
			return roots[0];
		}

		static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			foreach (Transform child in go.transform.children) {
				MarkAsset(child.gameObject);
			}
		}

		// Builds the objects of a view file outside the scene (roots stay detached; the caller attaches them).
		internal static List<GameObject> Parse(string text, string source)
		{
			List<GameObject> roots = new List<GameObject>();
			List<GameObject> stack = new List<GameObject>();
			List<Pending> pending = new List<Pending>();
			string[] lines = text.Replace("\r", "").Split('\n');
			for (int n = 0; n < lines.Length; n++) {
				string line = lines[n];
				string trimmed = line.Trim();
				if (trimmed.Length == 0 || trimmed[0] == '#') {
					continue;
				}
				string where = source + ":" + (n + 1);
				int spaces = 0;
				while (line[spaces] == ' ') {
					spaces++;
				}
				int depth = spaces / 2;
				if (depth > stack.Count) {
					throw new FormatException(where + ": indented deeper than one level below its parent");
				}
				List<KeyValuePair<string, string>> tokens = Tokenize(line, where);
				GameObject go = new GameObject(tokens[0].Key, true);
				stack.RemoveRange(depth, stack.Count - depth);
				if (depth == 0) {
					roots.Add(go);
				} else {
					go.detached = false;
					go.transform.Attach(stack[depth - 1].transform);
				}
				stack.Add(go);

				Component component = null;
				for (int i = 1; i < tokens.Count; i++) {
					string key = tokens[i].Key;
					string value = tokens[i].Value;
					if (value == null) {
						if (component == null && key == "inactive") {
							go.selfActive = false;
						} else if (key.Length > 0 && char.IsUpper(key[0])) {
							Type type = FindType(key);
							if (type == null) {
								throw new FormatException(where + ": no component type named " + key);
							}
							component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
						} else {
							throw new FormatException(where + ": unknown token " + key);
						}
					} else if (component == null) {
						switch (key) {
						case "tag":
							go.tag = value;
							break;
						case "pos":
							go.transform.localPosition = (Vector3)Convert(value, typeof(Vector3), where);
							break;
						case "rot":
							go.transform.localEulerAngles = (Vector3)Convert(value, typeof(Vector3), where);
							break;
						case "scale":
							go.transform.localScale = (Vector3)Convert(value, typeof(Vector3), where);
							break;
						default:
							throw new FormatException(where + ": " + key + "= needs a component before it");
						}
					} else if (value.StartsWith("@")) {
						pending.Add(new Pending { component = component, member = key, value = value.Substring(1), where = where });
					} else {
						SetMember(component, key, value, where, null);
					}
				}
			}
			foreach (Pending p in pending) {
				Resolve(p, roots);
			}
			return roots;
		}

		static List<KeyValuePair<string, string>> Tokenize(string line, string where)
		{
			List<KeyValuePair<string, string>> tokens = new List<KeyValuePair<string, string>>();
			StringBuilder sb = new StringBuilder();
			int i = 0;
			while (i < line.Length) {
				if (char.IsWhiteSpace(line[i])) {
					i++;
					continue;
				}
				sb.Clear();
				int equals = -1;
				bool quoted = false;
				for (; i < line.Length; i++) {
					char c = line[i];
					if (quoted) {
						if (c == '\\' && i + 1 < line.Length) {
							char e = line[++i];
							sb.Append(e == 'n' ? '\n' : e);
						} else if (c == '"') {
							quoted = false;
						} else {
							sb.Append(c);
						}
					} else if (char.IsWhiteSpace(c)) {
						break;
					} else if (c == '"') {
						quoted = true;
					} else {
						if (c == '=' && equals < 0) {
							equals = sb.Length;
						}
						sb.Append(c);
					}
				}
				if (quoted) {
					throw new FormatException(where + ": unterminated quote");
				}
				string token = sb.ToString();
				tokens.Add(equals < 0
					? new KeyValuePair<string, string>(token, null)
					: new KeyValuePair<string, string>(token.Substring(0, equals), token.Substring(equals + 1)));
			}
			return tokens;
		}

		static void Resolve(Pending p, List<GameObject> roots)
		{
			string path = p.value;
			string method = null;
			bool onClick = p.component is UIButton && p.member == "onClick";
			if (onClick) {
				int colon = path.LastIndexOf(':');
				if (colon < 0) {
					throw new FormatException(p.where + ": onClick needs @Path:Method");
				}
				method = path.Substring(colon + 1);
				path = path.Substring(0, colon);
			}
			GameObject target = FindPath(path, roots);
			if (target == null) {
				throw new FormatException(p.where + ": no object at @" + path);
			}
			if (onClick) {
				MonoBehaviour behaviour = target.components.OfType<MonoBehaviour>()
					.FirstOrDefault(mb => Runtime.FindMethod(mb.GetType(), method, -1) != null);
				if (behaviour == null) {
					throw new FormatException(p.where + ": nothing on @" + path + " has a method " + method);
				}
				EventDelegate d = new EventDelegate();
				d.Set(behaviour, method);
				((UIButton)p.component).onClick.Add(d);
				return;
			}
			SetMember(p.component, p.member, null, p.where, target);
		}

		static GameObject FindPath(string path, List<GameObject> roots)
		{
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject root in roots) {
				if (root.name != first) {
					continue;
				}
				if (slash < 0) {
					return root;
				}
				Transform found = root.transform.Find(path.Substring(slash + 1));
				if (found != null) {
					return found.gameObject;
				}
			}
			return null;
		}

		static void SetMember(Component component, string name, string text, string where, GameObject reference)
		{
			Type owner = component.GetType();
			// Only public instance fields and writable public properties are set here, unlike
			// Unity's serializer, which also fills non-public fields marked SerializeField and
			// does not call property setters.
			FieldInfo field = owner.GetField(name, BindingFlags.Public | BindingFlags.Instance);
			PropertyInfo property = field == null ? owner.GetProperty(name, BindingFlags.Public | BindingFlags.Instance) : null;
			if (field == null && (property == null || !property.CanWrite)) {
				throw new FormatException(where + ": " + owner.Name + " has no public field or property " + name);
			}
			Type type = field != null ? field.FieldType : property.PropertyType;
			object value;
			if (reference != null) {
				if (type == typeof(GameObject)) {
					value = reference;
				} else if (typeof(Component).IsAssignableFrom(type)) {
					value = reference.GetComponent(type);
					if (value == null) {
						throw new FormatException(where + ": " + reference.name + " has no " + type.Name);
					}
				} else {
					throw new FormatException(where + ": " + name + " does not take an @ reference");
				}
			} else {
				value = Convert(text, type, where);
			}
			if (field != null) {
				field.SetValue(component, value);
			} else {
				property.SetValue(component, value);
			}
		}

		static object Convert(string text, Type type, string where)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			try {
				if (type == typeof(string)) {
					return text;
				}
				if (type == typeof(int)) {
					return int.Parse(text, inv);
				}
				if (type == typeof(long)) {
					return long.Parse(text, inv);
				}
				if (type == typeof(float)) {
					return float.Parse(text, inv);
				}
				if (type == typeof(double)) {
					return double.Parse(text, inv);
				}
				if (type == typeof(bool)) {
					return bool.Parse(text);
				}
				if (type.IsEnum) {
					return Enum.Parse(type, text);
				}
				float[] f = text.Split(',').Select(s => float.Parse(s, inv)).ToArray();
				if (type == typeof(Vector2) && f.Length == 2) {
					return new Vector2(f[0], f[1]);
				}
				if (type == typeof(Vector3) && f.Length == 3) {
					return new Vector3(f[0], f[1], f[2]);
				}
				if (type == typeof(Color) && f.Length == 4) {
					return new Color(f[0], f[1], f[2], f[3]);
				}
			} catch (FormatException) {
			} catch (ArgumentException) {
			} catch (OverflowException) {
			}
			throw new FormatException(where + ": cannot read \"" + text + "\" as " + type.Name);
		}

		// Component types by simple name, from the loaded assemblies that build on this one
		// (and, once, from the other assemblies in the program's folder).
		static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type type)) {
				return type;
			}
			type = SearchLoaded(name);
			if (type == null && !scannedFolder) {
				scannedFolder = true;
				HashSet<string> loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
				foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll")) {
					try {
						AssemblyName assemblyName = AssemblyName.GetAssemblyName(dll);
						if (!loaded.Contains(assemblyName.Name)) {
							Assembly.Load(assemblyName);
						}
					} catch (Exception) {
					}
				}
				type = SearchLoaded(name);
			}
			if (type != null) {
				types[name] = type;
			}
			return type;
		}

		static Type SearchLoaded(string name)
		{
			Assembly engine = typeof(Component).Assembly;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				if (a != engine && !a.GetReferencedAssemblies().Any(r => r.Name == engine.GetName().Name)) {
					continue;
				}
				Type[] all;
				try {
					all = a.GetTypes();
				} catch (ReflectionTypeLoadException e) {
					all = e.Types.Where(t => t != null).ToArray();
				}
				foreach (Type t in all) {
					if (t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) {
						return t;
					}
				}
			}
			return null;
		}
	}
}
