/*
 * Maps 0–3 to Down, Up, Left, Right; any other integer gives Down.
 */
using Altevel;
using UnityEngine;

public static class DirectionExtensions {
    public static Direction SetValue(int i) {
        switch(i) {
            case 0: return Direction.Down;
            case 1: return Direction.Up;
            case 2: return Direction.Left;
            case 3: return Direction.Right;
        }
        return Direction.Down;
    }
}
