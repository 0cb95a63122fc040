using System.Collections.Generic;
using UnityEngine;

namespace Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// The T components on the direct children, inactive ones included, in sibling order.
        /// </summary>
        public static List<T> GetListComponent<T>(this Transform container) where T : Component
        {
            var list = new List<T>();
            for (int i = 0; i < container.childCount; i++)
            {
                var component = container.GetChild(i).GetComponent<T>();
                if (component != null)
                {
                    list.Add(component);
                }
            }
            return list;
        }

        /// <summary>
        /// Parents the transform and puts it at the parent's origin, unrotated, at scale one.
        /// </summary>
        public static void SetParentAndResetTransform(this Transform transform, Transform parent)
        {
            transform.SetParent(parent, false);
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;
        }
    }
}
