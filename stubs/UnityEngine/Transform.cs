// Stand-in for Unity's Transform: world position and rotation are stored; a child keeps its world place when parented.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform up;
		internal List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localPosition { set => position = up is null ? value : up.position + up.rotation * value; }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Transform root => up is null ? this : up.root;
		public Transform parent { get => up; set => SetParent(value); }

		public void SetParent(Transform parent)
		{
			up?.children.Remove(this);
			up = parent;
			parent?.children.Add(this);
		}
	}
}
