// Stand-in for the Unity engine: application, time, input, camera, physics, rendering, audio, GUI,
// web and platform members that src/ calls. Sounds, URLs, achievements and quitting are reported
// to the host (Host.Report); debug output goes to stderr.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string persistentDataPath { get { return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Escape"; } }
		public static void LoadLevel(string name) { Host.RequestLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Host.RequestLevel(name); }
		public static void OpenURL(string url) { Host.Report("url " + url); }
		public static void Quit() { Host.QuitRequested = true; Host.Report("quit"); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Nothing here reads this: Host advances time by the same step whatever it holds, whereas
		/// in Unity a value of 0 stops Time.time and deltaTime.
		/// </summary>
		public static float timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1024 by 576, unlike Unity, which reports the window's size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 576; } }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Host.mouse; } }
		// As in Unity, a mouse button counts as a key.
		public static bool anyKeyDown { get { return Host.key || Host.down; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Host.down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Host.up; }
		public static int touchCount { get { return Host.touches.Length; } }
		public static Touch GetTouch(int index) { return Host.touches[index]; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message)
		{
			Host.Errors.Add(message + string.Empty);
			Console.Error.WriteLine("ERROR " + message);
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static void Label(Rect r, string text) { Host.Drawn.Add("label \"" + text + "\" at " + r.x + "," + r.y); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { Host.Drawn.Add("texture " + image.name + " " + r.width + "x" + r.height); }
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 2.88f;
		public static Camera main { get { return (Camera)Host.FindObject(typeof(Camera)); } }
		/// <summary>
		/// Always an orthographic mapping that ignores the camera's rotation and sets only the
		/// origin, unlike Unity, which uses the camera's projection and gives the ray a direction.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			float unit = Screen.height / (2 * orthographicSize);
			Vector3 c = transform.position;
			return new Ray { origin = new Vector3((p.x - Screen.width / 2f) / unit + c.x, (p.y - Screen.height / 2f) / unit + c.y, c.z) };
		}
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray) { return Host.Hits(ray.origin).Select(b => new RaycastHit { collider = b }).ToArray(); }
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Material : Object { }

	public class Renderer : Behaviour
	{
		public Material[] materials = new Material[0];
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
		public Bounds bounds { get { return sprite == null ? new Bounds() : sprite.bounds; } }
	}

	public class Sprite : Object
	{
		public Bounds bounds;
	}

	public class Texture : Object { }

	// A placeholder video: a name and a duration.
	public class MovieTexture : Texture
	{
		public float duration;
		public bool isPlaying;
		public void Play() { isPlaying = true; Host.Report("video " + name); }
		public void Stop() { isPlaying = false; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying, loop, mute;
		public float volume = 1, pan, spread, minDistance = 1, maxDistance = 500;
		public AudioRolloffMode rolloffMode;
		public void Play() { isPlaying = true; if (clip != null) Host.Report("music " + clip.name); }
		public void PlayOneShot(AudioClip oneShot) { Host.Report("sound " + oneShot.name); }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}

	public static class QualitySettings
	{
		/// <summary>
		/// Empty: the quality level never changes, unlike Unity.
		/// </summary>
		public static void SetQualityLevel(int index) { }
	}

	// The device's value; a setting of the stand-in.
	public static class SystemInfo
	{
		public static int maxTextureSize = 4096;
	}

	// The platform's achievement service, stood in by a record that the host prints.
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Host.Report("achievement " + achievementID + " " + progress);
			// The callback always gets true, unlike Unity, where success comes from the platform.
			if (callback != null) callback(true);
		}
	}

	// A real GET: http(s) with HttpClient, file:// from disk. It completes in the constructor.
	public class WWW
	{
		public bool isDone;
		public string error, text = string.Empty;
		public WWW(string url)
		{
			try
			{
				if (url.StartsWith("file://")) text = File.ReadAllText(new Uri(url).LocalPath);
				else
				{
					using (HttpClient http = new HttpClient())
					{
						HttpResponseMessage answer = http.GetAsync(url).Result;
						text = answer.Content.ReadAsStringAsync().Result;
						if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
					}
				}
			}
			catch (Exception e) { error = e.GetBaseException().Message; }
			isDone = true;
		}
	}
}

namespace UnityEngine.UI
{
	// EscapeGameManager names this namespace; it uses nothing from it.
	internal static class Unused { }
}
