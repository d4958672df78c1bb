// Stand-in for the Unity engine's player loop (not the real one): loads scenes, runs frames and delivers
// input (tap, touch on a 3D object, NGUI click, back key, pause/resume, quit); prints the screen as text.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStub
{
	public class Player
	{
		readonly float fps;
		bool paused;

		// A fresh app process: every object goes (DontDestroyOnLoad ones too) and the engine's state is reset.
		public Player(string persistentDataPath, string contentPath = null, float fps = 30)
		{
			this.fps = fps;
			Runtime.Reset();
			Time.Reset();
			UnityEngine.Screen.Reset();
			RenderSettings.Reset();
			Resources.Reset();
			Input.Clear();
			Input.mousePosition = Vector3.zero;
			UIButton.current = null;
			Localization.language = "English";
			Application.loadedLevelName = null;
			Application.targetFrameRate = -1;
			Application.contentPath = contentPath ?? AppContext.BaseDirectory;
			Application.persistentDataPath = persistentDataPath;
		}

		public bool HasQuit
		{
			get { return Runtime.hasQuit; }
		}

		public void LoadScene(string name)
		{
			Runtime.LoadScene(name);
		}

		public void Frame()
		{
			Runtime.Frame(1f / fps, null);
		}

		// Frames until `seconds` of unscaled time have passed (at least one); none while the app is paused.
		public void Wait(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds * fps - 1e-3));
			for (int i = 0; i < frames && !HasQuit && !paused; i++) {
				Frame();
			}
		}

		public void Tap()
		{
			Input.mouseUp = true;
			Frame();
		}

		public bool Touch(string name)
		{
			foreach (GameObject go in Runtime.Walk(true)) {
				if (Matches(go, name) && go.GetComponent<Collider>()) {
					Runtime.pointerTarget = go;
					Tap();
					return true;
				}
			}
			return false;
		}

		public bool Click(string name)
		{
			UIButton button = null;
			foreach (GameObject go in Runtime.Walk(true)) {
				UIButton b = go.GetComponent<UIButton>();
				if (Matches(go, name) && b && b.enabled && b.isEnabled) {
					button = b;
					break;
				}
			}
			if (!button) {
				return false;
			}
			Input.mouseUp = true;
			Runtime.Frame(1f / fps, () => {
				UIButton.current = button;
				try {
					foreach (EventDelegate d in button.onClick.ToArray()) {
						Runtime.Guard(() => d.Execute());
					}
				} finally {
					UIButton.current = null;
				}
			});
			return true;
		}

		public void Back()
		{
			Input.escape = true;
			Frame();
		}

		public void Pause()
		{
			Runtime.SendAll("OnApplicationPause", true);
			paused = true;
		}

		public void Resume()
		{
			paused = false;
			Runtime.SendAll("OnApplicationPause", false);
			Frame();
		}

		public void Quit()
		{
			Runtime.Quit();
		}

		// One line per item in hierarchy order: active labels, active text meshes, and what a touch can hit.
		public string Screen()
		{
			List<string> lines = new List<string>();
			foreach (GameObject go in Runtime.Walk(true)) {
				bool touch = false;
				foreach (Component c in go.components) {
					if (c is UILabel label && label.enabled) {
						lines.Add("[label] " + Runtime.PathOf(go) + ": " + OneLine(label.text));
					} else if (c is TextMesh mesh) {
						lines.Add("[text3d] " + Runtime.PathOf(go) + ": " + OneLine(mesh.text));
					} else if (c is Collider && !touch) {
						touch = true;
						lines.Add("[touch] " + go.name);
					}
				}
			}
			return lines.Count == 0 ? "" : string.Join("\n", lines) + "\n";
		}

		public string Label(string nameOrPathSuffix)
		{
			foreach (GameObject go in Runtime.Walk(true)) {
				UILabel label = go.GetComponent<UILabel>();
				if (label && label.enabled && Matches(go, nameOrPathSuffix)) {
					return label.text;
				}
			}
			return null;
		}

		public GameObject Find(string nameOrPathSuffix)
		{
			foreach (GameObject go in Runtime.Walk(false)) {
				if (Matches(go, nameOrPathSuffix)) {
					return go;
				}
			}
			return null;
		}

		static bool Matches(GameObject go, string nameOrPathSuffix)
		{
			if (go.name == nameOrPathSuffix) {
				return true;
			}
			if (!nameOrPathSuffix.Contains('/')) {
				return false;
			}
			string path = Runtime.PathOf(go);
			return path == nameOrPathSuffix || path.EndsWith("/" + nameOrPathSuffix);
		}

		static string OneLine(string text)
		{
			return (text ?? "").Replace("\r", "").Replace("\n", "\\n");
		}
	}
}
