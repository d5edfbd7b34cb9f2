// Part of the engine's stand-in (UnityEngine): Transform, the parent/child hierarchy and its
// local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal Transform p_parent;
		internal readonly List<Transform> p_children = new List<Transform>();
		internal Vector3 p_localPosition;
		internal Quaternion p_localRotation = Quaternion.identity;
		internal Vector3 p_localScale = Vector3.one;

		public Transform parent
		{
			get { return p_parent; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				if(p_parent != null)
					p_parent.p_children.Remove(this);
				bool was = gameObject.activeInHierarchy;
				p_parent = value;
				if(value != null)
					value.p_children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = value != null ? value.lossyScale : Vector3.one;
				p_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				if(was != gameObject.activeInHierarchy)
					Engine.ActivationChanged(gameObject, !was);
			}
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Transform root { get { Transform t = this; while(t.p_parent != null) t = t.p_parent; return t; } }
		public int childCount { get { return p_children.Count; } }
		public Transform GetChild(int index) { return p_children[index]; }
		/// <summary>
		/// Iterates over a copy of the child list taken when the loop starts, so reparenting
		/// children inside a foreach does not disturb it; Unity's own enumerator reads each child
		/// by index as it goes, so there such changes can skip or repeat a child.
		/// </summary>
		public IEnumerator GetEnumerator() { return p_children.ToArray().GetEnumerator(); }

		public Transform Find(string name)
		{
			string[] parts = name.Split('/');
			Transform t = this;
			foreach(string p in parts)
			{
				Transform found = null;
				foreach(Transform c in t.p_children)
					if(c.gameObject.name == p)
					{
						found = c;
						break;
					}
				if(found == null)
					return null;
				t = found;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public bool IsChildOf(Transform parent)
		{
			for(Transform t = this; t != null; t = t.p_parent)
				if(t == parent)
					return true;
			return false;
		}

		public Vector3 localPosition { get { return p_localPosition; } set { p_localPosition = value; } }
		public Quaternion localRotation { get { return p_localRotation; } set { p_localRotation = value; } }
		public Vector3 localScale { get { return p_localScale; } set { p_localScale = value; } }
		public Vector3 localEulerAngles { get { return p_localRotation.eulerAngles; } set { p_localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return p_parent != null ? p_parent.TransformPoint(p_localPosition) : p_localPosition; }
			set { p_localPosition = p_parent != null ? p_parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return p_parent != null ? p_parent.rotation * p_localRotation : p_localRotation; }
			set { p_localRotation = p_parent != null ? Quaternion.Inverse(p_parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			get { return p_parent != null ? Vector3.Scale(p_parent.lossyScale, p_localScale) : p_localScale; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = p_localPosition + p_localRotation * Vector3.Scale(p_localScale, p);
			return p_parent != null ? p_parent.TransformPoint(v) : v;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if(p_parent != null)
				p = p_parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(p_localRotation) * (p - p_localPosition);
			return new Vector3(Div(v.x, p_localScale.x), Div(v.y, p_localScale.y), Div(v.z, p_localScale.z));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if(relativeTo == Space.Self)
				p_localRotation = p_localRotation * q;
			else
				rotation = q * rotation;
		}
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if(relativeTo == Space.Self)
				p_localRotation = p_localRotation * Quaternion.AngleAxis(angle, axis);
			else
				rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if(d.sqrMagnitude > 1e-10f)
				rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
