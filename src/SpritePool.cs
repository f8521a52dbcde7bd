/*
 * Pre-creates hit and miss marker objects under PlacingFieldTransform, hidden from the hierarchy
 * and inactive, then hands them out on request.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpritePool : MonoBehaviour
{
    public int hitCount = 40;
    public int missCount = 160;

    public Transform PlacingFieldTransform;
    public GameObject HitPrefab;
    public GameObject MissPrefab;

    private Stack<GameObject> hitPool;
    private Stack<GameObject> missPool;

    public void Awake()
    {
        hitPool = InitializePool(HitPrefab, hitCount);
        missPool = InitializePool(MissPrefab, missCount);
    }

    /// <summary>
    /// Every instance is reparented to the field, has its local scale reset to one and is
    /// deactivated before being stacked.
    /// </summary>
    public Stack<GameObject> InitializePool(GameObject prefab, int count)
    {
        var pool = new Stack<GameObject>(count);
        for (int i = 0; i < count; i++)
        {
            var go = Instantiate(prefab);
            go.hideFlags |= HideFlags.HideInHierarchy;
            go.transform.SetParent(PlacingFieldTransform);
            go.SetActive(false);
            go.transform.localScale = Vector3.one;
            pool.Push(go);
        }
        return pool;
    }

    public GameObject GetHitInstance()
    {
        // When the stack is empty, a fresh copy is made instead. That copy is not reparented,
        // hidden or rescaled like the pooled ones.
        var go = hitPool.Count > 0 ? hitPool.Pop() : Instantiate(HitPrefab);
        go.SetActive(true);

        return go;
    }

    public GameObject GetMissInstance()
    {
        var go = missPool.Count > 0 ? missPool.Pop() : Instantiate(MissPrefab);
        go.SetActive(true);

        return go;
    }
}
