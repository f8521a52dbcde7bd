/*
 * Caches Unity's 32 layer names on first use and maps names to layer indices and back. Name
 * lookups fall back to the Default layer's index with a warning, and GetMask combines several
 * lookups into one bit mask.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALVANIX {

public static class Layers {
    private static bool IsInitialized { get { return namedLayers != null; } }
    private static Dictionary<string, int> namedLayers;
    private static string[] layers;

    public static int GetLayer(string name) {
        if (!IsInitialized)
            Init();

        int val;
        if (namedLayers.TryGetValue(name, out val))
            return val;
        KLogger.LogWarning("Layer '{0}' is not exist! Returning 'Default' layer index.", name);
        return namedLayers["Default"];
    }

    public static int GetMask(params string[] names) {
        var result = 0;
        for (var i = 0; i < names.Length; i++) {
            // Each index sets one bit; for example, layers 0 and 8 give 1 | 256 = 257. An unknown
            // name therefore adds the Default layer's bit.
            result = result | 1 << GetLayer(names[i]);
        }
        return result;
    }

    public static string GetName(int layer) {
        if (!IsInitialized)
            Init();

        // layer must be in 0..31, or the array index throws.
        return layers[layer];
    }

    private static void Init() {
        if (IsInitialized)
            return;

        layers = new string[32];
        namedLayers = new Dictionary<string, int>(32);
        for (var i = 0; i < 32; i++) {
            layers[i] = LayerMask.LayerToName(i);
            // Unnamed layers all share the empty string, and only the first index for each
            // repeated name is stored, so a repeated name resolves to its lowest index.
            if (!namedLayers.ContainsKey(layers[i]))
                namedLayers.Add(layers[i], i);
        }
    }
}

}
