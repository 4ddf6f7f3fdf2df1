// Plain stand-in for the Unity engine's physics: bodies move by their velocity, axis-aligned boxes
// report triggers and contacts. No gravity and no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public Vector3 centerOfMass;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity = velocity + force;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// Axis-aligned in world space, scaled by the hierarchy
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + Vector3.Scale(s, center);
			Vector3 h = Vector3.Scale(s, size) / 2;
			h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
			min = c - h;
			max = c + h;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject;
		public Transform transform;
		public Rigidbody rigidbody;
		public ContactPoint[] contacts;
		public Vector3 impactForceSum;
	}

	public static class Physics
	{
		static HashSet<Tuple<BoxCollider, BoxCollider>> touching = new HashSet<Tuple<BoxCollider, BoxCollider>>();

		static Rigidbody Body(Component c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
			{
				Rigidbody r = t.GetComponent<Rigidbody>();
				if (r != null) return r;
			}
			return null;
		}

		static List<BoxCollider> Boxes()
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject go in Engine.objects)
			{
				BoxCollider b = go.GetComponent<BoxCollider>();
				// Only the first BoxCollider on each object is gathered, and no other collider
				// type, so other colliders take no part in contacts or raycasts here, unlike
				// Unity, which tests every enabled collider.
				if (b != null && b.enabled && go.activeInHierarchy) boxes.Add(b);
			}
			return boxes;
		}

		// One fixed step: move the bodies, then send the trigger and contact messages
		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody r = go.GetComponent<Rigidbody>();
				if (r == null || !go.activeInHierarchy) continue;
				r.velocity = r.velocity * Mathf.Clamp01(1 - r.drag * dt);
				go.transform.position = go.transform.position + r.velocity * dt;
			}
			List<BoxCollider> boxes = Boxes();
			HashSet<Tuple<BoxCollider, BoxCollider>> now = new HashSet<Tuple<BoxCollider, BoxCollider>>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					Rigidbody ra = Body(a), rb = Body(b);
					if ((ra == null && rb == null) || ra == rb || !Overlap(a, b)) continue;
					Tuple<BoxCollider, BoxCollider> pair = Tuple.Create(a, b);
					now.Add(pair);
					bool was = touching.Contains(pair);
					// Unity also sends OnTriggerStay on each step of an overlap and
					// OnCollisionExit when a contact ends; this stub sends neither.
					if (a.isTrigger || b.isTrigger)
					{
						if (!was) Tell(a, b, "OnTriggerEnter", true);
					}
					else Tell(a, b, was ? "OnCollisionStay" : "OnCollisionEnter", false);
				}
			}
			foreach (Tuple<BoxCollider, BoxCollider> pair in touching)
			{
				BoxCollider a = pair.Item1, b = pair.Item2;
				if (now.Contains(pair) || a.destroyed || b.destroyed || !a.enabled || !b.enabled || !(a.isTrigger || b.isTrigger)) continue;
				Tell(a, b, "OnTriggerExit", true);
			}
			touching = now;
		}

		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 amin, amax, bmin, bmax;
			a.Bounds(out amin, out amax);
			b.Bounds(out bmin, out bmax);
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		// Each side's object and the object that holds its body get the message
		static void Tell(BoxCollider a, BoxCollider b, string message, bool trigger)
		{
			Vector3 point = (a.transform.position + b.transform.position) / 2;
			TellOne(a, b, message, trigger, point);
			TellOne(b, a, message, trigger, point);
		}

		static void TellOne(BoxCollider self, BoxCollider other, string message, bool trigger, Vector3 point)
		{
			object arg = other;
			if (!trigger)
			{
				Rigidbody mine = Body(self), theirs = Body(other);
				Vector3 v = (mine != null ? mine.velocity : Vector3.zero) - (theirs != null ? theirs.velocity : Vector3.zero);
				arg = new Collision
				{
					collider = other,
					gameObject = other.gameObject,
					transform = other.transform,
					rigidbody = theirs,
					contacts = new ContactPoint[] { new ContactPoint { point = point } },
					impactForceSum = v
				};
			}
			Engine.Send(self.gameObject, message, arg);
			Rigidbody body = Body(self);
			if (body != null && body.gameObject != self.gameObject) Engine.Send(body.gameObject, message, arg);
		}

		// Against enabled non-trigger boxes that the ray does not start inside
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			Vector3 d = direction.normalized;
			foreach (BoxCollider box in Boxes())
			{
				// Triggers are skipped here, while Unity's Raycast hits triggers by default
				// through Physics.queriesHitTriggers.
				if (box.isTrigger) continue;
				Vector3 min, max;
				box.Bounds(out min, out max);
				float near = 0, far = distance;
				if (Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far)
					&& Slab(origin.z, d.z, min.z, max.z, ref near, ref far) && near > 0) return true;
			}
			return false;
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 0.000001f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}
}
