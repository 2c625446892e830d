// Stands in for Unity's player loop: the Engine driver (frames, lifecycle, coroutines, Destroy, Instantiate, scenes), Time, Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Pending { public object target; public string method; public double due; }

		public static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		public static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static bool quitRequested;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<Action> answers = new List<Action>();
		static readonly List<Pending> destroys = new List<Pending>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static List<GameObject> building;
		static string pendingScene;
		internal static string activeScene = "";
		internal static int frameCount;
		static double fixedTime;

		public static void start(string pScene)
		{
			quit(false);
			quitRequested = false;
			Time.reset();
			Input.reset();
			Random.reset();
			routines.Clear();
			invokes.Clear();
			answers.Clear();
			destroys.Clear();
			fixedTime = 0;
			pendingScene = null;
			load(pScene);
		}

		public static void quit() => quit(true);
		static void quit(bool pSave)
		{
			foreach (GameObject lObject in roots()) kill(lObject);
			if (pSave) PlayerPrefs.Save();
		}

		public static List<GameObject> roots() => objects.FindAll(o => !o.destroyed && o.transform.parent == null);
		public static void setMouse(Vector3 pScreenPosition) => Input.mousePosition = pScreenPosition;
		public static void press() => Input.nextDown = true;
		public static void release() => Input.nextUp = true;
		public static void key(KeyCode pKey) => Input.nextKeys.Add(pKey);

		/// <summary>
		/// Unlike Unity's player loop, each frame advances time by a fixed 1/60 second times
		/// timeScale rather than measured time, and no LateUpdate is ever called.
		/// </summary>
		public static void frame(bool pFixedStep = false)
		{
			frameCount++;
			Input.beginFrame();
			Time.deltaTime = Time.frameStep * Time.timeScale;
			Time.now += Time.deltaTime;
			foreach (MonoBehaviour lBehaviour in behaviours()) ensureStarted(lBehaviour);
			fixedTime += Time.deltaTime;
			bool lForced = pFixedStep && Time.timeScale > 0 && fixedTime < Time.fixedDeltaTime;
			while (lForced || fixedTime >= Time.fixedDeltaTime - 1e-6)
			{
				lForced = false;
				fixedTime = Math.Max(0, fixedTime - Time.fixedDeltaTime);
				float lDelta = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour lBehaviour in behaviours())
					if (ensureStarted(lBehaviour)) call(lBehaviour, "FixedUpdate", null);
				Time.deltaTime = lDelta;
			}
			foreach (MonoBehaviour lBehaviour in behaviours())
				if (ensureStarted(lBehaviour)) call(lBehaviour, "Update", null);
			// A routine that yielded a Coroutine resumes on the next frame like any other value,
			// whereas Unity waits until that coroutine has finished.
			foreach (Coroutine lRoutine in routines.ToArray())
				if (!(lRoutine.wait is WaitForEndOfFrame) && lRoutine.frame < frameCount && (!(lRoutine.wait is WaitForSeconds) || Time.now >= lRoutine.due - 1e-6))
					resume(lRoutine);
			foreach (Pending lInvoke in invokes.ToArray())
				if (Time.now >= lInvoke.due - 1e-6 && invokes.Remove(lInvoke) && (MonoBehaviour)lInvoke.target != null)
					call((MonoBehaviour)lInvoke.target, lInvoke.method, null);
			foreach (Action lAnswer in answers.ToArray())
			{
				answers.Remove(lAnswer);
				lAnswer();
			}
			foreach (Coroutine lRoutine in routines.ToArray())
				if (lRoutine.wait is WaitForEndOfFrame) resume(lRoutine);
			routines.RemoveAll(r => r.done);
			for (Pending lDue = dueDestroy(); lDue != null; lDue = dueDestroy())
			{
				destroys.Remove(lDue);
				destroyNow((Object)lDue.target);
			}
			if (pendingScene != null)
			{
				string lScene = pendingScene;
				pendingScene = null;
				foreach (GameObject lObject in roots())
					if (!lObject.keep) kill(lObject);
				load(lScene);
			}
			Input.endFrame();
		}

		static Pending dueDestroy() => destroys.Find(d => Time.now >= d.due - 1e-6);

		static void load(string pScene)
		{
			activeScene = pScene;
			if (!sceneBuilders.TryGetValue(pScene, out Action lBuilder))
			{
				Debug.LogError("no builder for scene " + pScene);
				return;
			}
			building = new List<GameObject>();
			try { lBuilder(); }
			catch (Exception lException) { logException(lException); }
			List<GameObject> lBuilt = building;
			building = null;
			foreach (GameObject lObject in lBuilt) wake(lObject);
		}

		internal static void loadScene(string pScene) => pendingScene = pScene;

		static List<MonoBehaviour> behaviours()
		{
			List<MonoBehaviour> lList = new List<MonoBehaviour>();
			foreach (GameObject lObject in objects.ToArray())
				foreach (Component lComponent in lObject.components)
					if (lComponent is MonoBehaviour lBehaviour) lList.Add(lBehaviour);
			return lList;
		}

		static bool ensureStarted(MonoBehaviour pBehaviour)
		{
			if (pBehaviour.destroyed || !pBehaviour.awoken || !pBehaviour.enabled || !pBehaviour.gameObject.activeInHierarchy) return false;
			if (!pBehaviour.started)
			{
				pBehaviour.started = true;
				if (call(pBehaviour, "Start", null) is IEnumerator lRoutine) pBehaviour.StartCoroutine(lRoutine);
			}
			return !pBehaviour.destroyed && pBehaviour.enabled && pBehaviour.gameObject.activeInHierarchy;
		}

		internal static void created(GameObject pObject)
		{
			if (building != null) building.Add(pObject);
			else wake(pObject);
		}

		static void wake(GameObject pObject)
		{
			if (!pObject.activeInHierarchy) return;
			foreach (Component lComponent in pObject.components.ToArray())
				if (lComponent is MonoBehaviour lBehaviour && !lBehaviour.destroyed && pObject.activeInHierarchy)
				{
					if (!lBehaviour.awoken)
					{
						lBehaviour.awoken = true;
						call(lBehaviour, "Awake", null);
					}
					if (lBehaviour.enabled && !lBehaviour.onEnabled && !lBehaviour.destroyed && pObject.activeInHierarchy)
					{
						lBehaviour.onEnabled = true;
						call(lBehaviour, "OnEnable", null);
					}
				}
			foreach (Transform lChild in pObject.transform) wake(lChild.gameObject);
		}

		internal static void disable(GameObject pObject)
		{
			if (!pObject.activeInHierarchy) return;
			foreach (Component lComponent in pObject.components.ToArray())
				if (lComponent is MonoBehaviour lBehaviour && lBehaviour.onEnabled)
				{
					lBehaviour.onEnabled = false;
					call(lBehaviour, "OnDisable", null);
				}
			foreach (Transform lChild in pObject.transform) disable(lChild.gameObject);
		}

		internal static void enableChanged(MonoBehaviour pBehaviour)
		{
			if (!pBehaviour.awoken || !pBehaviour.gameObject.activeInHierarchy) return;
			pBehaviour.onEnabled = pBehaviour.enabled;
			call(pBehaviour, pBehaviour.enabled ? "OnEnable" : "OnDisable", null);
		}

		internal static object call(MonoBehaviour pBehaviour, string pMethod, object pValue)
		{
			Type lType = pBehaviour.GetType();
			if (!methods.TryGetValue((lType, pMethod), out MethodInfo lMethod))
			{
				for (Type lClass = lType; lMethod == null && lClass != typeof(MonoBehaviour); lClass = lClass.BaseType)
					lMethod = Array.Find(lClass.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == pMethod && m.GetParameters().Length <= 1);
				methods[(lType, pMethod)] = lMethod;
			}
			if (lMethod == null) return null;
			ParameterInfo[] lParams = lMethod.GetParameters();
			object lArg = pValue ?? (lParams.Length == 1 && lParams[0].ParameterType.IsValueType ? Activator.CreateInstance(lParams[0].ParameterType) : null);
			try { return lMethod.Invoke(pBehaviour, lParams.Length == 0 ? null : new[] { lArg }); }
			catch (Exception lException) { logException(lException.InnerException ?? lException); }
			return null;
		}

		static void logException(Exception pException)
		{
			string lWhere = pException.TargetSite == null ? "" : " in " + pException.TargetSite.DeclaringType?.Name + "." + pException.TargetSite.Name;
			Debug.LogError(pException.GetType().Name + ": " + pException.Message + lWhere);
		}

		internal static Coroutine startRoutine(MonoBehaviour pOwner, IEnumerator pRoutine)
		{
			Coroutine lRoutine = new Coroutine { owner = pOwner };
			lRoutine.stack.Push(pRoutine);
			routines.Add(lRoutine);
			resume(lRoutine);
			return lRoutine;
		}

		static void resume(Coroutine pRoutine)
		{
			if (pRoutine.done) return;
			if (pRoutine.owner == null || !pRoutine.owner.gameObject.activeInHierarchy)
			{
				pRoutine.done = true;
				return;
			}
			pRoutine.frame = frameCount;
			while (pRoutine.stack.Count > 0)
			{
				IEnumerator lTop = pRoutine.stack.Peek();
				bool lMoved;
				try { lMoved = lTop.MoveNext(); }
				catch (Exception lException)
				{
					logException(lException);
					break;
				}
				if (!lMoved)
				{
					pRoutine.stack.Pop();
					continue;
				}
				if (lTop.Current is IEnumerator lNested)
				{
					pRoutine.stack.Push(lNested);
					continue;
				}
				pRoutine.wait = lTop.Current;
				if (pRoutine.wait is WaitForSeconds lSeconds) pRoutine.due = Time.now + lSeconds.seconds;
				return;
			}
			pRoutine.done = true;
		}

		internal static void destroyLater(Object pObject, float pDelay)
		{
			if ((object)pObject != null && !pObject.destroyed)
				destroys.Add(new Pending { target = pObject, due = Time.now + pDelay });
		}

		static void destroyNow(Object pObject)
		{
			if (pObject is GameObject lObject) kill(lObject);
			else if (pObject is Component lComponent && !(pObject is Transform))
			{
				if (lComponent.destroyed) return;
				if (lComponent is MonoBehaviour lBehaviour && lBehaviour.awoken) call(lBehaviour, "OnDestroy", null);
				lComponent.gameObject.components.Remove(lComponent);
				lComponent.destroyed = true;
			}
			else if ((object)pObject != null) pObject.destroyed = true;
		}

		static void kill(GameObject pObject)
		{
			if (pObject.dying) return;
			pObject.dying = true;
			// Here, and in destroyNow for a single component, only OnDestroy is called, whereas
			// Unity first calls OnDisable on each enabled behaviour being destroyed.
			foreach (Component lComponent in pObject.components.ToArray())
				if (lComponent is MonoBehaviour lBehaviour && lBehaviour.awoken) call(lBehaviour, "OnDestroy", null);
			foreach (Transform lChild in pObject.transform) kill(lChild.gameObject);
			pObject.transform.setParentOnly(null);
			pObject.destroyed = true;
			pObject.components.ForEach(c => c.destroyed = true);
			objects.Remove(pObject);
		}

		internal static Object clone(Object pOriginal, Transform pParent, bool pPlace, Vector3 pPosition, Quaternion pRotation)
		{
			GameObject lSource = pOriginal as GameObject ?? (pOriginal as Component)?.gameObject;
			if (lSource == null) return pOriginal.copy();
			Dictionary<object, object> lMap = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> lOuter = building;
			building = new List<GameObject>();
			GameObject lCopy = cloneTree(lSource, pParent, lMap);
			foreach (KeyValuePair<object, object> lPair in lMap)
				if (lPair.Key is Component) copyFields(lPair.Key, lPair.Value, lMap);
			lCopy.name = lSource.name + "(Clone)";
			if (pPlace)
			{
				lCopy.transform.position = pPosition;
				lCopy.transform.rotation = pRotation;
			}
			List<GameObject> lMade = building;
			building = lOuter;
			if (lOuter != null) lOuter.AddRange(lMade);
			else wake(lCopy);
			return (Object)lMap[pOriginal];
		}

		static GameObject cloneTree(GameObject pSource, Transform pParent, Dictionary<object, object> pMap)
		{
			GameObject lCopy = pSource.transform is RectTransform ? new GameObject(pSource.name, typeof(RectTransform)) : new GameObject(pSource.name);
			pMap[pSource] = lCopy;
			pMap[pSource.transform] = lCopy.transform;
			lCopy.tag = pSource.tag;
			lCopy.SetActive(pSource.activeSelf);
			lCopy.transform.setParentOnly(pParent);
			lCopy.transform.localPosition = pSource.transform.localPosition;
			lCopy.transform.rotation = pSource.transform.rotation;
			lCopy.transform.localScale = pSource.transform.localScale;
			foreach (Component lComponent in pSource.components)
				if (!(lComponent is Transform))
				{
					Component lNew = (Component)Activator.CreateInstance(lComponent.GetType(), true);
					lCopy.attach(lNew);
					pMap[lComponent] = lNew;
				}
			foreach (Transform lChild in pSource.transform) cloneTree(lChild.gameObject, lCopy.transform, pMap);
			return lCopy;
		}

		static void copyFields(object pFrom, object pTo, Dictionary<object, object> pMap)
		{
			for (Type lClass = pFrom.GetType(); lClass != typeof(Object); lClass = lClass.BaseType)
				foreach (FieldInfo lField in lClass.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((lField.IsPublic || lField.IsDefined(typeof(SerializeField))) && !lField.IsInitOnly && !lField.IsNotSerialized
						&& !typeof(Delegate).IsAssignableFrom(lField.FieldType) && !lField.FieldType.IsInterface)
						lField.SetValue(pTo, remap(lField.GetValue(pFrom), pMap));
		}

		static object remap(object pValue, Dictionary<object, object> pMap)
		{
			if (pValue is Object && pMap.TryGetValue(pValue, out object lClone)) return lClone;
			if (pValue is Array lArray)
			{
				Array lCopy = (Array)lArray.Clone();
				for (int i = 0; i < lCopy.Length; i++) lCopy.SetValue(remap(lCopy.GetValue(i), pMap), i);
				return lCopy;
			}
			if (pValue is IList lList && pValue.GetType().IsGenericType && pValue.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList lCopy = (IList)Activator.CreateInstance(pValue.GetType());
				foreach (object lItem in lList) lCopy.Add(remap(lItem, pMap));
				return lCopy;
			}
			// Any other value, including a plain class object, is shared by original and clone,
			// whereas Unity's Instantiate gives the clone its own copy of serializable nested
			// objects.
			return pValue;
		}
	}

	public sealed class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal object wait;
		internal double due;
		internal int frame;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float pSeconds) => seconds = pSeconds;
	}

	public class WaitForEndOfFrame { }

	public static class Time
	{
		internal const float frameStep = 1f / 60;
		internal static double now;
		public static float time => (float)now;
		public static float deltaTime { get; internal set; } = frameStep;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
		internal static void reset()
		{
			now = 0;
			timeScale = 1;
			fixedDeltaTime = 0.02f;
			deltaTime = frameStep;
		}
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		internal static bool nextDown, nextUp, down, up;
		internal static readonly List<KeyCode> nextKeys = new List<KeyCode>(), keys = new List<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// The button name is ignored, so every button reports the one simulated press.
		/// </summary>
		public static bool GetButtonDown(string pButton) => down;
		public static bool GetButtonUp(string pButton) => up;
		public static bool GetKeyUp(KeyCode pKey) => keys.Contains(pKey);

		internal static void beginFrame()
		{
			down = nextDown;
			up = nextUp;
			keys.AddRange(nextKeys);
			nextDown = nextUp = false;
			nextKeys.Clear();
		}
		internal static void endFrame()
		{
			down = up = false;
			keys.Clear();
		}
		internal static void reset()
		{
			endFrame();
			nextDown = nextUp = false;
			nextKeys.Clear();
			mousePosition = Vector3.zero;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		/// <summary>
		/// The mode is ignored, so Additive behaves like Single: unlike Unity, the roots of the old
		/// scene that are not kept are destroyed at the end of the frame.
		/// </summary>
		public static void LoadScene(string pScene, LoadSceneMode pMode = LoadSceneMode.Single) => Engine.loadScene(pScene);
		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
	}
}
