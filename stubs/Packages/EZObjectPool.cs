// Replacement for EZ Object Pools: a fixed pool of inactive clones of one template, filled on Awake.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public GameObject Template;
        public int PoolSize;
        public List<GameObject> ObjectList;

        private void Awake()
        {
            ObjectList = new List<GameObject>();
            if (Template == null) return;
            for (int i = 0; i < PoolSize; i++)
            {
                GameObject clone = Object.Instantiate(Template, transform);
                clone.SetActive(false);
                ObjectList.Add(clone);
            }
        }

        public bool TryGetNextObject(Vector3 position, Quaternion rotation, out GameObject obj)
        {
            foreach (GameObject o in ObjectList)
            {
                if (o == null || o.activeSelf) continue;
                o.transform.position = position;
                o.transform.rotation = rotation;
                o.SetActive(true);
                obj = o;
                return true;
            }
            obj = null;
            return false;
        }
    }
}
