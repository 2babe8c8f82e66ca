// Stand-in for the engine's physics and navigation (UnityEngine, UnityEngine.AI): colliders as world-space boxes, CharacterController, Physics.OverlapSphere, NavMeshAgent walking straight to its destination.
using System;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Bounds are an axis-aligned box around the object's position (rotation ignored); World sends the trigger events.</summary>
	public abstract class Collider : Component
	{
		public bool isTrigger { get; set; }

		/// <summary>Half the box's size in local units.</summary>
		internal abstract Vector3 Extents { get; }

		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 scale = transform.lossyScale;
			Vector3 mid = transform.position;
			Vector3 half = Vector3.Scale(scale, Extents);
			half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
			min = mid - half;
			max = mid + half;
		}

		internal bool Overlaps(Collider other)
		{
			Bounds(out Vector3 a0, out Vector3 a1);
			other.Bounds(out Vector3 b0, out Vector3 b1);
			return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 Extents { get { return size * 0.5f; } }
	}

	public class CharacterController : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		internal override Vector3 Extents { get { return new Vector3(radius, Math.Max(height * 0.5f, radius), radius); } }

		/// <summary>Moves the transform by motion; nothing blocks it.</summary>
		public void Move(Vector3 motion) { transform.position += motion; }

		/// <summary>Moves horizontally by speed per second; the object falls 9.81 x deltaTime a frame down to the ground (y 0).</summary>
		public bool SimpleMove(Vector3 speed)
		{
			float dt = Time.deltaTime;
			Vector3 p = transform.position + new Vector3(speed.x, 0f, speed.z) * dt;
			if (p.y > 0f)
				p.y = Math.Max(0f, p.y - 9.81f * dt);
			transform.position = p;
			return p.y <= 0f;
		}
	}

	public static class Physics
	{
		/// <summary>Colliders on active objects whose box comes within radius of position.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return World.components.OfType<Collider>().Where(c => c.gameObject.activeInHierarchy && Reaches(c, position, radius)).ToArray();
		}

		static bool Reaches(Collider c, Vector3 p, float radius)
		{
			c.Bounds(out Vector3 min, out Vector3 max);
			var nearest = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
			return (nearest - p).sqrMagnitude <= radius * radius;
		}
	}
}

namespace UnityEngine.AI
{
	/// <summary>Walks its transform in a straight line to destination at speed (y kept), turning to face the way; stops on arrival.</summary>
	public class NavMeshAgent : Behaviour
	{
		Vector3 target;
		bool walking;

		public float speed { get; set; } = 3.5f;

		public Vector3 destination
		{
			get { return target; }
			set
			{
				target = value;
				walking = true;
			}
		}

		internal void Walk()
		{
			if (!walking)
				return;
			Vector3 position = transform.position;
			Vector3 way = new Vector3(target.x, position.y, target.z) - position;
			float step = speed * Time.deltaTime;
			if (way.magnitude <= step)
			{
				transform.position = position + way;
				walking = false;
				return;
			}
			transform.position = position + way.normalized * step;
			transform.rotation = Quaternion.LookRotation(way);
		}
	}
}
