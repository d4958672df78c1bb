// Stand-in for the Unity engine (not the real one): Transform (hierarchy, local and world placement).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Transform parent
		{
			get { return parentTr; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			GameObject go = gameObject;
			if (ReferenceEquals(newParent, parentTr) || go.isAsset) {
				return;
			}
			for (Transform t = newParent; t != null; t = t.parentTr) {
				if (ReferenceEquals(t, this)) {
					return;
				}
			}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scl = lossyScale;
			Detach();
			if (newParent != null) {
				Attach(newParent);
			} else {
				go.detached = false;
				Runtime.roots.Add(go);
			}
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				localScale = newParent != null ? Vector3.Divide(scl, newParent.lossyScale) : scl;
			}
			// Unity sends OnTransformParentChanged after a change of parent, and OnEnable or
			// OnDisable when activity changes; here the only follow-up is Awake for newly active
			// behaviours or the pruning of inactive ones.
			if (go.activeInHierarchy) {
				Runtime.Activate(go);
			} else {
				Runtime.Prune();
			}
		}

		internal void Attach(Transform newParent)
		{
			parentTr = newParent;
			newParent.children.Add(this);
		}

		internal void Detach()
		{
			if (parentTr != null) {
				Runtime.RemoveRef(parentTr.children, this);
				parentTr = null;
			} else {
				Runtime.RemoveRef(Runtime.roots, gameObject);
			}
		}

		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string segment in path.Split('/')) {
				Transform next = null;
				foreach (Transform child in current.children) {
					if (!child.destroyed && child.gameObject.name == segment) {
						next = child;
						break;
					}
				}
				if (next == null) {
					return null;
				}
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 position
		{
			get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
			set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
			set { localRot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 lossyScale
		{
			get { return parentTr == null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl); }
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 forward = worldPosition - position;
			if (forward.x * forward.x + forward.y * forward.y + forward.z * forward.z > 1e-12f) {
				rotation = Quaternion.LookRotation(forward);
			}
		}

		Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPos + localRot * Vector3.Scale(localScl, point);
			return parentTr == null ? p : parentTr.TransformPoint(p);
		}

		Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentTr == null ? point : parentTr.InverseTransformPoint(point);
			return Vector3.Divide(Quaternion.Inverse(localRot) * (p - localPos), localScl);
		}
	}
}
