// Stand-in for the Unity engine (UnityEngine): plain physics. Bodies move by their velocity,
// colliders are axis-aligned boxes, and overlaps call OnTriggerEnter or OnCollisionEnter.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float drag, mass = 1;
		public bool useGravity = true, isKinematic, freezeRotation;

		public void AddForce(Vector3 force) { velocity = velocity + force * Time.fixedDeltaTime / mass; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public class ConfigurableJoint : Component { }

	public class PhysicMaterial : Object
	{
		public float bounciness;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class ControllerColliderHit { }

	public abstract class Collider : Behaviour
	{
		public bool isTrigger;
		public PhysicMaterial material;
		public Vector3 center;
		internal abstract Vector3 extents { get; }
		internal Vector3 min { get { return transform.position + center - extents; } }
		internal Vector3 max { get { return transform.position + center + extents; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 extents { get { return size / 2; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 extents { get { return new Vector3(radius, radius, radius); } }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2;
		internal override Vector3 extents { get { return new Vector3(radius, height / 2, radius); } }
		/// <summary>
		/// Moves by the whole motion at once, through any collider, and returns nothing, unlike
		/// Unity, which stops or slides at colliders and returns collision flags.
		/// </summary>
		public void Move(Vector3 motion) { transform.position = transform.position + motion; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			List<Collider> colliders = Engine.Live<Collider>();
			foreach (Rigidbody body in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Rigidbody>()).Where(b => !b.isKinematic).ToList())
			{
				if (body.useGravity) body.velocity = body.velocity + gravity * dt;
				body.velocity = body.velocity * Math.Max(0, 1 - body.drag * dt);
				body.transform.position = body.transform.position + body.velocity * dt;
			}

			// Each pair once, when it starts to overlap (touching counts, so a resting body stays in contact).
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					// A pair that stops overlapping is only forgotten here; no OnTriggerExit or
					// OnCollisionExit is sent, as Unity would send.
					if (a.gameObject == b.gameObject || !Overlap(a, b)) { contacts.Remove(pair); continue; }
					if (!contacts.Add(pair)) continue;
					// Triggers fire here even when neither side has a Rigidbody; Unity sends
					// trigger messages only when one side has a Rigidbody or is a
					// CharacterController.
					if (a.isTrigger || b.isTrigger)
					{
						a.gameObject.SendMessage("OnTriggerEnter", b);
						b.gameObject.SendMessage("OnTriggerEnter", a);
					}
					else if (a.rigidbody || b.rigidbody)
					{
						a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b });
						b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a });
					}
				}
			}

			// A moving body inside a solid collider without a Rigidbody goes back out along the shallowest axis.
			foreach (Collider moving in colliders.Where(c => !c.isTrigger && c.rigidbody && !c.rigidbody.isKinematic && c.rigidbody.velocity.magnitude > 0))
			{
				foreach (Collider solid in colliders.Where(c => !c.isTrigger && !c.rigidbody && c.enabled && c.gameObject.activeInHierarchy))
				{
					if (moving.gameObject.activeInHierarchy && moving.enabled && Overlap(moving, solid)) PushOut(moving, solid);
				}
			}
		}

		static void PushOut(Collider moving, Collider solid)
		{
			float[] depth = new float[3], sign = new float[3];
			Vector3 amin = moving.min, amax = moving.max, bmin = solid.min, bmax = solid.max;
			float[] up = { bmax.x - amin.x, bmax.y - amin.y, bmax.z - amin.z }, down = { amax.x - bmin.x, amax.y - bmin.y, amax.z - bmin.z };
			for (int k = 0; k < 3; k++) { depth[k] = Math.Min(up[k], down[k]); sign[k] = up[k] < down[k] ? 1 : -1; }
			int axis = Array.IndexOf(depth, depth.Min());
			if (depth[axis] <= 0) return;
			Vector3 push = axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
			moving.transform.position = moving.transform.position + push * depth[axis] * sign[axis];
			Rigidbody body = moving.rigidbody;
			float along = Vector3.Dot(body.velocity, push);
			// Only the solid's bounciness counts here; Unity combines both colliders' materials.
			float bounce = solid.material == null ? 0 : solid.material.bounciness;
			if (along * sign[axis] < 0) body.velocity = body.velocity + push * (-along - along * bounce);
		}
	}
}
