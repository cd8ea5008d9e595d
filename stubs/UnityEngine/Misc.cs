// Stand-in for the rest of the UnityEngine surface the game's scripts use: time, logging, screen,
// application, input (the host's keys and finger), prefs, resources, scenes, WWW, rendering
// holders, camera maths, colliders (rays hit a plain box test), the animator and the Social API.
// Plain holders where Unity would draw or play something.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

	public static class Time {
		public static float deltaTime;
		public static float time;
		public static float realtimeSinceStartup;
		public static float timeScale = 1f;
		// The clock in double, counted from whole frames, so that due times don't drift.
		internal static double sTime;
		static long sFrames;

		internal static void Reset() {
			deltaTime = 0f;
			time = 0f;
			sTime = 0;
			sFrames = 0;
			realtimeSinceStartup = 0f;
			timeScale = 1f;
		}

		internal static void Advance() {
			// Each frame is one fixed Engine.FrameTime step scaled by timeScale, not the measured
			// frame length Unity reports.
			deltaTime = Engine.FrameTime * timeScale;
			sTime += deltaTime;
			time = (float)sTime;
			sFrames++;
			// Counted from frames rather than read from the wall clock as in Unity, and left
			// unscaled by timeScale.
			realtimeSinceStartup = sFrames * Engine.FrameTime;
		}

		// A due time is reached within a tenth of a millisecond, as a float delay rounds it.
		internal static bool Reached(double due) {
			return sTime + 1e-4 >= due;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Engine.Errors.Add(message + "");
			Console.Error.WriteLine("Error: " + message);
		}
	}

	public enum ScreenOrientation { Portrait, LandscapeLeft, AutoRotation }

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Screen {
		/// <summary>
		/// Fixed numbers that nothing here updates, where Unity reports the real screen size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
		public static ScreenOrientation orientation;
		public static bool autorotateToPortrait;
		public static bool autorotateToPortraitUpsideDown;
		public static bool autorotateToLandscapeLeft;
		public static bool autorotateToLandscapeRight;
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, Android, LinuxPlayer }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		// A setting of the stand-in: NotReachable tries the game's no-network path.
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");

		public static string dataPath {
			get { return AppContext.BaseDirectory; }
		}

		public static void Quit() {
			Debug.Log("Application.Quit");
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
		}

		/// <summary>
		/// Only logs the address, and nothing is opened.
		/// </summary>
		public static void OpenURL(string url) {
			Debug.Log("OpenURL " + url);
		}

		public static void LoadLevel(string name) {
			Engine.LoadScene(name);
		}

		public static AsyncOperation LoadLevelAsync(string name) {
			return Engine.LoadSceneAsync(name);
		}
	}

	public enum KeyCode { None, Escape, Return, Space, Backspace }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	// The host's finger for this frame (Engine.Finger): one touch or none.
	public static class Input {
		public static int touchCount {
			get { return Engine.sTouch.HasValue ? 1 : 0; }
		}

		/// <summary>
		/// index is ignored, and with no touch this frame Value throws InvalidOperationException.
		/// </summary>
		public static Touch GetTouch(int index) {
			return Engine.sTouch.Value;
		}

		/// <summary>
		/// Always false, because only the host's touch and keys reach Input.
		/// </summary>
		public static bool GetMouseButtonDown(int button) {
			return false;
		}

		public static bool GetKeyDown(KeyCode key) {
			return Engine.sKeys.Contains(key);
		}
	}

	// Kept in PlayerPrefs.json under the data folder, written at the end of each frame that changed it.
	public static class PlayerPrefs {
		static Dictionary<string, string> sValues;
		static bool sDirty;

		static string FilePath {
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, string> Values {
			get {
				if (sValues == null) {
					sValues = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				}
				return sValues;
			}
		}

		internal static void Reload() {
			sValues = null;
			sDirty = false;
		}

		internal static void Flush() {
			if (sDirty) {
				Save();
			}
		}

		public static string GetString(string key, string defaultValue = "") {
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) {
			Values[key] = value;
			sDirty = true;
		}

		public static int GetInt(string key, int defaultValue = 0) {
			string v;
			return Values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue;
		}

		public static void SetInt(string key, int value) {
			SetString(key, value.ToString());
		}

		public static bool HasKey(string key) {
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key) {
			sDirty |= Values.Remove(key);
		}

		public static void DeleteAll() {
			Values.Clear();
			sDirty = true;
		}

		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
			sDirty = false;
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public class Sprite : Object {
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
		public int width;
		public int height;

		public Texture2D() {
		}

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object {
		public Vector2 mainTextureOffset;
	}

	public class AssetBundle : Object {
	}

	public static class Resources {
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) {
			return Load(path, null);
		}

		// Text comes from Resources/<path>.xml or .txt; the art and prefabs are missing, so anything
		// else is a blank placeholder named after the path's last part.
		public static Object Load(string path, Type type) {
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == null || type == typeof(TextAsset)) {
				foreach (string ext in new string[] { ".xml", ".txt" }) {
					string file = Path.Combine(Folder, path + ext);
					if (File.Exists(file)) {
						return new TextAsset { name = name, text = File.ReadAllText(file) };
					}
				}
				if (type != null) {
					return null;
				}
			}
			if (type == typeof(GameObject)) {
				GameObject prefab = new GameObject(name);
				prefab.mPlaceholder = true;
				Engine.sRoots.Remove(prefab);
				return prefab;
			}
			if (type == typeof(Sprite)) {
				return new Sprite { name = name };
			}
			if (type == typeof(Texture2D) || type == typeof(Texture)) {
				return new Texture2D { name = name };
			}
			return new Material { name = name };
		}
	}

	public class WaitForSeconds : YieldInstruction {
		internal float mSeconds;
		internal double mUntil;

		public WaitForSeconds(float seconds) {
			mSeconds = seconds;
		}

		internal override bool KeepWaiting() {
			return !Time.Reached(mUntil);
		}
	}

	public class AsyncOperation : YieldInstruction {
		internal string mScene;
		public bool isDone;
		public float progress;

		internal override bool KeepWaiting() {
			return !isDone;
		}
	}

	public class WWWForm {
		internal Dictionary<string, string> mFields = new Dictionary<string, string>();

		public void AddField(string fieldName, string value) {
			mFields[fieldName] = value;
		}
	}

	// Requests go to the game-server stand-in in process, never to the network.
	public class WWW {
		public string text = "";
		public string error;
		public AssetBundle assetBundle;
		/// <summary>
		/// The request finishes inside the constructor, so isDone is true at once, whereas Unity's
		/// WWW completes over later frames.
		/// </summary>
		public bool isDone = true;

		public WWW(string url) : this(url, null) {
		}

		public WWW(string url, WWWForm form) {
			string err;
			text = GameServer.Request(url, form == null ? null : form.mFields, out err) ?? "";
			error = err;
		}

		/// <summary>
		/// version is ignored and assetBundle stays null.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) {
			return new WWW(url);
		}
	}

	public class Renderer : Component {
		public Material material = new Material();
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public int sortingLayerID;
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;
	}

	public struct RaycastHit {
		internal Collider mCollider;

		public Collider collider {
			get { return mCollider; }
		}
	}

	public static class Physics {
		// No 3D physics: the ray hits the first active, enabled box collider whose box (about its
		// object's position, of its size) holds the ray's x and y; depth is not weighed.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			foreach (BoxCollider box in Engine.Enabled<BoxCollider>()) {
				Vector3 at = box.transform.position;
				// The ray's direction and maxDistance play no part in the test.
				if (Math.Abs(ray.origin.x - at.x) <= box.size.x / 2 && Math.Abs(ray.origin.y - at.y) <= box.size.y / 2) {
					hit.mCollider = box;
					return true;
				}
			}
			return false;
		}
	}

	public class Collider : Component {
		public bool enabled = true;

		internal override bool IsEnabled() {
			return enabled;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1f, 1f, 1f);
	}

	public class Collider2D : Behaviour {
		internal virtual float Radius() {
			return 0.5f;
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		internal override float Radius() {
			return radius;
		}
	}

	public class BoxCollider2D : Collider2D {
	}

	public class Collision2D {
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public bool orthographic = true;

		// The host's camera: the first active camera tagged MainCamera.
		public static Camera main {
			get {
				foreach (GameObject go in Engine.AllObjects()) {
					if (go.tag == "MainCamera" && go.activeInHierarchy) {
						foreach (Component c in go.mComponents) {
							if (c is Camera) {
								return (Camera)c;
							}
						}
					}
				}
				return null;
			}
		}

		float Aspect {
			get { return (float)Screen.width / Screen.height; }
		}

		/// <summary>
		/// Uses orthographic maths only, whatever orthographic holds, and ignores the camera's
		/// rotation.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2f * orthographicSize * Aspect) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector3 c = transform.position;
			return new Vector3((v.x - 0.5f) * 2f * orthographicSize * Aspect + c.x, (v.y - 0.5f) * 2f * orthographicSize + c.y, v.z + c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) {
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}

		public Ray ScreenPointToRay(Vector3 s) {
			return new Ray { origin = ScreenToWorldPoint(s), direction = new Vector3(0f, 0f, 1f) };
		}
	}

	public struct AnimatorStateInfo {
		public int nameHash;
	}

	public class Animator : Behaviour {
		public float speed = 1f;
		public string mLastTrigger = "";

		public void SetTrigger(string name) {
			mLastTrigger = name;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			// Reports the hash of the last trigger name as the state, not a state the animator has
			// reached as in Unity.
			return new AnimatorStateInfo { nameHash = StringToHash(mLastTrigger) };
		}

		public static int StringToHash(string name) {
			// A string hash that multiplies by 31; its numbers are not Unity's, so compare only
			// hashes made here.
			int hash = 0;
			foreach (char c in name) {
				hash = hash * 31 + c;
			}
			return hash;
		}
	}

	public static class Social {
		static SocialPlatforms.ISocialPlatform sActive;

		public static SocialPlatforms.ISocialPlatform Active {
			get {
				if (sActive == null) {
					sActive = GooglePlayGames.PlayGamesPlatform.Activate();
				}
				return sActive;
			}
			set { sActive = value; }
		}

		public static SocialPlatforms.ILocalUser localUser {
			get { return Active.localUser; }
		}
	}
}

namespace UnityEngine.SocialPlatforms {

	public interface IUserProfile {
		string userName { get; }
		string id { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile {
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		public static void LoadScene(string sceneName) {
			Engine.LoadScene(sceneName);
		}
	}
}
