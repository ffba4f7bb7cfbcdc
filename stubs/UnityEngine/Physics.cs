// Stand-in for Unity's physics, plain: rigidbodies integrate gravity, forces and drag; axis-aligned
// box colliders send trigger and collision messages, and a solid box under a body holds it up.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static readonly HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Step(float dt)
		{
			var colliders = new List<Collider>();
			var bodies = new List<Rigidbody>();
			foreach (GameObject go in Host.objects)
			{
				if (go.activeInHierarchy)
				{
					colliders.AddRange(go.GetComponentsOnSelf<Collider>());
					bodies.AddRange(go.GetComponentsOnSelf<Rigidbody>());
				}
			}
			var touching = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (Rigidbody body in bodies)
			{
				body.Integrate(dt);
				body.grounded = false;
				foreach (Collider own in body.gameObject.GetComponentsOnSelf<Collider>())
				{
					foreach (Collider other in colliders)
					{
						if (other.gameObject != body.gameObject && own.Overlaps(other, 0.01f))
						{
							Touch(body, own, other, touching, dt);
						}
					}
				}
			}
			foreach (var pair in contacts)
			{
				if (!touching.Contains(pair) && (pair.Key.isTrigger || pair.Value.isTrigger))
				{
					Send(pair.Key, "OnTriggerExit", pair.Value);
					Send(pair.Value, "OnTriggerExit", pair.Key);
				}
			}
			contacts.Clear();
			contacts.UnionWith(touching);
		}

		static void Touch(Rigidbody body, Collider own, Collider other, HashSet<KeyValuePair<Collider, Collider>> touching, float dt)
		{
			var pair = new KeyValuePair<Collider, Collider>(own, other);
			touching.Add(pair);
			bool isNew = !contacts.Contains(pair);
			if (own.isTrigger || other.isTrigger)
			{
				Send(own, isNew ? "OnTriggerEnter" : "OnTriggerStay", other);
				Send(other, isNew ? "OnTriggerEnter" : "OnTriggerStay", own);
				return;
			}
			float depth = other.max.y - own.min.y;
			if (depth <= -body.velocity.y * dt + 0.05f)
			{
				body.transform.position += new Vector3(0f, depth, 0f);
				body.velocity = new Vector3(body.velocity.x, Mathf.Max(0f, body.velocity.y), body.velocity.z);
				body.grounded = true;
			}
			if (isNew)
			{
				Send(own, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
				Send(other, "OnCollisionEnter", new Collision { gameObject = own.gameObject });
			}
		}

		static void Send(Collider to, string message, object value)
		{
			if (to.gameObject.activeInHierarchy)
			{
				to.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			}
		}

		static T[] GetComponentsOnSelf<T>(this GameObject go)
		{
			return go.components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)(object)c).ToArray();
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		public Vector3 torque;
		public float drag;
		public float mass = 1f;
		public bool useGravity = true;
		internal bool grounded;
		Vector3 force;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void MovePosition(Vector3 p)
		{
			transform.position = p;
		}

		public void MoveRotation(Quaternion q)
		{
			transform.rotation = q;
		}

		public void AddForce(Vector3 f)
		{
			force += f;
		}

		public void AddRelativeForce(Vector3 f)
		{
			force += rotation * f;
		}

		public void AddRelativeForce(float x, float y, float z)
		{
			AddRelativeForce(new Vector3(x, y, z));
		}

		/// <summary>
		/// The point is ignored here, so no torque arises; Unity also turns the body when the point
		/// is off its centre of mass.
		/// </summary>
		public void AddForceAtPosition(Vector3 f, Vector3 at)
		{
			force += f;
		}

		public void AddRelativeTorque(float x, float y, float z)
		{
			torque += rotation * new Vector3(x, y, z);
		}

		/// <summary>Pushes away from the centre, less with distance, nothing past the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = position - explosionPosition;
			if (away.magnitude <= explosionRadius)
			{
				force += away.normalized * explosionForce * (1f - away.magnitude / explosionRadius);
			}
		}

		/// <summary>
		/// Torque and angularVelocity are never used here, so nothing rotates, unlike Unity, which
		/// integrates spin too.
		/// </summary>
		internal void Integrate(float dt)
		{
			velocity += ((useGravity ? Physics.gravity : Vector3.zero) + force / mass) * dt;
			velocity = velocity * Mathf.Clamp01(1f - drag * dt);
			transform.position += velocity * dt;
			force = Vector3.zero;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		internal Vector3 min
		{
			get { return transform.position - size / 2f; }
		}

		internal Vector3 max
		{
			get { return transform.position + size / 2f; }
		}

		/// <summary>
		/// Boxes are compared on the world axes, ignoring rotation and scale, unlike Unity's
		/// BoxCollider, which follows both.
		/// </summary>
		internal bool Overlaps(Collider other, float margin)
		{
			Vector3 a = min, b = max, c = other.min, d = other.max;
			return a.x <= d.x + margin && c.x <= b.x + margin && a.y <= d.y + margin && c.y <= b.y + margin && a.z <= d.z + margin && c.z <= b.z + margin;
		}
	}

	public class BoxCollider : Collider
	{
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class WheelCollider : Component
	{
		public float steerAngle;

		/// <summary>
		/// This reads the parent body's grounded flag, not the wheel's own contact as in Unity.
		/// </summary>
		public bool isGrounded
		{
			get { return RigidbodyInParents().grounded; }
		}

		Rigidbody RigidbodyInParents()
		{
			Transform t = transform;
			while (t.GetComponent<Rigidbody>() == null)
			{
				t = t.parent;
			}
			return t.GetComponent<Rigidbody>();
		}
	}
}
