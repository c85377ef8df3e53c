// Stand-in for UnityEngine (Unity engine): Transform and RectTransform, the hierarchy and its UI geometry.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        private Vector3 localPos = Vector3.zero;
        private Quaternion localRot = Quaternion.identity;
        private Vector3 localScl = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount => children.Count;

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 position
        {
            get { return TransformPoint(Vector3.zero); }
            set { localPos = ParentInverse(value); }
        }

        public Quaternion rotation
        {
            get { return IsRootCanvas ? Quaternion.identity : ParentRotation * localRot; }
            set { localRot = Quaternion.Inverse(ParentRotation) * value; }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (IsRootCanvas)
                {
                    return Vector3.one;
                }
                return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);
            }
        }

        private Quaternion ParentRotation => parentTransform == null || IsRootCanvas ? Quaternion.identity : parentTransform.rotation;

        // A root Canvas sits at the screen centre with no rotation or scale, so its world space is screen space.
        internal virtual bool IsRootCanvas => false;

        public Vector3 TransformPoint(Vector3 point)
        {
            if (IsRootCanvas)
            {
                return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f) + point;
            }
            Vector3 p = localPos + localRot * Vector3.Scale(localScl, point);
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (IsRootCanvas)
            {
                return point - new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            }
            Vector3 p = Quaternion.Inverse(localRot) * (ParentInverse(point) - localPos);
            return new Vector3(Divide(p.x, localScl.x), Divide(p.y, localScl.y), Divide(p.z, localScl.z));
        }

        private Vector3 ParentInverse(Vector3 world)
        {
            if (IsRootCanvas)
            {
                return localPos;
            }
            return parentTransform == null ? world : parentTransform.InverseTransformPoint(world);
        }

        private static float Divide(float a, float b) => b == 0f ? 0f : a / b;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform)
            {
                return;
            }
            for (Transform t = p; t != null; t = t.parentTransform)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make " + name + " a child of its own descendant.");
                    return;
                }
            }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(ps.x == 0f ? localScl.x : scale.x / ps.x, ps.y == 0f ? localScl.y : scale.y / ps.y, ps.z == 0f ? localScl.z : scale.z / ps.z);
            }
            EngineLoop.ActivationChanged(gameObject);
        }

        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null)
            {
                return;
            }
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                localRot = localRot * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // Hierarchy changes made by the engine itself (prefab loading, cloning, destroying): no callbacks.
        internal void SetParentRaw(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        // Depth first, parents before their children.
        internal List<Transform> SelfAndDescendants(List<Transform> list = null)
        {
            list = list ?? new List<Transform>();
            list.Add(this);
            foreach (Transform child in children)
            {
                child.SelfAndDescendants(list);
            }
            return list;
        }

        internal void CopyLocal(Transform to)
        {
            to.localPos = localPos;
            to.localRot = localRot;
            to.localScl = localScl;
        }

        // Moves this transform's place in the hierarchy to its replacement (AddComponent<RectTransform>).
        internal void MoveStateTo(Transform to)
        {
            CopyLocal(to);
            to.parentTransform = parentTransform;
            if (parentTransform != null)
            {
                parentTransform.children[parentTransform.children.IndexOf(this)] = to;
            }
            to.children = children;
            foreach (Transform c in children)
            {
                c.parentTransform = to;
            }
            children = new List<Transform>();
            parentTransform = null;
        }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        /// <summary>
        /// Unity's Edge also has Bottom; it is absent here, so an inset from the bottom edge cannot
        /// be asked for.
        /// </summary>
        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        // Anchors are taken at the parent's centre, so the anchored position is the local position.
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        internal override bool IsRootCanvas
        {
            get
            {
                if (!HasCanvas(this))
                {
                    return false;
                }
                for (Transform t = parentTransform; t != null; t = t.parentTransform)
                {
                    if (HasCanvas(t))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        private static bool HasCanvas(Transform t)
        {
            foreach (Component c in t.gameObject.components)
            {
                if (c.GetType().Name == "Canvas" && !c.destroyed)
                {
                    return true;
                }
            }
            return false;
        }

        internal Vector2 Size
        {
            get
            {
                if (IsRootCanvas)
                {
                    return new Vector2(Screen.width, Screen.height);
                }
                Vector2 size = sizeDelta;
                if (anchorMin != anchorMax)
                {
                    Vector2 parentSize = parentTransform is RectTransform p ? p.Size : Vector2.zero;
                    size += Vector2.Scale(parentSize, anchorMax - anchorMin);
                }
                return size;
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 s = Size;
                return new Rect(-s.x * pivot.x, -s.y * pivot.y, s.x, s.y);
            }
        }

        // The rectangle in world (screen) coordinates: world position +/- size * lossyScale around the pivot.
        public Rect GetWorldRect()
        {
            Rect r = rect;
            Vector3 pos = position, scale = lossyScale;
            float x0 = pos.x + r.xMin * scale.x, x1 = pos.x + r.xMax * scale.x;
            float y0 = pos.y + r.yMin * scale.y, y1 = pos.y + r.yMax * scale.y;
            return new Rect(Math.Min(x0, x1), Math.Min(y0, y1), Math.Abs(x1 - x0), Math.Abs(y1 - y0));
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = edge == Edge.Left || edge == Edge.Right ? 0 : 1;
            bool end = edge == Edge.Right || edge == Edge.Top;
            Vector2 min = anchorMin, max = anchorMax, delta = sizeDelta, anchored = anchoredPosition;
            min[axis] = end ? 1f : 0f;
            max[axis] = min[axis];
            delta[axis] = size;
            anchored[axis] = end ? -inset - size * (1f - pivot[axis]) : inset + size * pivot[axis];
            anchorMin = min;
            anchorMax = max;
            sizeDelta = delta;
            anchoredPosition = anchored;
        }
    }
}
