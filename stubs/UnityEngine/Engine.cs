// Stand-in for the Unity player loop and scene loading: the host program calls this to build a
// scene's root objects, run frames and deliver input. Also the scene and prefab stand-in rule
// (shared/DESIGN.md): no scene or prefab files exist, so null inspector fields get blank children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {

		// One entry of the host's scene table, for a class ("csX") or a field ("csX.mField"). A size
		// of 0 on a single field leaves it empty, as for a popup that the code opens from a prefab.
		public class SceneEntry {
			public int mSize = -1;
			public string mTag;
			public bool mInactive;
			public bool mCollider;
			// A list item sits under a blank object of this name (plus "_<index>"), as a slider
			// under its button.
			public string mParent;
			// The scene holds a component of this class (a subclass of the field's type) in the field.
			public Type mType;
			// What the scene sets that the rule can't (a string field, a place, one more component),
			// done to the component made for the entry; the int is a list item's index.
			public Action<Component, int> mSetup;
		}

		internal class Invocation {
			public MonoBehaviour mTarget;
			public string mMethod;
			public double mDue;
			public float mRepeat;
		}

		public const float FrameTime = 1f / 30f;

		public static Action<string> SceneLoader;
		public static Dictionary<string, SceneEntry> SceneTable = new Dictionary<string, SceneEntry>();
		public static List<string> Errors = new List<string>();
		public static bool QuitRequested;

		internal static List<GameObject> sRoots = new List<GameObject>();
		internal static List<Object> sDestroyQueue = new List<Object>();
		internal static List<Invocation> sInvokes = new List<Invocation>();
		internal static List<Coroutine> sCoroutines = new List<Coroutine>();
		internal static List<AsyncOperation> sPendingLoads = new List<AsyncOperation>();
		internal static HashSet<KeyCode> sKeys = new HashSet<KeyCode>();
		internal static Queue<Touch> sFinger = new Queue<Touch>();
		internal static Touch? sTouch;
		internal static HashSet<Type> sRootTypes = new HashSet<Type>();
		internal static int sNextOrder;
		static int sDefer;
		static HashSet<long> sOverlaps = new HashSet<long>();
		static Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();

		public static bool Loading {
			get { return sPendingLoads.Count > 0; }
		}

		// The classes of the host's scene roots: a field of one that isn't found on an ancestor stays
		// empty. The host names every scene's at start, as a prefab can't hold another scene's root.
		public static HashSet<Type> RootTypes {
			get { return sRootTypes; }
		}

		public static IEnumerable<GameObject> Roots {
			get { return sRoots.ToArray(); }
		}

		// Forgets every object, timer and key, as a new start of the program does. Prefs are read
		// again from the data folder.
		public static void Reset() {
			// The old program quits first: as in Unity, live scripts get OnDisable and OnDestroy, so
			// handlers they added to static events are taken off again.
			foreach (GameObject go in sRoots.ToArray()) {
				DestroyTree(go, go.activeInHierarchy);
			}
			sRoots.Clear();
			sDestroyQueue.Clear();
			sInvokes.Clear();
			sCoroutines.Clear();
			sPendingLoads.Clear();
			sKeys.Clear();
			sFinger.Clear();
			sTouch = null;
			sOverlaps.Clear();
			Errors.Clear();
			QuitRequested = false;
			Time.Reset();
			PlayerPrefs.Reload();
		}

		// A scene root: the object with its components, null inspector fields given blank children.
		public static GameObject BuildRoot(string name, params Type[] components) {
			sDefer++;
			GameObject go = new GameObject(name);
			foreach (Type t in components) {
				sRootTypes.Add(t);
				go.AddComponent(t);
			}
			// Wired once all are on, so a field typed as another root component finds it.
			foreach (Component c in go.mComponents.ToArray()) {
				Wire(c);
				ApplyEntry(go, c.GetType().Name, c);
			}
			sDefer--;
			AwakeNew(go);
			return go;
		}

		public static void LoadScene(string sceneName) {
			LoadSceneAsync(sceneName);
		}

		internal static AsyncOperation LoadSceneAsync(string sceneName) {
			AsyncOperation op = new AsyncOperation();
			op.mScene = sceneName;
			sPendingLoads.Add(op);
			return op;
		}

		public static void PressKey(KeyCode key) {
			sKeys.Add(key);
		}

		// The host's finger: one touch a frame, in the order given, for the frames that come next.
		public static void Finger(params Touch[] touches) {
			foreach (Touch t in touches) {
				sFinger.Enqueue(t);
			}
		}

		public static void Frame() {
			sTouch = sFinger.Count > 0 ? sFinger.Dequeue() : (Touch?)null;
			Time.Advance();
			Overlaps();
			List<Component> live = new List<Component>();
			foreach (GameObject go in AllObjects()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.mComponents) {
					if (c is MonoBehaviour && c.mAwoken && c.IsEnabled()) {
						live.Add(c);
					}
				}
			}
			foreach (Component c in live) {
				if (!c.mStarted && Alive(c)) {
					c.mStarted = true;
					Call(c, "Start");
				}
			}
			foreach (Component c in live) {
				if (Alive(c)) {
					Call(c, "Update");
				}
			}
			foreach (Invocation i in sInvokes.ToArray()) {
				if (!Time.Reached(i.mDue) || !sInvokes.Contains(i)) {
					continue;
				}
				if (i.mRepeat < 0f) {
					sInvokes.Remove(i);
				} else {
					i.mDue += Math.Max(i.mRepeat, FrameTime * 0.5f);
				}
				if (i.mTarget.mGameObject.mDestroyed) {
					sInvokes.Remove(i);
				} else if (FindMethod(i.mTarget.GetType(), i.mMethod, false) == null) {
					Debug.LogError("Trying to Invoke method: " + i.mTarget.GetType().Name + "." + i.mMethod + " couldn't be called.");
				} else {
					Call(i.mTarget, i.mMethod);
				}
			}
			foreach (Coroutine co in sCoroutines.ToArray()) {
				if (sCoroutines.Contains(co)) {
					Step(co);
				}
			}
			foreach (Component c in live) {
				if (Alive(c)) {
					Call(c, "LateUpdate");
				}
			}
			sKeys.Clear();
			DestroyQueued();
			foreach (AsyncOperation op in sPendingLoads.ToArray()) {
				sPendingLoads.Remove(op);
				foreach (GameObject go in sRoots.ToArray()) {
					if (!go.mKeepOnLoad) {
						Object.Destroy(go);
					}
				}
				DestroyQueued();
				Debug.Log("Load scene " + op.mScene);
				if (SceneLoader != null) {
					SceneLoader(op.mScene);
				}
				op.isDone = true;
				op.progress = 1f;
			}
			PlayerPrefs.Flush();
		}

		// The application gains or loses focus, or is paused: Unity sends OnApplicationFocus or
		// OnApplicationPause to every live script, with the state if the method takes it.
		public static void ApplicationMessage(string message, bool state) {
			foreach (GameObject go in AllObjects()) {
				foreach (Component c in go.mComponents.ToArray()) {
					if (c is MonoBehaviour && Alive(c)) {
						Call(c, message, state, FindMethod(c.GetType(), message, true) != null);
					}
				}
			}
		}

		public static void Run(float seconds) {
			float end = Time.realtimeSinceStartup + seconds - FrameTime * 0.5f;
			while (Time.realtimeSinceStartup < end && !QuitRequested) {
				Frame();
			}
		}

		static bool Alive(Component c) {
			return !c.mGameObject.mDestroyed && c.mGameObject.activeInHierarchy && c.IsEnabled();
		}

		internal static IEnumerable<GameObject> AllObjects() {
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in sRoots.ToArray()) {
				Collect(root.transform, all);
			}
			return all;
		}

		static void Collect(Transform t, List<GameObject> all) {
			all.Add(t.mGameObject);
			foreach (Transform c in t.mChildren) {
				Collect(c, all);
			}
		}

		static void DestroyQueued() {
			while (sDestroyQueue.Count > 0) {
				Object[] queue = sDestroyQueue.ToArray();
				sDestroyQueue.Clear();
				foreach (Object o in queue) {
					if (o.mDestroyed) {
						continue;
					}
					GameObject go = o as GameObject;
					if (go != null) {
						DestroyTree(go, go.activeInHierarchy);
						if (go.transform.mParent != null) {
							go.transform.mParent.mChildren.Remove(go.transform);
						}
						sRoots.Remove(go);
					} else if (o is Component) {
						Component c = (Component)o;
						if (c.mAwoken && c.IsEnabled() && c.mGameObject.activeInHierarchy) {
							Call(c, "OnDisable");
						}
						if (c.mAwoken) {
							Call(c, "OnDestroy");
						}
						c.mGameObject.mComponents.Remove(c);
						c.mDestroyed = true;
					}
				}
			}
		}

		static void DestroyTree(GameObject go, bool active) {
			active = active && go.mActiveSelf;
			foreach (Component c in go.mComponents) {
				if (active && c.mAwoken && c.IsEnabled() && c is MonoBehaviour) {
					Call(c, "OnDisable");
				}
				if (c.mAwoken && c is MonoBehaviour) {
					Call(c, "OnDestroy");
				}
				c.mDestroyed = true;
			}
			foreach (Transform child in go.transform.mChildren.ToArray()) {
				DestroyTree(child.mGameObject, active);
			}
			go.mDestroyed = true;
			sInvokes.RemoveAll(i => i.mTarget.mGameObject == go);
			sCoroutines.RemoveAll(co => co.mOwner.mGameObject == go);
		}

		// Unity calls Awake when an object is first active, then OnEnable.
		internal static void OnComponentAdded(Component c) {
			if (sDefer == 0 && c.mGameObject.activeInHierarchy) {
				c.mAwoken = true;
				Call(c, "Awake");
				if (c.IsEnabled() && !c.mDestroyed) {
					Call(c, "OnEnable");
				}
			}
		}

		internal static void AwakeNew(GameObject go) {
			if (sDefer > 0 || !go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.mComponents.ToArray()) {
				if (!c.mAwoken) {
					c.mAwoken = true;
					Call(c, "Awake");
					if (c.IsEnabled()) {
						Call(c, "OnEnable");
					}
				}
			}
			foreach (Transform child in go.transform.mChildren.ToArray()) {
				AwakeNew(child.mGameObject);
			}
		}

		internal static void EnableTree(GameObject go, string message) {
			foreach (Component c in go.mComponents.ToArray()) {
				if (c.mAwoken && c.IsEnabled()) {
					Call(c, message);
				}
			}
			foreach (Transform child in go.transform.mChildren.ToArray()) {
				if (child.mGameObject.mActiveSelf) {
					EnableTree(child.mGameObject, message);
				}
			}
		}

		internal static void Activate(GameObject go) {
			foreach (Component c in go.mComponents.ToArray()) {
				bool fresh = !c.mAwoken;
				if (fresh) {
					c.mAwoken = true;
					Call(c, "Awake");
				}
				if (c.IsEnabled()) {
					Call(c, "OnEnable");
				}
			}
			foreach (Transform child in go.transform.mChildren.ToArray()) {
				if (child.mGameObject.mActiveSelf) {
					Activate(child.mGameObject);
				}
			}
		}

		// ---- messages by name ----

		internal static MethodInfo FindMethod(Type type, string name, bool withArg) {
			string key = type.FullName + ":" + name + ":" + withArg;
			MethodInfo found;
			if (sMethods.TryGetValue(key, out found)) {
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name) {
						continue;
					}
					ParameterInfo[] ps = m.GetParameters();
					int required = Array.FindAll(ps, p => !p.IsOptional).Length;
					if (withArg ? (ps.Length >= 1 && required <= 1) : required == 0) {
						found = m;
						break;
					}
				}
			}
			sMethods[key] = found;
			return found;
		}

		internal static object Call(Component c, string name, object arg = null, bool withArg = false) {
			MethodInfo m = FindMethod(c.GetType(), name, withArg);
			if (m == null) {
				return null;
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++) {
				args[i] = ps[i].IsOptional ? ps[i].DefaultValue : null;
			}
			if (withArg) {
				args[0] = Convert(arg, ps[0].ParameterType);
			}
			try {
				return m.Invoke(c, args);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException.ToString());
				return null;
			}
		}

		static object Convert(object arg, Type type) {
			if (arg is string && type != typeof(string) && type != typeof(object)) {
				if (type.IsEnum) {
					return Enum.Parse(type, (string)arg);
				}
				return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
			}
			return arg;
		}

		// ---- coroutines ----

		internal static void Step(Coroutine co) {
			if (co.mCurrent is YieldInstruction && ((YieldInstruction)co.mCurrent).KeepWaiting()) {
				return;
			}
			if (co.mCurrent is WWW && !((WWW)co.mCurrent).isDone) {
				return;
			}
			co.mCurrent = null;
			while (co.mStack.Count > 0) {
				IEnumerator e = co.mStack.Peek();
				bool more;
				try {
					more = e.MoveNext();
				} catch (Exception ex) {
					Debug.LogError(ex.ToString());
					more = false;
					co.mStack.Clear();
					break;
				}
				if (!more) {
					co.mStack.Pop();
					continue;
				}
				if (e.Current is IEnumerator) {
					co.mStack.Push((IEnumerator)e.Current);
					continue;
				}
				co.mCurrent = e.Current;
				if (co.mCurrent is WaitForSeconds) {
					((WaitForSeconds)co.mCurrent).mUntil = Time.sTime + ((WaitForSeconds)co.mCurrent).mSeconds;
				}
				return;
			}
			co.mDone = true;
			sCoroutines.Remove(co);
		}

		// ---- the plain 2D overlap test ----

		// The enabled components of a type on active objects, in the scene's order.
		internal static List<T> Enabled<T>() where T : Component {
			List<T> found = new List<T>();
			foreach (GameObject go in AllObjects()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.mComponents) {
					if (c is T && c.IsEnabled()) {
						found.Add((T)c);
					}
				}
			}
			return found;
		}

		static void Overlaps() {
			List<Collider2D> cols = Enabled<Collider2D>();
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < cols.Count; i++) {
				for (int j = i + 1; j < cols.Count; j++) {
					Collider2D a = cols[i], b = cols[j];
					if (a.gameObject == b.gameObject || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) {
						continue;
					}
					if (Vector2.Distance(a.transform.position, b.transform.position) > a.Radius() + b.Radius()) {
						continue;
					}
					long key = ((long)a.GetHashCode() << 32) ^ (uint)b.GetHashCode();
					now.Add(key);
					if (!sOverlaps.Contains(key)) {
						Trigger(a.gameObject, b);
						Trigger(b.gameObject, a);
					}
				}
			}
			sOverlaps = now;
		}

		static void Trigger(GameObject go, Collider2D other) {
			foreach (Component c in go.mComponents.ToArray()) {
				if (c is MonoBehaviour && c.IsEnabled() && !go.mDestroyed && go.activeInHierarchy) {
					Call(c, "OnTriggerEnter2D", other, true);
				}
			}
		}

		// ---- the scene and prefab stand-in rule ----

		internal static bool IsGameClass(Type t) {
			return t.Namespace == null && !t.Name.StartsWith("UI") && t != typeof(object);
		}

		internal static IEnumerable<FieldInfo> InstanceFields(Type type) {
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType) {
				fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			}
			return fields;
		}

		internal static Component AddPlaceholderComponent(GameObject go, Type type) {
			sDefer++;
			Component c = go.AddComponent(type);
			Wire(c);
			ApplyEntry(go, type.Name, c);
			sDefer--;
			AwakeNew(go);
			return c;
		}

		internal static void ApplyEntry(GameObject go, string key, Component c = null) {
			SceneEntry e;
			if (!SceneTable.TryGetValue(key, out e)) {
				return;
			}
			if (e.mTag != null) {
				go.tag = e.mTag;
			}
			if (e.mCollider) {
				// Looked for as on a plain object, so that a placeholder doesn't make a bare one.
				bool placeholder = go.mPlaceholder;
				go.mPlaceholder = false;
				if (go.GetComponent<Collider2D>() == null) {
					go.AddComponent<CircleCollider2D>();
				}
				go.mPlaceholder = placeholder;
			}
			if (e.mInactive) {
				go.mActiveSelf = false;
			}
			// A prefab that holds a script of that class, found by a base-class GetComponent.
			if (c == null && e.mType != null && !go.mComponents.Exists(x => e.mType.IsInstanceOfType(x))) {
				c = AddPlaceholderComponent(go, e.mType);
			}
			Setup(e, c, 0);
		}

		static void Setup(SceneEntry e, object made, int index) {
			if (e != null && e.mSetup != null && made != null) {
				e.mSetup(made is GameObject ? ((GameObject)made).transform : (Component)made, index);
			}
		}

		static void Wire(Component c) {
			for (Type t = c.GetType(); t != null && IsGameClass(t); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
					if (f.GetValue(c) != null && !(f.GetValue(c) is IList && ((IList)f.GetValue(c)).Count == 0)) {
						continue;
					}
					string key = t.Name + "." + f.Name;
					SceneEntry e;
					SceneTable.TryGetValue(key, out e);
					Type ft = e != null && e.mType != null ? e.mType : f.FieldType;
					Type element = ft.IsArray ? ft.GetElementType() : (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null);
					if (element != null) {
						if (e == null || e.mSize < 0 || !Wireable(element)) {
							continue;
						}
						IList list = ft.IsArray ? (IList)Array.CreateInstance(element, e.mSize) : (IList)Activator.CreateInstance(ft);
						for (int i = 0; i < e.mSize; i++) {
							Transform at = c.transform;
							if (e.mParent != null) {
								at = ((GameObject)MakeChild(c, at, e.mParent + "_" + i, typeof(GameObject), null)).transform;
							}
							object item = MakeChild(c, at, f.Name + "_" + i, element, e);
							Setup(e, item, i);
							if (ft.IsArray) {
								list[i] = item;
							} else {
								list.Add(item);
							}
						}
						f.SetValue(c, list);
					} else if (Wireable(ft) && (e == null || e.mSize != 0)) {
						f.SetValue(c, MakeChild(c, c.transform, f.Name, ft, e));
						Setup(e, f.GetValue(c), 0);
					}
				}
			}
		}

		static bool Wireable(Type t) {
			return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
		}

		static object MakeChild(Component owner, Transform at, string name, Type type, SceneEntry e) {
			if (IsGameClass(type) && typeof(Component).IsAssignableFrom(type)) {
				for (Transform t = owner.transform; t != null; t = t.mParent) {
					foreach (Component c in t.mGameObject.mComponents) {
						if (type.IsInstanceOfType(c)) {
							return c;
						}
					}
				}
				if (sRootTypes.Contains(type)) {
					return null;
				}
			}
			GameObject child = new GameObject(name);
			child.mPlaceholder = true;
			child.transform.SetParentLocal(at);
			if (e != null) {
				if (e.mTag != null) {
					child.tag = e.mTag;
				}
				if (e.mInactive) {
					child.mActiveSelf = false;
				}
			}
			if (type == typeof(GameObject)) {
				return child;
			}
			if (type == typeof(Transform)) {
				return child.transform;
			}
			Component added = child.AddComponent(type);
			Wire(added);
			ApplyEntry(child, type.Name, added);
			return added;
		}
	}
}
