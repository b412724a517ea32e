// Stands in for the Unity engine's physics, plainly: box colliders as axis-aligned boxes, rays
// against them, and OnTriggerEnter when two colliders begin to overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		/// <summary>The world box: the centre placed by the transform, the size kept axis-aligned.</summary>
		internal (Vector3 min, Vector3 max) Box()
		{
			Vector3 c = transform.TransformPoint(center);
			return (c - size / 2, c + size / 2);
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public static class Physics
	{
		internal static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

		/// <summary>The colliders of the loaded scene, as they are added; destroyed ones are dropped as they are met.</summary>
		internal static readonly List<BoxCollider> colliders = new List<BoxCollider>();

		static List<BoxCollider> Colliders()
		{
			colliders.RemoveAll(c => !c.Alive);
			return colliders;
		}

		/// <summary>The nearest box the ray meets from outside within maxDistance; Ignore Raycast objects are passed.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (BoxCollider c in Colliders())
			{
				if (c.gameObject.layer == 2)
					continue;
				float near = 0, far = best;
				var (min, max) = c.Box();
				if (Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far) &&
				    Slab(origin.z, d.z, min.z, max.z, ref near, ref far) && near > 0)
				{
					best = near;
					hitInfo = new RaycastHit { collider = c, point = origin + d * near, distance = near };
				}
			}
			return hitInfo.collider != null;
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (MathF.Abs(d) < 1e-8f)
				return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = MathF.Max(near, MathF.Min(t1, t2));
			far = MathF.Min(far, MathF.Max(t1, t2));
			return near <= far;
		}

		/// <summary>Sends OnTriggerEnter to the scripts on both objects of each pair that began to overlap.</summary>
		internal static void Triggers()
		{
			List<BoxCollider> all = Colliders();
			var boxes = all.ConvertAll(c => c.Box());
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			var entered = new List<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					var (aMin, aMax) = boxes[i];
					var (bMin, bMax) = boxes[j];
					if (aMin.x <= bMax.x && bMin.x <= aMax.x && aMin.y <= bMax.y && bMin.y <= aMax.y && aMin.z <= bMax.z && bMin.z <= aMax.z)
					{
						var pair = (all[i], all[j]);
						now.Add(pair);
						if (!touching.Contains(pair))
							entered.Add(pair);
					}
				}
			touching = now;
			foreach (var (a, b) in entered)
			{
				Enter(a, b);
				Enter(b, a);
			}
		}

		static void Enter(BoxCollider self, BoxCollider other)
		{
			if (self.Alive && other.Alive)
				foreach (Component c in self.gameObject.components.ToArray())
					if (c is MonoBehaviour)
						Host.Send(c, "OnTriggerEnter", other);
		}
	}
}
