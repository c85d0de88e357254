// A stand-in for the Unity engine (not the engine): Transform, RectTransform, RectTransformUtility.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        internal Transform() { }

        internal virtual void CopyValues(Transform src)
        {
            m_localPosition = src.m_localPosition;
            m_localRotation = src.m_localRotation;
            m_localScale = src.m_localScale;
        }

        /// <summary>Hands place, values and children over to the RectTransform that replaces this one.</summary>
        internal void MoveTo(Transform to)
        {
            to.CopyValues(this);
            to.m_parent = m_parent;
            if (m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(this)] = to;
            to.m_children = m_children;
            foreach (Transform c in m_children) c.m_parent = to;
            m_parent = null;
            m_children = new List<Transform>();
            m_destroyed = true;
        }

        /// <summary>
        /// Setting parent, like SetParent with one argument, keeps local position and rotation in
        /// this stub; in Unity both keep the world position, as SetParent(p, true) does.
        /// </summary>
        public Transform parent { get { return m_parent; } set { SetParent(value); } }
        public Transform root { get { return m_parent == null ? this : m_parent.root; } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        /// <summary>Keeps the local values.</summary>
        public void SetParent(Transform p) { SetParent(p, false); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
            Engine.AwakeTree(gameObject);
        }

        /// <summary>A child by name, or a path of names separated by '/'.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.m_children)
                    if (c.name == part && !c.m_destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }
        public Vector3 lossyScale
        {
            get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? inParent : m_parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = m_parent == null ? p : m_parent.InverseTransformPoint(p);
            Vector3 q = Quaternion.Inverse(m_localRotation) * (inParent - m_localPosition);
            return new Vector3(Div(q.x, m_localScale.x), Div(q.y, m_localScale.y), Div(q.z, m_localScale.z));
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        /// <summary>Turns by these Euler angles in local space.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            m_localRotation = m_localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
        public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }
    }

    /// <summary>anchoredPosition is the local x, y less the anchor point in the parent's rect; rect is
    /// centred on the pivot, sized by sizeDelta.</summary>
    public class RectTransform : Transform
    {
        internal Vector2 m_sizeDelta = Vector2.zero;
        internal Vector2 m_anchorMin = new Vector2(0.5f, 0.5f), m_anchorMax = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        internal override void CopyValues(Transform src)
        {
            base.CopyValues(src);
            RectTransform r = src as RectTransform;
            if (r == null) return;
            m_sizeDelta = r.m_sizeDelta;
            m_anchorMin = r.m_anchorMin;
            m_anchorMax = r.m_anchorMax;
        }

        /// <summary>Between the anchors (the pivot is the centre), in the parent's local space.</summary>
        Vector2 AnchorPoint()
        {
            RectTransform p = m_parent as RectTransform;
            if (p == null) return Vector2.zero;
            Rect r = p.rect;
            return new Vector2(r.x + r.width * (m_anchorMin.x + m_anchorMax.x) / 2, r.y + r.height * (m_anchorMin.y + m_anchorMax.y) / 2);
        }

        /// <summary>Setting an anchor keeps anchoredPosition.</summary>
        public Vector2 anchorMin
        {
            get { return m_anchorMin; }
            set { Vector2 a = anchoredPosition; m_anchorMin = value; anchoredPosition = a; }
        }
        public Vector2 anchorMax
        {
            get { return m_anchorMax; }
            set { Vector2 a = anchoredPosition; m_anchorMax = value; anchoredPosition = a; }
        }
        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_localPosition.x, m_localPosition.y) - AnchorPoint(); }
            set { Vector2 p = AnchorPoint() + value; m_localPosition = new Vector3(p.x, p.y, m_localPosition.z); }
        }
        public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }
        /// <summary>
        /// The rect here is sizeDelta alone centred on the origin, so anchors set apart never widen
        /// it and the pivot stays at the centre; in Unity the size also adds the parent's size
        /// times (anchorMax - anchorMin), and the pivot places the rect.
        /// </summary>
        public Rect rect { get { return new Rect(-m_sizeDelta.x / 2, -m_sizeDelta.y / 2, m_sizeDelta.x, m_sizeDelta.y); } }
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen pixels (origin bottom-left) to the rectangle's local space; the canvas's
        /// origin is the centre of the screen.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera argument is ignored, rotation is not applied and the call always returns
            // true; in Unity the camera is used for camera-space canvases, and false comes back
            // when the screen ray misses the rectangle's plane.
            Vector3 world = rect.position, scale = rect.lossyScale;
            float x = screenPoint.x - Screen.width / 2f - world.x, y = screenPoint.y - Screen.height / 2f - world.y;
            localPoint = new Vector2(scale.x == 0 ? 0 : x / scale.x, scale.y == 0 ? 0 : y / scale.y);
            return true;
        }
    }
}
