using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of the play field's objects, one per prefab index. An inactive object of the pool is
/// reused before a new one is made.
/// </summary>
public class ObjectPools : Singleton<ObjectPools>
{
    [SerializeField]
    private GameObject[] objectPrefabs;
    private Dictionary<int, List<GameObject>> pools = new Dictionary<int, List<GameObject>>();

    public GameObject GetPooledObject(int index, Vector3 position, Quaternion rotation)
    {
        if (!pools.ContainsKey(index))
        {
            pools[index] = new List<GameObject>();
        }
        GameObject item = pools[index].Find(o => !o.activeSelf);
        if (item == null)
        {
            item = Instantiate(objectPrefabs[index], position, rotation);
            pools[index].Add(item);
        }
        item.transform.position = position;
        item.transform.rotation = rotation;
        item.SetActive(true);
        return item;
    }

    public void Deactivate(GameObject item)
    {
        item.SetActive(false);
    }

    /// <summary>
    /// Sends every object of pool index lying above y back to the pool.
    /// </summary>
    public void DeactivateAbove(int index, float y)
    {
        if (!pools.ContainsKey(index))
        {
            return;
        }
        foreach (GameObject item in pools[index])
        {
            if (item.transform.position.y > y)
            {
                Deactivate(item);
            }
        }
    }
}
