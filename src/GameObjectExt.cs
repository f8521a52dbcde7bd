/*
 * GameObject helpers that fetch or add components, reset a transform, and find components on
 * descendants while skipping the object itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

static public class GameObjectExt
{
    public static T GetOrAddComponent<T>(this GameObject o) where T : Component
    {
        var comp = o.GetComponent<T>();
        if (comp == null)
        {
            comp = o.AddComponent<T>();
        }

        return comp;
    }

    public static T GetOrAddComponent<T>(this GameObject beh, ref T cachedComponent) where T : Component
    {
        // A filled cache skips the lookup entirely.
        if (cachedComponent != null)
        {
            return cachedComponent;
        }

        cachedComponent = beh.GetOrAddComponent<T>();

        return cachedComponent;
    }

    public static void ResetTransforms(this GameObject o)
    {
        var transform = o.transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        // Rotation is reset in world space, unlike position and scale, which are reset locally.
        transform.rotation = Quaternion.identity;
    }

    public static T GetComponentInTrueChildren<T>(this GameObject o) where T : Component
    {
        var childs = o.GetComponentsInChildren<T>();
        // GetComponentsInChildren includes the object itself, so matches on the same GameObject
        // are filtered out by instance id. Returns null if only the root has one.
        return childs.FirstOrDefault(component => component.gameObject.GetInstanceID() != o.GetInstanceID());
    }

    public static IEnumerable<T> GetComponentsInTrueChildren<T>(this GameObject o) where T : Component
    {
        var childs = o.GetComponentsInChildren<T>();
        // Where is lazy, so the filter runs only when the result is enumerated.
        return childs.Where(component => component.gameObject.GetInstanceID() != o.GetInstanceID());
    }
}
