// Stand-in for Unity's engine: rays against the BoxColliders of the scene, in world space.
using System;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, float distance) { RaycastHit hit; return Raycast(ray, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }

		/// <summary>The nearest hit within distance on a layer in the mask; a ray starting inside a box does not hit it.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			// Only BoxColliders are tested here, while Unity's Raycast hits any kind of collider.
			foreach (GameObject go in Engine.SceneObjects())
			{
				if ((layerMask & (1 << go.layer)) == 0) continue;
				foreach (BoxCollider box in go.GetComponentsOnly<BoxCollider>())
				{
					float entry;
					if (!Enter(ray, box, out entry) || entry > distance) continue;
					if (found && entry >= hitInfo.distance) continue;
					found = true;
					hitInfo.distance = entry;
					hitInfo.collider = box;
				}
			}
			return found;
		}

		static bool Enter(Ray ray, BoxCollider box, out float entry)
		{
			Transform t = box.transform;
			Vector3 scale = t.lossyScale;
			Vector3 centre = t.position;
			// The box is axis-aligned at the transform's position, ignoring rotation and the
			// collider's centre offset, both of which Unity applies.
			Vector3 half = new Vector3(Math.Abs(box.size.x * scale.x), Math.Abs(box.size.y * scale.y), Math.Abs(box.size.z * scale.z)) / 2f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { ray.origin.x - centre.x, ray.origin.y - centre.y, ray.origin.z - centre.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] h = { half.x, half.y, half.z };
			entry = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < -h[i] || o[i] > h[i]) return false;
					continue;
				}
				float a = (-h[i] - o[i]) / d[i], b = (h[i] - o[i]) / d[i];
				if (a > b) { float s = a; a = b; b = s; }
				near = Math.Max(near, a);
				far = Math.Min(far, b);
			}
			if (near > far || near < 0f) return false;
			entry = near;
			return true;
		}
	}
}
