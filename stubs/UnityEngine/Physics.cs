// A plain stand-in for the Unity 4 engine, written from how the game's scripts use it: simple
// physics with axis-aligned boxes, rays and the camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	/// <summary>
	/// An axis-aligned box of the given size around its object.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = Vector3.one;

		internal bool Moves
		{
			get { return this is CharacterController || GetComponent<Rigidbody>() != null; }
		}
	}

	public class BoxCollider : Collider
	{
	}

	public class CharacterController : Collider
	{
		/// <summary>
		/// Moves by motion, kept on the ground: y never goes below 0.
		/// </summary>
		public void Move(Vector3 motion)
		{
			Vector3 position = transform.position + motion;
			position.y = Math.Max(position.y, 0);
			transform.position = position;
		}
	}

	public struct ContactPoint
	{
		public Vector3 normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();

		static List<Collider> Colliders()
		{
			return Engine.Objects().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
		}

		/// <summary>
		/// Rigidbodies move by their velocity; then each pair that starts to overlap, one of them
		/// moving, gets OnTriggerEnter when either is a trigger, else OnCollisionEnter and a
		/// bounce. A trigger pair that stops overlapping gets OnTriggerExit.
		/// </summary>
		internal static void Simulate()
		{
			foreach (GameObject g in Engine.Objects())
			{
				Rigidbody body = g.GetComponent<Rigidbody>();
				if (body != null)
				{
					g.transform.position += body.velocity * Time.fixedDeltaTime;
				}
			}
			List<Collider> colliders = Colliders();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!a.Moves && !b.Moves)
					{
						continue;
					}
					var pair = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
					bool trigger = a.isTrigger || b.isTrigger, overlap = Overlap(a, b);
					if (overlap && touching.Add(pair))
					{
						Enter(a, b, trigger);
					}
					else if (!overlap && touching.Remove(pair) && trigger)
					{
						Tell(a, "OnTriggerExit", b);
						Tell(b, "OnTriggerExit", a);
					}
				}
			}
		}

		static void Enter(Collider a, Collider b, bool trigger)
		{
			if (trigger)
			{
				Tell(a, "OnTriggerEnter", b);
				Tell(b, "OnTriggerEnter", a);
				return;
			}
			Bounce(a, b);
			Bounce(b, a);
			Tell(a, "OnCollisionEnter", Hit(a, b));
			Tell(b, "OnCollisionEnter", Hit(b, a));
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 d = a.transform.position - b.transform.position;
			Vector3 reach = (a.size + b.size) / 2;
			return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
		}

		/// <summary>
		/// The normal of other's face that self touches: along the axis of least overlap, pointing
		/// toward self.
		/// </summary>
		static Vector3 Normal(Collider self, Collider other)
		{
			Vector3 d = self.transform.position - other.transform.position;
			Vector3 reach = (self.size + other.size) / 2;
			float px = reach.x - Math.Abs(d.x), py = reach.y - Math.Abs(d.y), pz = reach.z - Math.Abs(d.z);
			if (px <= py && px <= pz)
			{
				return new Vector3(d.x < 0 ? -1 : 1, 0, 0);
			}
			return py <= pz ? new Vector3(0, d.y < 0 ? -1 : 1, 0) : new Vector3(0, 0, d.z < 0 ? -1 : 1);
		}

		static Collision Hit(Collider self, Collider other)
		{
			return new Collision { gameObject = other.gameObject, contacts = new[] { new ContactPoint { normal = Normal(self, other) } } };
		}

		static void Bounce(Collider self, Collider other)
		{
			Rigidbody body = self.GetComponent<Rigidbody>();
			Vector3 normal = Normal(self, other);
			if (body != null && Vector3.Dot(body.velocity, normal) < 0)
			{
				body.velocity -= 2 * Vector3.Dot(body.velocity, normal) * normal;
			}
		}

		static void Tell(Collider to, string message, object argument)
		{
			if (to.gameObject.activeInHierarchy)
			{
				foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
				{
					Engine.Call(b, message, argument);
				}
			}
		}

		/// <summary>
		/// The nearest enabled collider that the ray goes through.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (Collider c in Colliders())
			{
				float near = 0, far = float.MaxValue;
				Vector3 center = c.transform.position;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] lo = { center.x - c.size.x / 2, center.y - c.size.y / 2, center.z - c.size.z / 2 };
				float[] hi = { center.x + c.size.x / 2, center.y + c.size.y / 2, center.z + c.size.z / 2 };
				for (int axis = 0; axis < 3; axis++)
				{
					if (Math.Abs(d[axis]) < 1e-6f)
					{
						if (o[axis] < lo[axis] || o[axis] > hi[axis])
						{
							far = -1;
						}
						continue;
					}
					float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near < nearest)
				{
					nearest = near;
					hitInfo.transform = c.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Half the height of the view, in world units.
		/// </summary>
		public float orthographicSize = 5;

		public static Camera main
		{
			get { return Engine.Objects().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		/// <summary>
		/// An orthographic ray: from the camera's plane at the screen point, along its forward.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			Vector3 origin = transform.position
				+ transform.right * ((position.x / Screen.width * 2 - 1) * halfWidth)
				+ transform.up * ((position.y / Screen.height * 2 - 1) * orthographicSize);
			return new Ray(origin, transform.forward);
		}
	}
}
