/*
 * Returns obj when it is already set, otherwise loads T from Resources at path; obj itself is not
 * assigned.
 */
using UnityEngine;

namespace TALVANIX {
    public static class ResourcesUtils {
        public static T Load<T>(string path, ref T obj) where T : UnityEngine.Object {
            if (obj != null) {
                return obj;
            }
            return Resources.Load<T>(path);
        }
    }
}
