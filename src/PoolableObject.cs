/*
 * A component on a pooled object's root. ObjectPool sets Pool when it makes the copy, and Push
 * hands the object back to that pool, which deactivates it for the next PopObject.
 */
using UnityEngine;

public class PoolableObject : MonoBehaviour
{
    public ObjectPool Pool { get; set; }

    public void Push()
    {
        Pool.Push(this);
    }
}
