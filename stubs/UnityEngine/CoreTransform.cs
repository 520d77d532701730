// Stand-in for Unity's transform hierarchy (Transform, RectTransform) and 2D box colliders: not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPos;
        private Quaternion localRot = Quaternion.identity;
        private Vector3 localScl = Vector3.one;

        internal Transform() { }

        internal virtual Vector3 GetLocalPosition() { return localPos; }
        internal virtual void SetLocalPosition(Vector3 v) { localPos = v; }

        public Vector3 localPosition { get { return GetLocalPosition(); } set { SetLocalPosition(value); } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentTransform == null ? GetLocalPosition() : parentTransform.localToWorldMatrix.MultiplyPoint3x4(GetLocalPosition()); }
            set { SetLocalPosition(parentTransform == null ? value : parentTransform.worldToLocalMatrix.MultiplyPoint3x4(value)); }
        }
        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); } }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(GetLocalPosition(), localRot, localScl);
                return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
            }
        }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }

        // About the object's own axes (Unity's default, Space.Self).
        public void Rotate(float xAngle, float yAngle, float zAngle) { localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle); }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null)
                    t = t.parentTransform;
                return t;
            }
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTransform))
                return;
            if (p != null && (ReferenceEquals(p, this) || p.IsChildOf(this)))
            {
                Debug.LogError("Cannot parent " + name + " under its own child " + p.name);
                return;
            }
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            SceneManagement.SceneData scene = root.gameObject.sceneData;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null)
                p.children.Add(this);
            else
                go.sceneData = scene;
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                if (p != null)
                {
                    Vector3 ps = p.lossyScale;
                    localScl = new Vector3(ps.x != 0f ? ws.x / ps.x : ws.x, ps.y != 0f ? ws.y / ps.y : ws.y, ps.z != 0f ? ws.z / ps.z : ws.z);
                }
                else
                    localScl = ws;
            }
            if (go.activeInHierarchy != wasActive)
                Engine.Sync(go);
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
                if (ReferenceEquals(t, p))
                    return true;
            return false;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        // Copies the local placement of another transform (used when cloning and when a RectTransform replaces a Transform).
        internal virtual void CopyLocal(Transform other)
        {
            SetLocalPosition(other.GetLocalPosition());
            localRot = other.localRot;
            localScl = other.localScl;
        }

        // Puts this transform in place of another one of the same game object (AddComponent<RectTransform>).
        internal void TakeOver(Transform old)
        {
            parentTransform = old.parentTransform;
            if (parentTransform != null)
                parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            foreach (Transform c in old.children)
            {
                c.parentTransform = this;
                children.Add(c);
            }
            old.children.Clear();
            CopyLocal(old);
        }
    }

    public sealed class RectTransform : Transform
    {
        private Vector2 anchored;
        private float z;
        private Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        private Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        private Vector2 pivotValue = new Vector2(0.5f, 0.5f);
        private Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        internal RectTransform() { }

        public Vector2 anchoredPosition { get { return anchored; } set { anchored = value; } }
        public Vector2 anchorMin { get { return anchorMinValue; } set { anchorMinValue = value; } }
        public Vector2 anchorMax { get { return anchorMaxValue; } set { anchorMaxValue = value; } }
        public Vector2 pivot { get { return pivotValue; } set { pivotValue = value; } }
        public Vector2 sizeDelta { get { return sizeDeltaValue; } set { sizeDeltaValue = value; } }

        // The rectangle in local space: its size from the parent's rect, the anchors and sizeDelta; placed around the pivot.
        public Rect rect
        {
            get
            {
                Vector2 size = sizeDeltaValue;
                RectTransform p = parentTransform as RectTransform;
                if (p != null)
                    size += Vector2.Scale(p.rect.size, anchorMaxValue - anchorMinValue);
                return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
            }
        }

        // The point of the parent's rect the anchors refer to (local space of the parent).
        private Vector2 AnchorReference()
        {
            RectTransform p = parentTransform as RectTransform;
            if (p == null)
                return Vector2.zero;
            Rect pr = p.rect;
            Vector2 a = new Vector2(Mathf.LerpUnclamped(anchorMinValue.x, anchorMaxValue.x, pivotValue.x), Mathf.LerpUnclamped(anchorMinValue.y, anchorMaxValue.y, pivotValue.y));
            return pr.min + Vector2.Scale(pr.size, a);
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 p = AnchorReference() + anchored;
            return new Vector3(p.x, p.y, z);
        }
        internal override void SetLocalPosition(Vector3 v)
        {
            anchored = new Vector2(v.x, v.y) - AnchorReference();
            z = v.z;
        }

        internal override void CopyLocal(Transform other)
        {
            RectTransform r = other as RectTransform;
            if (r != null)
            {
                anchorMinValue = r.anchorMinValue;
                anchorMaxValue = r.anchorMaxValue;
                pivotValue = r.pivotValue;
                sizeDeltaValue = r.sizeDeltaValue;
                anchored = r.anchored;
                z = r.z;
                localRotation = r.localRotation;
                localScale = r.localScale;
            }
            else
            {
                Vector3 lp = other.GetLocalPosition();
                anchored = new Vector2(lp.x, lp.y);
                z = lp.z;
                localRotation = other.localRotation;
                localScale = other.localScale;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        internal virtual void GetWorldBox(out Vector2 min, out Vector2 max)
        {
            Vector3 c = transform.position;
            min = max = new Vector2(c.x, c.y);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        // Box of the collider in world x,y: its size scaled by the transform, around the transform's position.
        internal override void GetWorldBox(out Vector2 min, out Vector2 max)
        {
            Vector3 c = transform.position;
            Vector3 s = transform.lossyScale;
            // The box ignores the transform's rotation and has no offset. Unity's BoxCollider2D
            // turns with the transform and is shifted by its offset.
            Vector2 half = new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) * 0.5f;
            min = new Vector2(c.x - half.x, c.y - half.y);
            max = new Vector2(c.x + half.x, c.y + half.y);
        }
    }
}
