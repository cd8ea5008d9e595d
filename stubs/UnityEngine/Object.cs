// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): the members the game's scripts use, with the semantics they rely on.
// Unity itself is not here; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		internal bool mDestroyed;
		string mName = "";

		public virtual string name {
			get { return mName; }
			set { mName = value; }
		}

		static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.mDestroyed;
		}

		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) {
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public override bool Equals(object o) {
			return o is Object && this == (Object)o;
		}

		public override int GetHashCode() {
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString() {
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object o) {
			if (!IsNull(o)) {
				Engine.sDestroyQueue.Add(o);
			}
		}

		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o as GameObject;
			if (go == null && o is Component) {
				go = ((Component)o).gameObject;
			}
			if (go != null) {
				// Marks the top of the hierarchy, while Unity applies this only to root objects
				// and warns for others.
				go.transform.root.gameObject.mKeepOnLoad = true;
			}
		}

		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in Engine.AllObjects()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.mComponents) {
					if (type.IsInstanceOfType(c)) {
						return c;
					}
				}
			}
			return null;
		}

		// Copies a GameObject with its components and children. A prefab placeholder (missing art)
		// gives a new placeholder, which takes what the code asks of it.
		public static Object Instantiate(Object original) {
			GameObject go = original as GameObject;
			// Anything but a GameObject comes back as the same instance, where Unity would make a
			// copy.
			if (go == null) {
				return original;
			}
			GameObject copy = go.Copy(null);
			copy.name = go.name + "(Clone)";
			Engine.AwakeNew(copy);
			if (copy.mPlaceholder) {
				Engine.ApplyEntry(copy, go.name);
			}
			return copy;
		}
	}

	public class Component : Object {
		internal GameObject mGameObject;
		internal bool mAwoken;
		internal bool mStarted;

		public GameObject gameObject {
			get { return mGameObject; }
		}

		public Transform transform {
			get { return mGameObject.transform; }
		}

		public override string name {
			get { return mGameObject.name; }
			set { mGameObject.name = value; }
		}

		public string tag {
			get { return mGameObject.tag; }
			set { mGameObject.tag = value; }
		}

		public T GetComponent<T>() {
			return mGameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			return mGameObject.GetComponentInChildren<T>();
		}

		public void SendMessage(string methodName, object value = null) {
			mGameObject.SendMessage(methodName, value);
		}

		internal virtual bool IsEnabled() {
			return true;
		}
	}

	public class Behaviour : Component {
		bool mEnabled = true;

		public bool enabled {
			get { return mEnabled; }
			set {
				if (mEnabled == value) {
					return;
				}
				mEnabled = value;
				if (mAwoken && mGameObject != null && mGameObject.activeInHierarchy) {
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}

		internal override bool IsEnabled() {
			return mEnabled;
		}
	}

	public class YieldInstruction {
		internal virtual bool KeepWaiting() {
			return false;
		}
	}

	public class Coroutine : YieldInstruction {
		internal MonoBehaviour mOwner;
		internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal object mCurrent;
		internal bool mDone;

		internal override bool KeepWaiting() {
			return !mDone;
		}
	}

	public class MonoBehaviour : Behaviour {

		public void Invoke(string methodName, float time) {
			Engine.sInvokes.Add(new Engine.Invocation { mTarget = this, mMethod = methodName, mDue = Time.sTime + time, mRepeat = -1f });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.sInvokes.Add(new Engine.Invocation { mTarget = this, mMethod = methodName, mDue = Time.sTime + time, mRepeat = repeatRate });
		}

		public void CancelInvoke(string methodName) {
			Engine.sInvokes.RemoveAll(i => i.mTarget == this && i.mMethod == methodName);
		}

		public void CancelInvoke() {
			Engine.sInvokes.RemoveAll(i => i.mTarget == this);
		}

		public bool IsInvoking(string methodName) {
			return Engine.sInvokes.Exists(i => i.mTarget == this && i.mMethod == methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine co = new Coroutine();
			co.mOwner = this;
			co.mStack.Push(routine);
			Engine.sCoroutines.Add(co);
			Engine.Step(co);
			return co;
		}

		public Coroutine StartCoroutine(string methodName, object value = null) {
			object result = Engine.Call(this, methodName, value, value != null);
			IEnumerator routine = result as IEnumerator;
			return routine == null ? null : StartCoroutine(routine);
		}

		public void StopAllCoroutines() {
			Engine.sCoroutines.RemoveAll(c => c.mOwner == this);
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mKeepOnLoad;
		internal bool mPlaceholder;
		internal int mOrder;
		Transform mTransform;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			mOrder = Engine.sNextOrder++;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mTransform.mAwoken = true;
			mComponents.Add(mTransform);
			Engine.sRoots.Add(this);
		}

		public Transform transform {
			get { return mTransform; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return mActiveSelf; }
		}

		public bool activeInHierarchy {
			get {
				for (Transform t = mTransform; t != null; t = t.mParent) {
					if (!t.mGameObject.mActiveSelf) {
						return false;
					}
				}
				return !mDestroyed;
			}
		}

		public void SetActive(bool value) {
			if (mActiveSelf == value) {
				return;
			}
			bool parentActive = mTransform.mParent == null || mTransform.mParent.mGameObject.activeInHierarchy;
			mActiveSelf = value;
			if (!parentActive) {
				return;
			}
			if (value) {
				Engine.Activate(this);
			} else {
				Engine.EnableTree(this, "OnDisable");
				Engine.sCoroutines.RemoveAll(c => c.mOwner.mGameObject == this || c.mOwner.transform.IsChildOf(mTransform));
			}
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.mGameObject = this;
			mComponents.Add(c);
			Engine.OnComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in mComponents) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			// Unity gives null here, but a placeholder instead gains a new component of the asked
			// type.
			if (mPlaceholder && !mDestroyed && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract) {
				return (T)(object)Engine.AddPlaceholderComponent(this, typeof(T));
			}
			return default(T);
		}

		public T[] GetComponents<T>() {
			List<T> found = new List<T>();
			foreach (Component c in mComponents) {
				if (c is T) {
					found.Add((T)(object)c);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() {
			T found = FindInChildren<T>();
			if (found != null || !activeInHierarchy) {
				return found;
			}
			// A placeholder takes it: a game script on itself, a widget (label, slider) on a child.
			if (mPlaceholder && !Engine.IsGameClass(typeof(T))) {
				GameObject child = new GameObject(typeof(T).Name);
				child.mPlaceholder = true;
				child.transform.SetParentLocal(mTransform);
				return child.GetComponent<T>();
			}
			return GetComponent<T>();
		}

		T FindInChildren<T>() {
			if (!activeInHierarchy) {
				return default(T);
			}
			foreach (Component c in mComponents) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			foreach (Transform child in mTransform.mChildren) {
				T found = child.mGameObject.FindInChildren<T>();
				if (found != null) {
					return found;
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value = null) {
			bool received = false;
			foreach (Component c in mComponents.ToArray()) {
				if (c is MonoBehaviour && Engine.FindMethod(c.GetType(), methodName, value != null) != null) {
					received = true;
					Engine.Call(c, methodName, value, value != null);
				}
			}
			if (!received) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name) {
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.AllObjects()) {
				if (go.name != path[0] || !go.activeInHierarchy) {
					continue;
				}
				Transform t = go.mTransform;
				for (int i = 1; i < path.Length && t != null; i++) {
					t = t.mChildren.Find(c => c.mGameObject.name == path[i] && c.mGameObject.mActiveSelf);
				}
				if (t != null) {
					return t.mGameObject;
				}
			}
			return null;
		}

		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy.mActiveSelf = mActiveSelf;
			copy.mPlaceholder = mPlaceholder;
			copy.mTransform.mLocalPosition = mTransform.mLocalPosition;
			copy.mTransform.localScale = mTransform.localScale;
			copy.mTransform.localRotation = mTransform.localRotation;
			if (parent != null) {
				copy.mTransform.SetParentLocal(parent);
			}
			foreach (Component c in mComponents) {
				if (c is Transform) {
					continue;
				}
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				// Field values are copied as they stand, so a reference to an object inside the
				// original keeps pointing there, whereas Unity redirects it to the matching copy.
				foreach (System.Reflection.FieldInfo f in Engine.InstanceFields(c.GetType())) {
					f.SetValue(cc, f.GetValue(c));
				}
				cc.mGameObject = copy;
				cc.mAwoken = false;
				cc.mStarted = false;
				copy.mComponents.Add(cc);
			}
			foreach (Transform child in mTransform.mChildren) {
				child.mGameObject.Copy(copy.mTransform);
			}
			return copy;
		}
	}

	public class Transform : Component, IEnumerable {
		internal Transform mParent;
		internal List<Transform> mChildren = new List<Transform>();
		internal Vector3 mLocalPosition;

		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 localPosition {
			get { return mLocalPosition; }
			set { mLocalPosition = value; }
		}

		public Vector3 position {
			// Adds the parent's position only, leaving out the parent rotation and scale that
			// Unity applies.
			get { return mParent == null ? mLocalPosition : mParent.position + mLocalPosition; }
			set { mLocalPosition = mParent == null ? value : value - mParent.position; }
		}

		public Quaternion rotation {
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			// Sets the local rotation directly, so under a rotated parent the world rotation is
			// not the value given, unlike Unity.
			set { localRotation = value; }
		}

		public Transform parent {
			get { return mParent; }
			set {
				Vector3 world = position;
				SetParentLocal(value);
				position = world;
			}
		}

		public Transform root {
			get { return mParent == null ? this : mParent.root; }
		}

		public int childCount {
			get { return mChildren.Count; }
		}

		public Transform GetChild(int index) {
			return mChildren[index];
		}

		public bool IsChildOf(Transform other) {
			for (Transform t = this; t != null; t = t.mParent) {
				if (t == other) {
					return true;
				}
			}
			return false;
		}

		public void Rotate(Vector3 eulers) {
			localRotation = localRotation * Quaternion.Euler(eulers);
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			// Subtracts the position only, without the undoing of rotation and scale that Unity
			// does.
			return point - position;
		}

		public IEnumerator GetEnumerator() {
			return mChildren.ToArray().GetEnumerator();
		}

		internal void SetParentLocal(Transform value) {
			if (mParent != null) {
				mParent.mChildren.Remove(this);
			} else {
				Engine.sRoots.Remove(mGameObject);
			}
			mParent = value;
			if (value != null) {
				value.mChildren.Add(this);
			} else {
				Engine.sRoots.Add(mGameObject);
			}
		}
	}
}
