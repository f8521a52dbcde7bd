// Stand-in for UnityEngine's math types (AnimationCurve, Keyframe); not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public int tangentMode { get; set; }
    }

    [Serializable]
    public class AnimationCurve
    {
        readonly List<Keyframe> list = new List<Keyframe>();

        public Keyframe[] keys { get { return list.ToArray(); } }
        public int length { get { return list.Count; } }

        void Sort() { list.Sort((p, q) => p.time.CompareTo(q.time)); }

        public int MoveKey(int index, Keyframe key)
        {
            // This replaces the key even when another key has the same time, leaving two keys at
            // that time, whereas Unity's MoveKey keeps the old time in that case.
            list[index] = key;
            Sort();
            return list.IndexOf(key);
        }

        // Both tangents become the weighted mean of the slopes to the neighbouring keys.
        public void SmoothTangents(int index, float weight)
        {
            if (list.Count < 2) return;
            Keyframe k = list[index];
            float m;
            if (index == 0) m = Slope(k, list[1]);
            else if (index == list.Count - 1) m = Slope(list[index - 1], k);
            else m = (1f + weight) * 0.5f * Slope(list[index - 1], k) + (1f - weight) * 0.5f * Slope(k, list[index + 1]);
            k.inTangent = m;
            k.outTangent = m;
            list[index] = k;
        }

        static float Slope(Keyframe a, Keyframe b) { float dt = b.time - a.time; return dt == 0f ? 0f : (b.value - a.value) / dt; }
    }
}
