// A stand-in for the Unity engine: plain physics with sphere colliders only. Each fixed step moves the
// rigidbodies, turns the hinges about the world Y axis through the origin, then tests every pair of colliders
// of which one has a Rigidbody for overlap and sends the trigger and collision messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode
	{
		VelocityChange,
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force;
	}

	public struct JointMotor
	{
		public float targetVelocity;
	}

	// Turns its transform by motor.targetVelocity degrees a second.
	public class HingeJoint : Component
	{
		public JointMotor motor;
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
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

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() => touching.Clear();

		internal static void Simulate()
		{
			List<SphereCollider> colliders = new List<SphereCollider>();
			foreach (GameObject o in Engine.objects.ToArray())
			{
				if (o.GetComponent<Rigidbody>() is Rigidbody body)
				{
					o.transform.position = o.transform.position + body.velocity * Time.fixedDeltaTime;
				}
				if (o.GetComponent<HingeJoint>() is HingeJoint hinge)
				{
					Quaternion turn = Quaternion.Euler(0, hinge.motor.targetVelocity * Time.fixedDeltaTime, 0);
					o.transform.position = turn * o.transform.position;
					o.transform.rotation = turn * o.transform.rotation;
				}
				colliders.AddRange(o.components.OfType<SphereCollider>());
			}
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					SphereCollider a = colliders[i], b = colliders[j];
					if (a.rigidbody != null || b.rigidbody != null)
					{
						Pair(a, b);
					}
				}
			}
		}

		// Tested at the positions the colliders have when the pair is reached.
		static void Pair(SphereCollider a, SphereCollider b)
		{
			bool overlap = Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius;
			bool was = touching.Contains((a, b));
			bool trigger = a.isTrigger || b.isTrigger;
			if (overlap && !was)
			{
				touching.Add((a, b));
			}
			if (!overlap && was)
			{
				touching.Remove((a, b));
			}
			if (trigger && (overlap || was))
			{
				string message = !overlap ? "OnTriggerExit" : was ? "OnTriggerStay" : "OnTriggerEnter";
				Engine.Send(a.gameObject, message, b);
				Engine.Send(b.gameObject, message, a);
			}
			if (!trigger && overlap && !was)
			{
				Engine.Send(a.gameObject, "OnCollisionEnter", Hit(a, b));
				Engine.Send(b.gameObject, "OnCollisionEnter", Hit(b, a));
			}
		}

		// The normal points from the other collider's centre to this one's.
		static Collision Hit(Collider self, Collider other) => new Collision
		{
			gameObject = other.gameObject,
			contacts = new[] { new ContactPoint { normal = (self.transform.position - other.transform.position).normalized } },
		};

		// The nearest collider on a layer in the mask that the ray enters within maxDistance, triggers included; a
		// sphere holding the origin is not hit, and a zero direction hits nothing.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d.magnitude == 0)
			{
				return false;
			}
			float nearest = maxDistance;
			bool hit = false;
			foreach (GameObject o in Engine.objects)
			{
				if ((layerMask & (1 << o.layer)) == 0 || !(o.GetComponent<SphereCollider>() is SphereCollider sphere))
				{
					continue;
				}
				Vector3 toCentre = o.transform.position - origin;
				float along = Vector3.Dot(toCentre, d);
				float gap = sphere.radius * sphere.radius - (toCentre.magnitude * toCentre.magnitude - along * along);
				float enter = along - Mathf.Sqrt(gap);
				if (toCentre.magnitude >= sphere.radius && gap >= 0 && enter >= 0 && enter <= nearest)
				{
					nearest = enter;
					hit = true;
					hitInfo.point = origin + d * enter;
				}
			}
			return hit;
		}
	}
}
