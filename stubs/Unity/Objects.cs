// Stands in for Unity's object model: Object (fake null), GameObject, Component, Transform, behaviours, renderers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		string objName = "";
		internal bool destroyed, dying;
		public virtual string name { get => objName; set => objName = value; }

		static bool isNull(Object pObject) => (object)pObject == null || pObject.destroyed;
		public static bool operator ==(Object pA, Object pB) => isNull(pA) || isNull(pB) ? isNull(pA) && isNull(pB) : ReferenceEquals(pA, pB);
		public static bool operator !=(Object pA, Object pB) => !(pA == pB);
		public static implicit operator bool(Object pObject) => !isNull(pObject);
		public override bool Equals(object pOther) => pOther == null ? destroyed : ReferenceEquals(this, pOther);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static void Destroy(Object pObject, float pDelay = 0) => Engine.destroyLater(pObject, pDelay);
		public static void DontDestroyOnLoad(Object pObject)
		{
			GameObject lObject = pObject as GameObject ?? (pObject as Component)?.gameObject;
			if (lObject != null) lObject.keep = true;
		}
		public static Object FindObjectOfType(Type pType)
		{
			foreach (GameObject lObject in Engine.objects.ToArray())
				if (!lObject.destroyed && lObject.activeInHierarchy)
					foreach (Component lComponent in lObject.components)
						if (pType.IsInstanceOfType(lComponent)) return lComponent;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T Instantiate<T>(T pOriginal) where T : Object => (T)Engine.clone(pOriginal, null, false, default, default);
		public static T Instantiate<T>(T pOriginal, Transform pParent) where T : Object => (T)Engine.clone(pOriginal, pParent, false, default, default);
		public static T Instantiate<T>(T pOriginal, Vector3 pPosition, Quaternion pRotation) where T : Object => (T)Engine.clone(pOriginal, null, true, pPosition, pRotation);
		internal Object copy() => (Object)MemberwiseClone();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string pName = "New Game Object", params Type[] pComponents)
		{
			name = pName;
			bool lRect = Array.IndexOf(pComponents, typeof(RectTransform)) >= 0;
			transform = lRect ? new RectTransform() : new Transform();
			attach(transform);
			Engine.objects.Add(this);
			Engine.created(this);
			foreach (Type lType in pComponents)
				if (lType != typeof(RectTransform)) AddComponent(lType);
		}
		internal void attach(Component pComponent)
		{
			pComponent.gameObject = this;
			components.Add(pComponent);
		}
		public Component AddComponent(Type pType)
		{
			Component lComponent = (Component)Activator.CreateInstance(pType, true);
			attach(lComponent);
			Engine.created(this);
			return lComponent;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type pType) => components.Find(c => pType.IsInstanceOfType(c));
		public T GetComponent<T>()
		{
			foreach (Component lComponent in components)
				if (lComponent is T lFound) return lFound;
			return default;
		}
		public void SetActive(bool pValue)
		{
			if (pValue == active) return;
			if (!pValue) Engine.disable(this);
			active = pValue;
			if (pValue) Engine.created(this);
		}
		public void SendMessage(string pMethod, object pValue = null)
		{
			foreach (Component lComponent in components.ToArray())
				if (lComponent is MonoBehaviour lBehaviour && !lBehaviour.destroyed) Engine.call(lBehaviour, pMethod, pValue);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type pType) => gameObject.GetComponent(pType);
		public void SendMessage(string pMethod, object pValue = null) => gameObject.SendMessage(pMethod, pValue);
	}

	public class Behaviour : Component
	{
		[SerializeField] bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (value == isEnabled) return;
				isEnabled = value;
				if (this is MonoBehaviour lBehaviour) Engine.enableChanged(lBehaviour);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;
		public static void print(object pMessage) => Debug.Log(pMessage);
		public Coroutine StartCoroutine(IEnumerator pRoutine) => Engine.startRoutine(this, pRoutine);
		public void Invoke(string pMethod, float pDelay) => Engine.invokes.Add(new Engine.Pending { target = this, method = pMethod, due = Time.now + pDelay });
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 localPos, localScl = Vector3.one;
		Quaternion rot = Quaternion.identity;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Vector3 localScale { get => localScl; set => localScl = value; }
		/// <summary>
		/// Rotation here is only the transform's own rotation. A parent's rotation is never
		/// combined in, and position and lossyScale ignore rotation as well, unlike Unity, where
		/// rotation and position are world-space results of the whole parent chain.
		/// </summary>
		public Quaternion rotation { get => rot; set => rot = value; }
		public Vector3 eulerAngles { get => rot.eulerAngles; set => rot = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => rot.eulerAngles; set => rot = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);
		public Vector3 position
		{
			get => parentTransform == null ? localPos : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPos);
			set => localPos = parentTransform == null ? value : divide(value - parentTransform.position, parentTransform.lossyScale);
		}
		public Transform parent { get => parentTransform; set => SetParent(value); }
		public int childCount => children.Count;
		public Transform GetChild(int pIndex) => children[pIndex];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
		public void Rotate(Vector3 pAngles) => rot = rot * Quaternion.Euler(pAngles);

		public void SetParent(Transform pParent, bool pWorldStays = true)
		{
			Vector3 lPosition = position, lScale = lossyScale;
			setParentOnly(pParent);
			if (!pWorldStays) return;
			position = lPosition;
			localScl = pParent == null ? lScale : divide(lScale, pParent.lossyScale);
		}
		internal void setParentOnly(Transform pParent)
		{
			parentTransform?.children.Remove(this);
			parentTransform = pParent;
			pParent?.children.Add(this);
		}
		static float div(float pA, float pB) => pB == 0 ? 0 : pA / pB;
		static Vector3 divide(Vector3 pA, Vector3 pB) => new Vector3(div(pA.x, pB.x), div(pA.y, pB.y), div(pA.z, pB.z));
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		/// <summary>
		/// The rect is always centred on the pivot and sized by sizeDelta, which in Unity holds
		/// only with a centred pivot and all anchors at one point.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
	}

	public class Renderer : Component
	{
		[SerializeField] bool isEnabled = true;
		Material ownMaterial;
		public bool enabled { get => isEnabled; set => isEnabled = value; }
		/// <summary>
		/// On first read this creates an empty Material and keeps it, whereas Unity returns a
		/// per-renderer copy of the shared material.
		/// </summary>
		public Material material { get => ownMaterial ??= new Material(); set => ownMaterial = value; }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
}
