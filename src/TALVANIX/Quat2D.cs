using UnityEngine;
using Quaternion = UnityEngine.Quaternion;

namespace TALVANIX {
public static class Quat2D {
    
    /// <summary>
    /// Подсчитывает кватернион для 2D поворота
    /// </summary>
    /// <param name="y">Угол поворота вправо в радианах</param>
    /// <returns>Кватернион</returns>
    public static Quaternion FromRotation(float y) {
        var q = Quaternion.identity;
        FromRotation(ref q, y);
        return q;
    }

    /// <summary>
    /// Записывает в кватернион параметры для 2D поворота
    /// </summary>
    /// <param name="q">Кватернион</param>
    /// <param name="y">Угол поворота вправо в радианах</param>
    /// <returns>Кватернион</returns>
    public static Quaternion FromRotation(ref Quaternion q, float y) {
        // Rotation about Z by angle y: w = cos(y/2), z = sin(y/2). Example: y = π gives w ≈ 0, z =
        // 1, a half turn.
        float rad = y * 0.5f;
        float cos = Mathf.Cos(rad);
        float sin = Mathf.Sin(rad);

        q.w = cos;
        q.z = sin;
        q.y = 0;
        q.x = 0;

        return q;
    }

    public static Quaternion Quaternion2DLookRotation(Vector2 look) {
        var q = Quaternion.identity;
        Quaternion2DLookRotation(ref q, ref look);
        return q;
    }

    public static void Quaternion2DLookRotation(ref Quaternion q, ref Vector2 look) {
        // Atan2 measures from +X, so (0,1) gives π/2.
        var rad = Mathf.Atan2(look.y, look.x);
        FromRotation(ref q, rad);
    }

    public static Vector2 GetUp(ref Quaternion q) {
        // The rotated local up axis; with only w and z set this is (-sin y, cos y).
        return new Vector2(2*(q.x*q.y - q.w*q.z), 1f - 2*(q.x*q.x + q.z*q.z));;
    }

    public static Vector2 FromToRot(ref Quaternion q, ref Vector3 from, ref Vector3 to) {
        // The from and to arguments are not used; the result is the same up vector as GetUp.
        return new Vector2(2*(q.x*q.y - q.w*q.z), 1f - 2*(q.x*q.x + q.z*q.z));
    }
}
}
