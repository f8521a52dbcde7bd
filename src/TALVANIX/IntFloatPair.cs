/*
 * Concrete serializable Pair with an int Key and a float Value.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

namespace TALVANIX
{
    [Serializable]
    public class IntFloatPair : Pair<int, float>
    {
    }
}
