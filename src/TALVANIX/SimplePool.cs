/*
 * Extension methods that use a Stack as a pool of deactivated instances, either as plain
 * GameObjects or through a MonoBehaviour found on each instance. ExtendPool instantiates and hides
 * copies, GetFromPool pops one and activates it, and ReturnToPool hides it and pushes it back.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALVANIX {
public static class SimplePool {
    public static void ExtendPool(this Stack<GameObject> list, GameObject prefab, int count, Transform parent)
    {
        if (list == null)
        {
            return;
        }

        for (int i = 0; i < count; i++)
        {
            // Copies are created under parent and hidden at once, so they stay inactive until
            // taken.
            var instance = Object.Instantiate(prefab, parent);
            instance.SetActive(false);
            list.Push(instance);
        }
    }

    public static void ExtendPool<T>(this Stack<T> list, GameObject prefab, int count, Transform parent) where T : MonoBehaviour
    {
        if (list == null)
        {
            return;
        }

        for (int i = 0; i < count; i++)
        {
            var instance = Object.Instantiate(prefab, parent);
            instance.SetActive(false);
            // The search includes inactive children because the instance was just deactivated;
            // when no T is found, null is pushed.
            list.Push(instance.GetComponentInChildren<T>(true));
        }
    }

    public static GameObject GetFromPool(this Stack<GameObject> pool)
    {
        // When one item remains, ten clones of it are made under its parent before popping, so the
        // last pooled object is itself never handed out. An empty pool makes Pop throw.
        if (pool.Count == 1)
        {
            GameObject target = pool.Peek();
            ExtendPool(pool, target, 10, target.transform.parent);
        }
        
        var instance = pool.Pop();
        instance.SetActive(true);
        return instance;
    }
    
    public static T GetFromPool<T>(this Stack<T> pool) where T : MonoBehaviour
    {
        if (pool.Count == 1)
        {
            T target = pool.Peek();
            // Clones the whole GameObject of the remaining component and keeps its parent.
            ExtendPool<T>(pool, target.gameObject, 10, target.transform.parent);
        }
        
        var instance = pool.Pop();
        instance.gameObject.SetActive(true);
        return instance;
    }
    
    public static void ReturnToPool(this Stack<GameObject> pool, GameObject val)
    {
        val.SetActive(false);
        pool.Push(val);
    }
    
    public static void ReturnToPool<T>(this Stack<T> pool, T val) where T : MonoBehaviour
    {
        val.gameObject.SetActive(false);
        pool.Push(val);
    }
}
}
