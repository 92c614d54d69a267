using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of copies of one prefab, kept inactive under a parent until asked for.
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    public GameObject PooledObject;
    public List<GameObject> PooledObjects;
    public int PooledAmount = 3;
    private Transform mParent;

    public void Initialize(Transform parent)
    {
        mParent = parent;
        PooledObjects = new List<GameObject>();
        for (int i = 0; i < PooledAmount; i++)
        {
            PooledObjects.Add(createObject());
        }
    }

    /// <summary>
    /// An inactive copy; a new one is made when every copy is in use.
    /// </summary>
    public GameObject GetPooledObject()
    {
        foreach (GameObject go in PooledObjects)
        {
            if (!go.activeSelf)
            {
                return go;
            }
        }
        GameObject obj = createObject();
        PooledObjects.Add(obj);
        return obj;
    }

    GameObject createObject()
    {
        GameObject obj = Instantiate(PooledObject, Vector3.zero, Quaternion.identity) as GameObject;
        obj.transform.parent = mParent;
        obj.SetActive(false);
        return obj;
    }
}
