// Stands in for the EZObjectPools package: a pool of inactive clones handed out one at a time.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public List<GameObject> ObjectList = new List<GameObject>();

        /// <summary>
        /// Makes a new object named after the pool holding size inactive clones of template.
        /// The pool is filled at once and never grows; it dies with the scene.
        /// </summary>
        public static EZObjectPool CreateObjectPool(GameObject template, string name, int size,
            bool autoResize, bool instantiateImmediate, bool shared, bool persistent)
        {
            GameObject poolObject = new GameObject(name);
            EZObjectPool pool = poolObject.AddComponent<EZObjectPool>();

            for (int i = 0; i < size; i++)
            {
                GameObject clone = Object.Instantiate(template);
                clone.transform.SetParent(poolObject.transform);
                clone.SetActive(false);
                pool.ObjectList.Add(clone);
            }

            return pool;
        }

        /// <summary>
        /// Places and activates the first inactive object; false when every object is in use.
        /// </summary>
        public bool TryGetNextObject(Vector3 pos, Quaternion rot, out GameObject obj)
        {
            foreach (GameObject candidate in ObjectList)
            {
                if (!candidate.activeSelf)
                {
                    candidate.transform.position = pos;
                    candidate.transform.rotation = rot;
                    candidate.SetActive(true);
                    obj = candidate;
                    return true;
                }
            }

            obj = null;
            return false;
        }

        public int ActiveObjectCount()
        {
            int count = 0;
            foreach (GameObject candidate in ObjectList)
            {
                if (candidate.activeSelf)
                {
                    count++;
                }
            }
            return count;
        }
    }
}
