/*
 * Scene queries limited to the hierarchy under the RootTransform singleton, so objects outside it
 * are never found.
 */
using System.Collections.Generic;
using System.Linq;
using TALVANIX;
using UnityEngine;

namespace Altevel
{
    public class RootTransform : Singleton<RootTransform>
    {
        /// <summary>
        /// Searches only under the singleton's transform, not the whole scene. Inactive children
        /// are included unless includeInactive is false.
        /// </summary>
        public static T[] FindSceneComponentsOfType<T>(bool includeInactive = true) where T : Component
        {
            var result = Instance.GetComponentsInChildren<T>(includeInactive);

            return result;
        }

        /// <summary>
        /// Returns the owning GameObject of each match, in GetComponentsInChildren order, with
        /// inactive ones included by default.
        /// </summary>
        public static GameObject[] FindSceneObjectsOfType<T>(bool includeInactive = true) where T : Component
        {
            var result = Instance.GetComponentsInChildren<T>(includeInactive).Select(x => x.gameObject).ToArray();

            return result;
        }

        /// <summary>
        /// Includes inactive objects and returns null or default when nothing matches.
        /// </summary>
        public static T FindComponent<T>()
        {
            var result = Instance.GetComponentsInChildren<T>(true).FirstOrDefault();

            return result;
        }

        /// <summary>
        /// Returns direct children only, in sibling order; grandchildren are not included.
        /// </summary>
        public static List<Transform> GetRoots()
        {
            var roots = new List<Transform>();
            var transform = Instance.transform;

            for (var i = 0; i < transform.childCount; ++i)
            {
                roots.Add(transform.GetChild(i));
            }
            return roots;
        }
    }
}
