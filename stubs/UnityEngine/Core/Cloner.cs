// Stand-in for the Unity engine's Object.Instantiate: deep copy of a GameObject tree (every component's
// serialized fields; references into the copied tree re-pointed at the copies) or of a ScriptableObject.
// Copies are built fresh, so non-serialized fields keep their initializers; then Awake/OnEnable run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // A ScriptableObject copy gets no Awake or OnEnable here, while Unity sends both
                // when it instantiates one.
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Serialization.CopyFields(original, copy, o => o, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, map);
            Func<Object, Object> remap = o => map.TryGetValue(o, out Object m) ? m : o;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component) Serialization.CopyFields(pair.Key, pair.Value, remap, 0);
            root.name = source.name + "(Clone)";
            Transform t = root.transform, s = source.transform;
            if (s.parent != null && (parent == null || worldStays))
            {
                t.localPosition = s.position;
                t.localEulerAngles = s.eulerAngles;
                t.localScale = s.lossyScale;
            }
            if (parent != null) t.SetParent(parent, worldStays);
            foreach (Object o in map.Values)
                if (o is GameObject go)
                {
                    go.isAsset = false;
                    Engine.Register(go);
                }
            if (root.activeInHierarchy) Engine.BecameActive(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, true) { tag = source.tag, layer = source.layer };
            go.SetActive(source.activeSelf);
            map[source] = go;
            foreach (Component c in source.components)
                map[c] = c is Transform ? go.AddComponent(c.GetType()) : go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }
    }
}
