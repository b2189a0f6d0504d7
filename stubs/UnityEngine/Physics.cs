// Stand-in for Unity's physics pieces: bodies and colliders hold their values, contacts come from the host, and Raycast tests sphere colliders. No simulation.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool freezeRotation, isKinematic;

		// One physics step (0.02 s) of the torque, in the body's own axes.
		public void AddRelativeTorque(Vector3 torque, ForceMode mode) => angularVelocity += transform.rotation * torque * 0.02f;
	}

	public class Collider : Component { }

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public struct WheelFrictionCurve
	{
		public float stiffness;
	}

	public class WheelCollider : Collider
	{
		public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1 };
	}

	public class Collision
	{
		public Vector3 relativeVelocity { get; set; }
		public Transform transform { get; set; }
	}

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }
	}

	public static class Physics
	{
		// The nearest active sphere collider on a masked layer that the ray meets from outside.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			foreach (SphereCollider sphere in Object.FindObjectsOfType<SphereCollider>())
			{
				if ((layerMask & 1 << sphere.gameObject.layer) == 0) continue;
				Vector3 m = origin - sphere.transform.position;
				float b = Vector3.Dot(m, d), c = m.sqrMagnitude - sphere.radius * sphere.radius;
				if (c <= 0 || b * b < c) continue;
				float distance = -b - MathF.Sqrt(b * b - c);
				if (distance < 0 || distance > maxDistance) continue;
				maxDistance = distance;
				hitInfo.transform = sphere.transform;
			}
			return hitInfo.transform is not null;
		}
	}
}
