/*
 * Caches loaded Unity objects by string key with a fixed capacity, evicting the oldest insertion
 * first. m_KeyList keeps the same keys as the dictionary, ordered oldest first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceCacheManager : MonoBehaviour
{
    public int m_ResourceCount;
    public int CacheCapacity;

    System.Collections.Generic.Dictionary<string, UnityEngine.Object> m_ResourceCache = new Dictionary<string, UnityEngine.Object>();
    System.Collections.Generic.LinkedList<string> m_KeyList = new LinkedList<string>();

    /// <summary>
    /// The parameterless constructor sets the capacity to 50.
    /// </summary>
    public ResourceCacheManager() : this(50)
    {
    }

    public ResourceCacheManager(int capacity)
    {
        CacheCapacity = capacity;
    }

    public void Add(string key, UnityEngine.Object obj)
    {
        // A duplicate key is ignored and its position is unchanged, and Get does not refresh
        // order, so eviction is first in, first out.
        if (m_ResourceCache.ContainsKey(key))
        {
            Debug.Log("Already exists key = " + key);
            return;
        }

        m_KeyList.AddLast(key);
        m_ResourceCache.Add(key, obj);

        // リソースが多くなり過ぎたら削除する
        int num = m_KeyList.Count - CacheCapacity;
        for (int i = 0; i < num; ++i)
        {
            m_ResourceCache.Remove(m_KeyList.First.Value);
            m_KeyList.RemoveFirst();
        }
    }

    public UnityEngine.Object Get(string key)
    {
        // A missing key throws KeyNotFoundException; TryGetValue avoids that.
        return m_ResourceCache[key];
    }

    public bool ContainsKey(string key)
    {
        return m_ResourceCache.ContainsKey(key);
    }

    #region TryGetValue(key, out value)
    public bool TryGetValue(string key, out UnityEngine.Object obj)
    {
        return m_ResourceCache.TryGetValue(key, out obj);
    }
    #endregion

    void Update()
    {
    }

    void OnDestroy()
    {
        Debug.Log(gameObject.name + " destoryed");
        // Only the references are dropped; the cached objects themselves are not destroyed.
        m_ResourceCache.Clear();
        m_KeyList.Clear();
    }
}
