using System.Collections.Generic;
using UnityEngine;

namespace Extensions
{
    /// <summary>
    /// Spawns UI objects from prefabs.
    /// </summary>
    public static class TrashMan
    {
        /// <summary>
        /// Instantiates the prefab stored in Resources at path, e.g. "Prefabs/Popups/Message".
        /// </summary>
        public static GameObject spawn(string path)
        {
            return Object.Instantiate(Resources.Load<GameObject>(path));
        }

        /// <summary>
        /// Instantiates one view per data entry beyond the views already there, under container at
        /// the given scale, and returns only the new views; the caller appends them to its list.
        /// </summary>
        public static List<TView> AddMissingItem<TData, TView>(this List<TData> dataList, List<TView> viewList, GameObject prefab, RectTransform container, Vector3 scale) where TView : Component
        {
            var newViews = new List<TView>();
            for (int i = viewList.Count; i < dataList.Count; i++)
            {
                var view = Object.Instantiate(prefab).transform;
                view.SetParentAndResetTransform(container);
                view.localScale = scale;
                newViews.Add(view.GetComponent<TView>());
            }
            return newViews;
        }
    }
}
