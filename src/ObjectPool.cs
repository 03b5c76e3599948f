/*
 * Hands out copies of one prefab. PopObject reuses a copy that is inactive (pushed back, or
 * switched off by its owner) or makes a new one with Instantiate, tells its PoolableObject
 * components their pool, and returns it activated. Push deactivates the copy again.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ObjectPool
{
    public GameObject prefab;

    List<GameObject> copies = new List<GameObject>();

    public GameObject PopObject()
    {
        // Copies destroyed elsewhere (for example with a parent they were attached to) are dropped.
        copies.RemoveAll(copy => copy == null);
        GameObject obj = copies.Find(copy => !copy.activeSelf);
        if (obj == null)
        {
            obj = Object.Instantiate(prefab);
            copies.Add(obj);
            foreach (PoolableObject poolable in obj.GetComponents<PoolableObject>())
            {
                poolable.Pool = this;
            }
        }
        obj.SetActive(true);
        return obj;
    }

    public void Push(PoolableObject obj)
    {
        obj.gameObject.SetActive(false);
    }
}
