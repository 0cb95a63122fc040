/*
 * Keeps reusable copies of prefabs in one scene-wide component, found or created on first access
 * to Instance, with a list of copies per prefab. GetPooledObject returns the first copy not active
 * in the hierarchy; when none is free it instantiates and appends one more, and for an unseen
 * prefab it first fills a list with initAmount copies. Nothing is activated or removed here, so a
 * copy is free again once it is deactivated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Pooling {

    public class ObjectPooler: MonoBehaviour
    {
        private static ObjectPooler instance;

        //key which is a hash code of pooled gameobject, the value is a list of pooled game object
        private Dictionary<int, List<GameObject>> pooler = new Dictionary<int, List<GameObject>>();

        public static ObjectPooler Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<ObjectPooler>();
                    if (instance == null)
                    {
                        GameObject container = new GameObject();
                        container.name = "ObjectPooler";
                        instance = container.AddComponent<ObjectPooler>();
                    }
                }
                return instance;
            }
            private set
            {
                instance = value;
            }
        }

        private void Awake()
        {
            // Reading Instance here can find this very object, so only a different existing pooler
            // makes this one destroy its game object.
            if (Instance != null && (Instance != this))
            {
                GameObject.Destroy(gameObject);
                return;
            }

            Instance = this;
        }

        void OnDestroy()
        {
            // Clearing the cache makes the next Instance access search the scene again or create a
            // new pooler.
            instance = null;
        }

        //Create more instance in case initAmount is not enough
        private GameObject CreateMoreInstance(ObjectPoolItem objectPoolItem)
        {

            List<GameObject> value;
            // Keyed by the prefab's ID, so every ObjectPoolItem with the same prefab shares one
            // list whatever its initAmount.
            int key = objectPoolItem.poolItem.GetInstanceID();
            if (pooler.TryGetValue(key, out value))
            {
                GameObject obj = Instantiate(objectPoolItem.poolItem);
                value.Add(obj);
                pooler[key] = value;
                return obj;
            }
            // in case not successfully create new instance
            return CreateNewPoolItem(objectPoolItem);
        }

        //Create new item for pooling
        private GameObject CreateNewPoolItem(ObjectPoolItem objectPoolItem)
        {
            int key = objectPoolItem.poolItem.GetInstanceID();
            if (!pooler.ContainsKey(key))
            {
                List<GameObject> pooledObjects = new List<GameObject>();
                // With initAmount 3 the first request makes three copies; with 0 or less the list
                // starts empty and the follow-up GetPooledObject adds one copy through
                // CreateMoreInstance.
                for (int i = 0; i < objectPoolItem.initAmount; i++)
                {
                    GameObject obj = Instantiate(objectPoolItem.poolItem);
                    pooledObjects.Add(obj);
                }
                pooler[key] = pooledObjects;
            }
            return GetPooledObject(objectPoolItem);
        }

        // The main method of pooling
        public GameObject GetPooledObject(ObjectPoolItem objectPoolItem)
        {
            int key = objectPoolItem.poolItem.GetInstanceID();
            if (pooler.ContainsKey(key))
            {
                List<GameObject> listOfPooledItem = pooler[key];
                foreach (GameObject obj in listOfPooledItem)
                {
                    if (!obj.activeInHierarchy)
                    {
                        return obj;
                    }
                }
                return CreateMoreInstance(objectPoolItem);
            }
            return CreateNewPoolItem(objectPoolItem);

        }
    }

    [Serializable]
    public class ObjectPoolItem{
        public GameObject poolItem;
        public int initAmount;
    }
}
