// Stand-in for the Unity engine (UnityEngine.Transform): the hierarchy, and position, angles and scale.
// World values follow the parent chain (position = parent position + parent scale * local position;
// angles add up); rotation does not turn child positions.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only local position, angles and scale are stored; each world read walks the parent chain,
    /// each world write divides back by the parent's lossy scale, where a zero part gives 0, and
    /// SetParent by default restores the world values it read first.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [System.NonSerialized] internal Transform parentTransform;
        [System.NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Vector3 localAngles;
        Vector3 scale = new Vector3(1f, 1f, 1f);

        internal Transform() { }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (Transform t = p; t != null; t = t.parentTransform)
                if (t == this) return;
            Vector3 pos = position, angles = eulerAngles, world = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
                gameObject.dontDestroyOnLoad = false;
            }
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = angles;
                Vector3 ps = p != null ? p.lossyScale : new Vector3(1f, 1f, 1f);
                scale = new Vector3(Div(world.x, ps.x), Div(world.y, ps.y), Div(world.z, ps.z));
            }
            Engine.ActiveChanged(gameObject, wasActive);
        }

        internal void ReplaceWith(Transform t)
        {
            t.parentTransform = parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = t;
            t.children.AddRange(children);
            foreach (Transform c in children) c.parentTransform = t;
            children.Clear();
            t.localPos = localPos;
            t.localAngles = localAngles;
            t.scale = scale;
            t.owner = owner;
            owner.components[0] = t;
            destroyed = true;
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// Gives 0 for every root, unlike Unity, which gives a root's place among its scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) return localPos;
                Vector3 p = parentTransform.position, s = parentTransform.lossyScale;
                return new Vector3(p.x + s.x * localPos.x, p.y + s.y * localPos.y, p.z + s.z * localPos.z);
            }
            set
            {
                if (parentTransform == null)
                {
                    localPos = value;
                    return;
                }
                Vector3 p = parentTransform.position, s = parentTransform.lossyScale;
                localPos = new Vector3(Div(value.x - p.x, s.x), Div(value.y - p.y, s.y), Div(value.z - p.z, s.z));
            }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null) return scale;
                Vector3 s = parentTransform.lossyScale;
                return new Vector3(s.x * scale.x, s.y * scale.y, s.z * scale.z);
            }
        }

        public Vector3 localEulerAngles
        {
            get { return new Vector3(Angle(localAngles.x), Angle(localAngles.y), Angle(localAngles.z)); }
            set { localAngles = value; }
        }

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 a = localAngles;
                for (Transform t = parentTransform; t != null; t = t.parentTransform)
                    a = new Vector3(a.x + t.localAngles.x, a.y + t.localAngles.y, a.z + t.localAngles.z);
                return new Vector3(Angle(a.x), Angle(a.y), Angle(a.z));
            }
            set
            {
                Vector3 p = parentTransform == null ? new Vector3(0f, 0f, 0f) : parentTransform.eulerAngles;
                localAngles = new Vector3(value.x - p.x, value.y - p.y, value.z - p.z);
            }
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        static float Angle(float a)
        {
            a %= 360f;
            return a < 0f ? a + 360f : a;
        }
    }
}
