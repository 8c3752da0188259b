// Stand-in for the Unity engine (UnityEngine): Transform hierarchy and RectTransform as plain data, not Unity.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount => m_children.Count;
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_children.Count) throw new UnityException("Transform child out of bounds");
            return m_children[index];
        }
        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string seg in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.m_children) if (c.m_go.name == seg) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            if (m_parent != null) Move(m_parent.m_children, this, index);
            else if (m_go.sceneData != null) Move(m_go.sceneData.roots, m_go, index);
        }
        static void Move<T>(List<T> l, T item, int index) { l.Remove(item); l.Insert(System.Math.Max(0, System.Math.Min(index, l.Count)), item); }
        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, null) ? false : p.m_destroyed) p = null;
            if (ReferenceEquals(p, m_parent) || m_destroyed) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("SetParent: cannot parent " + name + " under its own child"); return; }
            bool was = m_go.Alive;
            Attach(p, worldPositionStays);
            bool now = m_go.Alive;
            if (was != now) Lifecycle.ActivationChanged(m_go, now);
        }
        internal void Attach(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            SceneData scene = root.m_go.sceneData;
            if (m_parent != null) m_parent.m_children.Remove(this);
            else if (m_go.sceneData != null) { m_go.sceneData.roots.Remove(m_go); m_go.sceneData = null; }
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            else if (scene != null) { scene.roots.Add(m_go); m_go.sceneData = scene; }
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
        }
        static float Div(float a, float b) => b == 0f ? a : a / b;

        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.localToWorldMatrix.MultiplyPoint3x4(localPosition);
            set => localPosition = m_parent == null ? value : m_parent.worldToLocalMatrix.MultiplyPoint3x4(value);
        }
        public Quaternion rotation
        {
            get => m_parent == null ? localRotation : m_parent.rotation * localRotation;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return m_parent == null ? m : m_parent.localToWorldMatrix * m;
            }
        }
        // Level by level, so a zero scale on one axis (a Vector2 given to localScale) leaves the other axes.
        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                Vector3 s = localScale;
                Matrix4x4 m = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Inv(s.x), Inv(s.y), Inv(s.z)))
                    * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(localRotation), Vector3.one)
                    * Matrix4x4.TRS(-localPosition, Quaternion.identity, Vector3.one);
                return m_parent == null ? m : m * m_parent.worldToLocalMatrix;
            }
        }
        static float Inv(float f) => f == 0 ? 0 : 1 / f;

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }
        public Vector3 TransformDirection(Vector3 v) => rotation * v;
        public Vector3 InverseTransformDirection(Vector3 v) => Quaternion.Inverse(rotation) * v;
        public Vector3 TransformPoint(Vector3 v) => localToWorldMatrix.MultiplyPoint3x4(v);
        public Vector3 InverseTransformPoint(Vector3 v) => worldToLocalMatrix.MultiplyPoint3x4(v);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        internal RectTransform() { }
        public Vector2 anchoredPosition
        {
            // Taken straight from localPosition in this stub, unlike Unity, where anchoredPosition
            // is measured from the anchor reference point and so depends on the anchors and pivot.
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public static class RectTransformUtility
    {
        // Overlay canvas: a UI object's world x,y is its screen point, so the local point is the inverse transform.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            localPoint = new Vector2(p.x, p.y);
            // Always true and cam is ignored in this stub, whereas Unity casts through the camera
            // when one is given and returns false when the point cannot reach the rectangle's
            // plane.
            return true;
        }
    }
}
