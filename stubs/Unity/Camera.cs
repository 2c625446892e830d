// Stands in for Unity's screen, camera and physics: Screen, Camera (orthographic, one unit a pixel), Ray, colliders, Physics.Raycast.
namespace UnityEngine
{
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 640 by 1136, whereas Unity reports the actual display size.
		/// </summary>
		public static int width => 640;
		public static int height => 1136;
		public static int sleepTimeout { get; set; }
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = Screen.height / 2f;
		public Color backgroundColor = Color.black;

		public static Camera main
		{
			get
			{
				foreach (GameObject lObject in Engine.objects)
					if (lObject.tag == "MainCamera" && lObject.activeInHierarchy && lObject.GetComponent<Camera>() is Camera lCamera && lCamera.enabled) return lCamera;
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 pScreen)
		{
			float lUnit = orthographicSize / (Screen.height / 2f);
			Vector3 lCentre = transform.position;
			return new Vector3(lCentre.x + (pScreen.x - Screen.width / 2f) * lUnit, lCentre.y + (pScreen.y - Screen.height / 2f) * lUnit, lCentre.z + pScreen.z);
		}

		public Ray ScreenPointToRay(Vector3 pScreen)
		{
			Vector3 lPoint = ScreenToWorldPoint(pScreen);
			return new Ray(new Vector3(lPoint.x, lPoint.y, transform.position.z), new Vector3(0, 0, 1));
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 pOrigin, Vector3 pDirection) { origin = pOrigin; direction = pDirection; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform => collider?.transform;
	}

	public class Collider : Component
	{
		[SerializeField] bool isEnabled = true;
		public bool enabled { get => isEnabled; set => isEnabled = value; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public static class Physics
	{
		public static bool Raycast(Ray pRay, out RaycastHit pHit, float pMaxDistance)
		{
			pHit = default;
			foreach (GameObject lObject in Engine.objects)
			{
				if (!lObject.activeInHierarchy) continue;
				foreach (Component lComponent in lObject.components)
				{
					// Unlike Unity, only box colliders count, the ray's direction and box rotation
					// are ignored, and the hit is taken at the depth of the box's centre rather
					// than at its surface.
					if (!(lComponent is BoxCollider lBox) || !lBox.enabled) continue;
					Vector3 lCentre = lObject.transform.position, lSize = Vector3.Scale(lBox.size, lObject.transform.lossyScale);
					float lDistance = lCentre.z - pRay.origin.z;
					if (Mathf.Abs(pRay.origin.x - lCentre.x) < Mathf.Abs(lSize.x) / 2 && Mathf.Abs(pRay.origin.y - lCentre.y) < Mathf.Abs(lSize.y) / 2
						&& lDistance >= 0 && lDistance <= pMaxDistance && (pHit.collider == null || lDistance < pHit.distance))
						pHit = new RaycastHit { collider = lBox, distance = lDistance, point = new Vector3(pRay.origin.x, pRay.origin.y, lCentre.z) };
				}
			}
			return pHit.collider != null;
		}
	}
}
