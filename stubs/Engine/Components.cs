// Stand-in for the Unity engine (not the real one): Camera, Physics, Collider, Animator, TextMesh, audio,
// Material, RenderSettings, TextAsset; also the UnityEngine.UI namespace and the Bloom image effect.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// The screen point is ignored: the ray always starts at the camera position and points
		/// along its forward axis, unlike Unity, which casts through the given screen point.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position, transform.rotation * new Vector3(0f, 0f, 1f));
		}
	}

	public class Collider : Component
	{
	}

	// A ray hits the active object with a Collider that the player put under the pointer this frame.
	public static class Physics
	{
		/// <summary>
		/// The ray is ignored; the hit comes from the object the pointer was set on, with the hit
		/// point at that object's position, unlike Unity, which traces the ray against colliders.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			GameObject target = Runtime.pointerTarget;
			if (!target || !target.activeInHierarchy) {
				return false;
			}
			Collider collider = target.GetComponent<Collider>();
			if (!collider) {
				return false;
			}
			hitInfo.collider = collider;
			hitInfo.transform = target.transform;
			hitInfo.point = target.transform.position;
			return true;
		}
	}

	public class Animator : Behaviour
	{
		public void SetTrigger(string name)
		{
			StubOut.WriteLine("[anim] " + gameObject.name + ": " + name);
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			playing = true;
			StubOut.WriteLine("[bgm] play " + ClipName(clip) + (loop ? " (loop)" : ""));
		}

		public void Stop()
		{
			if (playing) {
				playing = false;
				StubOut.WriteLine("[bgm] stop");
			}
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			StubOut.WriteLine("[se] " + ClipName(clip));
		}

		static string ClipName(AudioClip clip)
		{
			return clip ? clip.name : "(none)";
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(string name)
		{
			this.name = name;
		}

		public Material(Material source)
		{
			name = source.name;
			foreach (KeyValuePair<string, Color> pair in source.colors) {
				colors[pair.Key] = pair.Value;
			}
		}

		public void SetColor(string name, Color value)
		{
			colors[name] = value;
		}

		public Color GetColor(string name)
		{
			return colors.TryGetValue(name, out Color c) ? c : new Color(0f, 0f, 0f, 0f);
		}
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; } = new Material("Skybox");
		public static Color ambientSkyColor { get; set; } = Color.gray;

		internal static void Reset()
		{
			skybox = new Material("Skybox");
			ambientSkyColor = Color.gray;
		}
	}

	public class TextAsset : Object
	{
		internal TextAsset(string name, string text)
		{
			this.name = name;
			this.text = text;
		}

		public string text { get; private set; }
	}
}

namespace UnityEngine.UI
{
	// Placeholder so that `using UnityEngine.UI;` compiles.
	public class Text : MonoBehaviour
	{
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class Bloom : UnityEngine.MonoBehaviour
	{
	}
}
