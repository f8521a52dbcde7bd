/*
 * Lets a component type have one shared instance. Singleton<T>.Instance asks SingletonUtils, which
 * tracks registered types in a shared set, whether T exists. If it does not, CreateSingleton looks
 * for an object already in the scene, then instantiates the prefab named by
 * SingletonPrefabAttribute, or else builds a new GameObject, and registers T. Awake registers the
 * instance's type and OnDestroy removes it, so the next Instance read searches or creates again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TALVANIX;
using UnityEngine;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;

namespace TALVANIX {

/// <summary>
/// The static field is separate for each closed type T, while the registration lives in the one
/// type set of SingletonUtils.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    
    public static T Instance
    {
        get
        {
            // Registration decides which path runs: once T is in the set, the cached field is
            // returned as it is, even if this getter never assigned it.
            if (SingletonUtils.IsExist<T>())
            {
                return instance;
            }

            // CreateSingleton finds, loads or builds the object, so later reads can take the
            // cached path.
            instance = SingletonUtils.CreateSingleton<T>();
            return instance;
        }
    }
    
    public static bool IsExist()
    {
        return SingletonUtils.IsExist<T>();
    }
    
    protected virtual void Awake() {
        // Reading Instance here runs CreateSingleton first if T is not registered yet. This call
        // then finds the type already present and returns.
        SingletonUtils.RegisterSingleton(Instance);
    }

    protected virtual void OnDestroy() {
        // Removal is by runtime type, which matches the type registered in Awake when T is the
        // subclass itself.
        SingletonUtils.UnregisterSingleton(this);
    }
}

[AttributeUsage(AttributeTargets.Class)]
public class SingletonPrefabAttribute : System.Attribute
{
    /// <summary>
    /// Resources path of the prefab to instantiate for the marked type.
    /// </summary>
    public readonly string Name;

    public SingletonPrefabAttribute(string name)
    {
        this.Name = name;
    }
}

public static class SingletonUtils {
    
    /// <summary>
    /// Holds types, not objects: a type in the set counts as existing, and references to the
    /// objects are kept by callers.
    /// </summary>
    private static readonly HashSet<Type> singletones = new HashSet<Type>();

    public static List<Type> GetAllSingletonTypes()
    {
        return singletones.ToList();
    }

    public static bool IsExist<T>()
    {
        var type = typeof(T);
        var result = singletones.Contains(type);
        return result;
    }

    public static void RegisterSingleton(object obj)
    {
        if (singletones.Contains(obj.GetType()))
        {
            return;
        }

        singletones.Add(obj.GetType());
    }

    public static void UnregisterSingleton(object obj)
    {
        singletones.Remove(obj.GetType());
    }

    public static void RegisterSingleton<T>()
    {
        singletones.Add(typeof(T));
    }

    public static void UnregisterSingleton<T>()
    {
        singletones.Remove(typeof(T));
    }

    public static T CreateSingleton<T>() where T : MonoBehaviour
    {
        // Returns null rather than the existing object when T is already registered. GetOrCreate
        // can therefore store null for a registered type whose field is unset.
        if (IsExist<T>())
        {
            return null;
        }

        // An object already in the scene is returned early, without T being registered here.
        var result = FindSingleton<T>();
        if (result != null)
        {
            return result;
        }

        SingletonPrefabAttribute attribute;
        if (!HasPrefabAttribute<T>(out attribute))
        {
            result = AutocreateSingleton<T>();
        }
        else
        {
            // The prefab route can return null, and T is registered after either route.
            result = CreateFromResources<T>(attribute);
        }
        RegisterSingleton<T>();
        return result;
    }

    private static bool HasPrefabAttribute<T>(out SingletonPrefabAttribute attribute)
    {
        var type = typeof(T);
        attribute = Attribute.GetCustomAttribute(type, typeof(SingletonPrefabAttribute)) as SingletonPrefabAttribute;
        return attribute != null;
    }

    private static T CreateFromResources<T>(SingletonPrefabAttribute attribute) where T : MonoBehaviour
    {
        var prefabName = attribute.Name;
        T result;
        Type singleonType = typeof(T);

        if (string.IsNullOrEmpty(prefabName))
        {
            KLogger.LogError("Prefab name is empty for Singleton type of '{0}'.", singleonType);
            return null;
        }

        // The name is a path relative to a Resources folder.
        var prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            KLogger.LogError("Could not find Prefab '{0}' in Resources for loading Singleton type of '{1}'.", prefabName, singleonType);
            return null;
        }

        // The clone is renamed to the prefab name, which drops Unity's "(Clone)" suffix.
        var go = Object.Instantiate<GameObject>(prefab);
        go.name = prefabName;
        result = go.GetComponent<T>();
        if (result != null)
        {
            return result;
        }
        // The search order is the root object, then its children including inactive ones, and
        // finally a component added to the root.
        result = go.GetComponentsInChildren<T>(true).FirstOrDefault();
        if (result != null)
        {
            return result;
        }
        KLogger.LogWarning("There wasn't a component type of '{0}' inside prefab '{1}'. Autoadding.", singleonType, prefabName);
        result = go.AddComponent<T>();
        return result;
    }

    private static T AutocreateSingleton<T>() where T : MonoBehaviour
    {
        T result;
        var singleonType = typeof(T);
        // For example, a type named Score gets a GameObject called "[Singleton]Score".
        var go = new GameObject("[Singleton]" + singleonType.Name);
        result = go.AddComponent<T>();
        KLogger.LogFormat("Autocreating Singleton type of '{0}'. GameObject '{1}'", singleonType, go.name);
        return result;
    }

    public static T GetOrCreate<T>(ref T instance) where T : MonoBehaviour {
        // A set reference returns at once; otherwise the caller's field receives the result of
        // CreateSingleton.
        if (instance != null)
            return instance;

        instance = CreateSingleton<T>();
        return instance;
    }

    public static T FindSingleton<T>() where T : MonoBehaviour
    {
        // When a GameObject named Root exists, the search collects every T under it, inactive ones
        // included, plus the active T objects that FindObjectsOfType returns, and then drops
        // repeats. Without Root, only one active T or null is returned.
        var root = GameObject.Find("Root");
        if (root == null)
        {
            return Object.FindObjectOfType<T>();
        }

        var type = typeof(T);

        List<T> results = new List<T>(root.GetComponentsInChildren<T>(true));
        results.AddRange(Object.FindObjectsOfType(type).Cast<T>());
        results = results.Distinct().ToList();
        
        if (results.Count == 0)
        {
            return null;
        }
        
        var result = results[0];
        if (results.Count == 1)
        {
            return result;
        }

        for (var i = 1; i < results.Count; i++)
        {
            // Each extra copy beyond the first is destroyed immediately along with its whole
            // GameObject, so any other components on it go too.
            Object.DestroyImmediate(results[i].gameObject);
        }

        KLogger.LogError("There is more than one instance of Singleton type of '{0}'. Keeping the first. Destroying the others.", type);
        return result;
    }
}

}
