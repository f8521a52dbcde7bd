using UnityEngine;
using UnityEngine.Profiling;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace TALVANIX 
{ 
    public static class Utils
    {
        public static void Swap<T>(ref T v0, ref T v1)
        {
            var tmp = v0;
            v0 = v1;
            v1 = tmp;
        }

        /// <summary>
        /// Простой MeshRenderer без теней и отражений
        /// </summary>
        /// <param name="go">Игровой объект</param>
        /// <returns>Созданный MeshRenderer</returns>
        public static MeshRenderer AddMeshRendererSimple(GameObject go) {
            var renderer = go.GetOrAddComponent<MeshRenderer>();
            ConfigMeshRendererSimple(ref renderer);
            return renderer;
        }

        /// <summary>
        /// Turns off light probes, reflection probes and shadows for cheap drawing.
        /// </summary>
        public static void ConfigMeshRendererSimple(ref MeshRenderer renderer) {
            renderer.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
            renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            renderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
            renderer.receiveShadows = false;
        }
        
        /// <summary>
        /// Returns time in HH:MM:SS
        /// </summary>
        /// <param name="time">Time in seconds</param>
        /// <returns>time in format HH:MM:SS</returns>
        public static string ToHHMMSS(float time)
        {
            // Fractions of a second are dropped before the modulo: 3725.9 gives 01:02:05.
            int sec = (int)time % 60;
            int min = (int)(time / 60) % 60;
            // Hours wrap at 24, so 90000 seconds shows as 01:00:00.
            int hours = (int)(time / 3600) % 24;
            string res = string.Format("{0:00}:{1:00}:{2:00}", hours, min, sec);
            return res;
        }
        /// <summary>
        /// Returns time in MM:SS
        /// </summary>
        /// <param name="time">Time in seconds</param>
        /// <returns>time in format MM:SS</returns>
        public static string ToMMSS(float time)
        {
            // Minutes wrap at 60: 3725 seconds shows as 02:05, with the hour dropped.
            int sec = (int)time % 60;
            int min = (int)(time / 60) % 60;
            string res = string.Format("{0:00}:{1:00}", min, sec);
            return res;
        }

    }
}
