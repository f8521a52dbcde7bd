using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

namespace TALVANIX
{
    // this is repository for all extensions in whole project
    public static partial class Extensions
    {
        private static string[] hexStrByte;

        /// <summary>
        /// Safely get value from dictionary. If key is not contained in
        /// the dictionary, a new value is created and added
        /// Usage:
        /// dictionary.GetSafe(key);
        /// </summary>
        public static TValue GetSafe<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
        {
            if (!dictionary.ContainsKey(key))
            {
                // TValue must have a public parameterless constructor for Activator.CreateInstance
                // to succeed. Value types get their default value.
                TValue value = (TValue)Activator.CreateInstance(typeof(TValue));
                dictionary.Add(key, value);
            }

            return dictionary[key];
        }

        /// <summary>
        /// Safely set value in dictionary. Adds the key if it is not contained in
        /// the dictionary
        /// Usage:
        /// dictionary.SetSafe(key, value);
        /// </summary>
        public static void SetSafe<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, value);
            }
            else
            {
                dictionary[key] = value;
            }
        }

        public static void AddFromList<TKey, TValue, TPair>(this Dictionary<TKey, TValue> dictionary, List<TPair> list)
            where TPair : IPair<TKey, TValue>
        {
            foreach (IPair<TKey, TValue> pair in list)
            {
                // Dictionary.Add throws if the key already exists, either in the dictionary or
                // earlier in the list.
                dictionary.Add(pair.GetKey(), pair.GetValue());
            }
        }

        public static void Set<T>(this IList<T> c, T value)
        {
            for (int i = 0, e = c.Count; i < e; i++)
            {
                c[i] = value;
            }
        }

        // Reverses in bounds [0, length)
        public static void Reverse<T>(this IList<T> list)
        {
            int length = list.Count;
            // With an odd count, the middle element stays where it is.
            int haflLen = length / 2;
            for (int i = 0; i < haflLen; i++)
            {
                T v = list[i];
                int swapIdx = length - i - 1;
                list[i] = list[swapIdx];
                list[swapIdx] = v;
            }
        }


        public static void Restart(this System.Diagnostics.Stopwatch watch)
        {
            // Reset stops the watch and zeroes the elapsed time, and Start then begins timing
            // again from zero.
            watch.Reset();
            watch.Start();
        }


		//Convert Color to hex string

		private static string[] InitHexColors()
		{
			hexStrByte = new string[0x100];
			for (int i = 0; i < 0x100; i++)
				hexStrByte[i] = i.ToString("X2");

			return hexStrByte;
		}

		// be careful with using this function, especially in update
		// there is a extension for Color
		public static string Colorize(this string text, Color color)
		{
			// The Color to Color32 conversion maps each 0..1 channel to a 0..255 byte.
			return Colorize(text, (Color32)color);
		}

		public static string Colorize(this string text, Color32 color)
		{
			if (text == null)
				return null;

			// The hex table is built on first use and then reused by every later call.
			if (hexStrByte == null)
				hexStrByte = InitHexColors();

			// Capacity is 25 plus the text length. The tags "<color=#" (8), ">" (1) and "</color>"
			// (8) add up to 17, and the four color bytes as two hex digits each add 8.
			StringBuilder sb = new StringBuilder(25 + text.Length); //capacity calculates as 4(color bytes) * 2 + 17(characters for tags) + text length
			sb.Append("<color=#");
			// Bytes are written in RRGGBBAA order, each as two uppercase hex digits from the
			// lookup table.
			sb.Append(hexStrByte[color.r]);
			sb.Append(hexStrByte[color.g]);
			sb.Append(hexStrByte[color.b]);
			sb.Append(hexStrByte[color.a]);
			sb.Append(">");
			sb.Append(text);
			sb.Append("</color>");

			return sb.ToString();
		}

		// returns true if string is null or empty, otherwise false
		public static bool IsNullOrEmpty(this String text)
		{
			// Wraps String.IsNullOrEmpty so it can be called on a null instance as an extension.
			var isNotValid = String.IsNullOrEmpty(text);

			return isNotValid;
		}

        /// <summary>
        /// Checks if the current enum value contains the specified flag.
        /// Returns true if the specified flag is contained.
        /// </summary>
        public static bool HasFlag(this Enum e, Enum flag)
        {
            Int64 flags = Convert.ToInt64(e);
            Int64 commands = Convert.ToInt64(flag);
            // This returns true if the two values share any set bit, not only when every bit of
            // flag is set. For example, 0b0110 checked against 0b0011 gives true.
            return (flags & commands) != 0;
        }

        /// <summary>
        /// For each flag within the enum that is set an action is called.
        /// </summary>
        public static void DoForAllFlags<TEnum>(this Enum e, Action<TEnum> action) where TEnum : struct
        {
            var value = Convert.ToInt64(e);
            var values = Enum.GetValues(e.GetType());

            foreach (var m in values)
            {
                var current = Convert.ToInt64(m);
                // An enum member with value 0 is never passed to the action. Members that combine
                // several bits are passed whenever they share at least one bit with the value.
                if ((value & current) == 0) continue;
                action((TEnum)m);
            }
        }

        /// <summary>
        /// Converts an object to string based on given format provider
        /// If object is null, it's converted to string.Empty
        /// </summary>
        public static string ToString(this object obj, IFormatProvider format)
        {
            // Uses string.Format, so a null obj formats as an empty string.
            return string.Format(format, "{0}", obj);
        }

        /// <summary>
        /// Converts an object to string based on invariant culture
        /// If object is null, it's converted to string.Empty
        /// </summary>
        public static string ToStringInvariant(this object obj)
        {
            return ToString(obj, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets mode for tangents in animation curve.
        /// </summary>
        public static void SetMode( this AnimationCurve curve , TangentMode mode = TangentMode.Linear)
        {
            for ( int index = 0 ; index < curve.length; index++ )
            {
                // Keyframe is a struct, so the copy is edited and then written back with MoveKey.
                // SmoothTangents runs after the write so it works on the updated key.
                Keyframe frame = curve.keys[index];
                frame.tangentMode = GetNewTangentKeyMode(frame.tangentMode 
                    , TangentDirection.Left, mode);
                frame.tangentMode = GetNewTangentKeyMode(frame.tangentMode
                    , TangentDirection.Right, mode); 

                curve.MoveKey(index,frame);
                curve.SmoothTangents(index, 0);
            }
        }

        public enum TangentDirection
        {
            Left = 0,
            Right = 1
        }

        public enum TangentMode
        {
            Editable , Smooth, Linear, Stepped
        }

        /// <summary>
        /// Sets a new tangent key mode for the set side with the set mode.
        /// </summary>
        private static int GetNewTangentKeyMode( int currentTangentMode,
            TangentDirection leftRight, TangentMode mode )
        {
            int newMode = currentTangentMode;
            //reset mode for set direction:
            if (leftRight == TangentDirection.Left)
            {
                // The left tangent mode lives in bits 1-2 of the keyframe's tangentMode, and the
                // right tangent mode lives in bits 3-4. The matching pair is cleared before the
                // new mode is ORed in. TangentMode values 0..3 fit in two bits. For example,
                // Linear (2) on the left gives 2 << 1 = 4, and on the right gives 2 << 3 = 16.
                newMode &= ~( 0x1 << 1 | 0x1 << 2);
                //insert new mode:
                newMode |= ((int)mode << 1);
            }
            else
            {
                newMode &= ~(0x1 << 3 | 0x1 << 4);
                newMode |= ((int)mode << 3);
            }

            return newMode;
        }
    }
}




//----------------------------------------------------------------------------------
namespace TALVANIX
{
    /// <summary>
    ///  Class contents extension methods that your might find useful while doing your work.
    ///  Note that 2D prevents from using some methods because they are available only for 3D.
    ///  Some of them may not work as expeced by throwing error because Unity 2D API is not exposed
    ///  as 3D.
    ///  </summary>

    public static partial class Extensions 
    {
        #region Box Collider2D Methods
        /// <summary>
        /// Custom added Method: this method retrives the world corners values of given Box colider 2D object
        /// </summary>
        public static Vector2[] WorldCorners(this BoxCollider2D col)
        {
            Vector2[] values = new Vector2[4];

            Transform t = col.transform;
            // col.offset is not transformed
            Vector2 offset = col.offset;
            // offset and size are in the collider's local space, so the corners are built locally
            // and then transformed. This way rotation and scale are applied to the offset as well.
            Vector2 hl = col.size * 0.5f;
            Vector2 min = new Vector2(offset.x - hl.x, offset.y - hl.y);
            Vector2 max = new Vector2(offset.x + hl.x, offset.y + hl.y);

            // Corner order is local min/min, min/max, max/max, then max/min.
            values[0] = t.TransformPoint(new Vector3(min.x, min.y));
            values[1] = t.TransformPoint(new Vector3(min.x, max.y));
            values[2] = t.TransformPoint(new Vector3(max.x, max.y));
            values[3] = t.TransformPoint(new Vector3(max.x, min.y));

            return values;
        }

        public static bool IsPointInside(this BoxCollider2D col, Vector2 point)
        {
            Transform t = col.transform;
            // col.offset is not transformed
            Vector3 p = t.InverseTransformPoint(point);
            Vector2 offset = col.offset;
            Vector2 hl = col.size * 0.5f;
            Vector2 min = new Vector2(offset.x - hl.x, offset.y - hl.y);
            Vector2 max = new Vector2(offset.x + hl.x, offset.y + hl.y);

            // The comparisons are strict, so points exactly on an edge are outside.
            bool inside = (p.x > min.x && p.x < max.x) && (p.y > min.y && p.y < max.y);
            return inside;
        }
        #endregion

        #region Camera Methods
        public static float PixelsPerUnit(this Camera cam)
        {
            // Assumes an orthographic camera, since orthographicSize is half the visible height in
            // units. For example, size 5 on a 1080-pixel-high rect gives 1080 / 10 = 108 pixels
            // per unit.
            float ppu = cam.pixelRect.size.y/(cam.orthographicSize*2f);
            return ppu;
        }

        public static float UnitsPerPixel(this Camera cam)
        {
            // Inverse of PixelsPerUnit. Size 5 on 1080 pixels gives 10 / 1080 ≈ 0.00926.
            float unitsPerPixel = cam.orthographicSize*2f/cam.pixelRect.size.y;
            return unitsPerPixel;
        }

        public static bool IsWorldPointVisible(this Camera cam, Vector3 point)
        {
            Vector3 screenPoint = cam.WorldToViewportPoint(point);
            // The bounds are strict, so points exactly on the viewport edge count as not visible.
            // z > 0 rejects points behind the camera.
            return (screenPoint.x > 0 && screenPoint.x < 1 &&
                screenPoint.y < 1 && screenPoint.y > 0 && screenPoint.z > 0 );
        }

        public static Vector2 GetOrthoBounds(this Camera cam)
        {
            float aspect = cam.aspect;
            float fov = cam.orthographicSize;
            float halfHeight = fov;
            // Full width and height in world units. For example, size 5 with aspect 16/9 gives
            // about 17.78 by 10.
            float halfWidth = fov * aspect;

            return new Vector2(2.0f * halfWidth, 2.0f * halfHeight);

            // for more complex usage of this extensions please consider visiting:
            // http://unifycommunity.com/wiki/index.php?title=GetCameraXYZOrthozize
        }
        #endregion

        #region Circle Colllider2D Methods
        public static bool IsPointInside(this CircleCollider2D col, Vector2 point)
        {
            Transform t = col.transform;
            Vector2 center = (Vector2)t.position;
            Vector3 scale = t.lossyScale;
            Quaternion rot = t.rotation;

            // caculate lossyScale of transform and find max value of it
            float maxScale = scale.x > scale.y ? scale.x : scale.y;
            // The offset point is rotated into the collider's frame and divided by the larger of
            // the x/y lossy scales. After that, it can be compared against the unscaled radius and
            // offset. For example, with scale (2,1), radius 1, and zero offset, a point 1.5 units
            // right of the transform gives p.x = 0.75, which is inside.
            Vector3 normal = new Vector3(1f/maxScale, 1f/maxScale);

            // apply normalization and then apply inverse quternion rotation
            Vector2 p = Vector2.Scale(normal, Quaternion.Inverse(rot) * (point - center));

            // check if point is inside radius
            float radius = col.radius;
            Vector2 offset = col.offset;

            float dx = p.x - offset.x;
            float dy = p.y - offset.y;
            float rr = radius * radius;
            // Points exactly on the circle count as inside.
            bool inside = rr >= (dx * dx + dy * dy);

            return inside;
        }
        #endregion

        #region Collider2D Methods
        public static float Area(this Collider2D col)
        {
            CircleCollider2D circleCol = col as CircleCollider2D;
            if (circleCol != null)
            {
                float radius = circleCol.radius;
                // a half of circle area
                return (Mathf.PI * radius * radius) * 0.5f;
            }
            
            BoxCollider2D boxCol = col as BoxCollider2D;
            if (boxCol != null)
            {
                return boxCol.size.x * boxCol.size.y;
            }

            PolygonCollider2D polyCol = col as PolygonCollider2D;
            if (polyCol != null)
            {
                float area = 0f;
                Vector2[] pts = polyCol.points;
                for (int i = 0, e = pts.Length; i < e; i++)
                {
                    float xi = pts[i].x;
                    // if last point use first point
                    float yi1 = (i == pts.Length - 1) ? pts[0].y : pts[i + 1].y;
                    // if first point use last point
                    float yi2 = (i == 0) ? pts[pts.Length - 1].y : pts[i - 1].y;

                    // Shoelace formula in the form x_i * (y_next - y_prev), with wrap-around at
                    // both ends. For the unit square (0,0),(1,0),(1,1),(0,1), the sum is 0 + 1 + 1
                    // + 0 = 2, and half of that gives area 1. Abs makes the result independent of
                    // winding direction.
                    area += xi * (yi1 - yi2);
                }
                return Mathf.Abs(area * 0.5f);
            }
                        
            // -1 marks a collider type that is not handled above.
            return -1;
        }

        public static bool IsPointInside(this Collider2D col, Vector2 point)
        {
            CircleCollider2D circleCol = col as CircleCollider2D;
            if (circleCol != null)
            {
                return IsPointInside(circleCol, point);
            }

            BoxCollider2D boxCol = col as BoxCollider2D;
            if (boxCol != null)
            {
                return IsPointInside(boxCol, point);
            }

            PolygonCollider2D polyCol = col as PolygonCollider2D;
            if (polyCol != null)
            {
                return IsPointInside(polyCol, point);
            }

            // Collider types other than circle, box and polygon throw here.
            throw new System.NotImplementedException(string.Format("Method not implemented for '{0}'",col));
        }
        #endregion
    }

    #region Color
    public static partial class Extensions
    {
        public static Color SetR(this Color color, float value)
        {
            return new Color(value, color.g, color.b, color.a);
        }

        public static Color SetG(this Color color, float value)
        {
            return new Color(color.r, value, color.b, color.a);
        }

        public static Color SetB(this Color color, float value)
        {
            return new Color(color.r, color.g, value, color.a);
        }

        public static Color SetA(this Color color, float value)
        {
            return new Color(color.r, color.g, color.b, value);
        }

        public static Color FromToValue(this Color from, Color to, float value)
        {
            value = Mathf.Clamp01(value);
            // value is clamped to 0..1, so the result always lies between from and to for each
            // channel.
            float r = (to.r - from.r)*value; // Color result = Color.Lerp(from, to, value) also work
            float g = (to.g - from.g)*value;
            float b = (to.b - from.b)*value;
            float a = (to.a - from.a)*value;

            return new Color(from.r + r, from.g + g, from.b + b, from.a + a);
        }

        public static bool IsSameColor(this Color32 l, Color32 r)
        {
            // Compares all four byte channels, alpha included.
            bool result = (l.r == r.r && l.g == r.g && l.b == r.b && l.a == r.a);

            return result;
        }



    }
    #endregion

    //----------------------------------------------------------------------------------

    #region GameObject and Component
    public static partial class Extensions
    {
        /// <summary>
        /// Adds a component and returns it. If component already exitsts, then
        /// returns exitsting component.
        /// Usage:
        /// CapsuleCollider cc = gameObject.GetOrAddComponent< CapsuleCollider >();
        /// </summary>
        public static T GetOrAddComponent< T >(this GameObject o) where T:Component
        {
            T component = o.GetComponent<T>();
            if (component == null)
            {
                component = o.AddComponent<T>();
            }
            return component;
        }

        /// <summary>
        /// Does what GetOrAddComponent does but with a local variable, Gives you the ability to
        /// pass your local variable and take it back.
        /// </summary>
        public static T GetOrAddComponent<T>(this GameObject beh, ref T cachedComponent) where T : Component
        {
            // Once the cache holds a reference it is returned as is, with no new lookup.
            if (cachedComponent != null) return cachedComponent;
            cachedComponent = GetOrAddComponent<T>(beh);
            return cachedComponent;
        }

        public static bool IsPrefab(this GameObject o)
        {
            // A GameObject that lives in a prefab asset and not in a loaded scene reports a scene
            // with zero root objects.
            return o.scene.rootCount == 0;
        }

        //-------------------
        public static T Random< T >(this IList< T > collection)
        {
            // The integer overload of Random.Range excludes its maximum, so every index from 0 to
            // Count - 1 can be picked. An empty collection gives index 0, which throws.
            int randIdx = UnityEngine.Random.Range(0, collection.Count);
            return collection[randIdx];
        }

        public static T Random< T >(this IEnumerable< T > collection)
        {
            // The sequence is enumerated twice, once by Count() and once by ElementAt, so both
            // passes must yield the same items.
            int randIdx = UnityEngine.Random.Range(0, collection.Count());
            return collection.ElementAt(randIdx);
        }

        /// <summary>
        /// Returns children with given name. Works recursively.
        /// If none component was not found - returns null
        /// </summary>
        public static GameObject GetChildByName(this GameObject o, string name)
        {
            // The search includes the object itself and inactive descendants, and returns the
            // first name match in GetComponentsInChildren order.
            Transform t = o.GetComponentsInChildren<Transform>(true)
                .FirstOrDefault(x => x.name == name);

            return t != null ? t.gameObject : null;
        }

        public static bool IsOnLayer(this LayerMask mask, GameObject go)
        {
            // go.layer is 0..31, and each layer is one bit of the mask.
            return ((mask.value & (1 << go.layer)) != 0);
        }

        public static bool IsOnLayer(this LayerMask mask, MonoBehaviour mono)
        {
            return mask.IsOnLayer(mono.gameObject);
        }
    }
    #endregion

    //----------------------------------------------------------------------------------

    #region GUI
    public static partial class Extensions
    {
        public static IEnumerator ShowCoroutine(this MaskableGraphic graphic
            , float visibleTime, float fadeTime)
        {
            float alpha = 1f;
            graphic.color = graphic.color.SetA(alpha);
            yield return new WaitForSeconds(visibleTime);

            //common rate is equal to 30 fps
            float steps = fadeTime * 30;
            float stepOffset = alpha / steps;
            // One WaitForSeconds instance is created once and reused for every step, instead of
            // allocating a new one each iteration.
            var waitTime = new WaitForSeconds(1f / 30f);

            while (alpha >= 0)
            {
                alpha -= stepOffset;
                graphic.color = graphic.color.SetA(alpha);
                yield return waitTime;
            }
        }
    }
    #endregion
}



//----------------------------------------------------------------------------------
namespace TALVANIX
{
    #region Mesh and Sprite
    public static partial class Extensions
    {
        public static void SetColor(this Mesh mesh, Color32 color)
        {
            // Builds one color per vertex, so the array length matches the mesh's vertex count.
            Color32[] colors32 = new Color32[mesh.vertexCount];
            colors32.Set(color);
            mesh.colors32 = colors32;
        }
    }
    #endregion

    //----------------------------------------------------------------------------------

    #region MonoBehaviour, Component
    public static partial class Extensions
	{
		public static bool IsDestroying< T >(this T component) where T : Component
		{
			// Unity's overloaded == reports a destroyed component as null, so this also catches
			// components that have already been destroyed.
			return component == null || component.gameObject == null;
		}

		/// <summary>
		/// Adds a component and returns it. If component already exitsts, then
		/// returns exitsting component.
		/// Usage:
		/// CapsuleCollider cc = monoBehInstance.GetOrAddComponent< CapsuleCollider >();
		/// </summary>
		public static T GetOrAddComponent< T >(this Component beh) where T : Component
		{
			// Reuses an existing T on the GameObject and only adds a new one when none is
			// attached.
			Component component = beh.gameObject.GetComponent< T >();
			if(component != null)
			{
				// there is a component already attached
				return component as T;
			}

			return beh.gameObject.AddComponent< T >();
		}

		public static T GetComponent< T >(this Component component, ref T cachedComponent) where T : Component
		{
			// Equals(object, object) compares references and does not use Unity's overloaded ==.
			if(!Equals(cachedComponent, null))
			{
				return cachedComponent;
			}

			// Returns null without doing a lookup when the owner is null or destroyed, and leaves
			// the cache unset.
			if(component.IsDestroying())
			{
				return null;
			}
			
			cachedComponent = component.gameObject.GetComponent< T >();
			
			return cachedComponent;
		}
		
		public static T GetComponentInChildren< T >(this Component component, ref T cachedComponent, bool includeInactive = true) where T : Component
		{
			if(!Equals(cachedComponent, null))
			{
				return cachedComponent;
			}

			if(component.IsDestroying())
			{
				return null;
			}
			
			cachedComponent = component.gameObject.GetComponentInChildren< T >(includeInactive);
			
			return cachedComponent;
		}

		public static T GetComponentInParent< T >(this Component component, ref T cachedComponent) where T : Component
		{
			if(!Equals(cachedComponent, null))
			{
				return cachedComponent;
			}
			
			if(component.IsDestroying())
			{
				return null;
			}
			
			cachedComponent = component.gameObject.GetComponentInParent< T >();
			
			return cachedComponent;
		}

		public static List< T > GetComponentsInChildren< T >(this Component component, ref List< T > cachedComponent, bool includeInactive = true) where T : Component
		{
			if(!Equals(cachedComponent, null))
			{
				return cachedComponent;
			}

			if(component.IsDestroying())
			{
				return null;
			}

			if(cachedComponent == null)
			{
				cachedComponent = new List< T >();
			}
			
			// This overload fills the given list instead of allocating a new array.
			component.gameObject.GetComponentsInChildren< T >(includeInactive, cachedComponent);
			
			return cachedComponent;
		}

		/// <summary>
		/// Does what GetOrAddComponent does but with a local variable, Gives you the ability to
		/// pass your local variable and take it back.
		/// </summary>
		public static T GetOrAddComponent< T >(this Component component, ref T cachedComponent) where T : Component
		{
			if(!Equals(cachedComponent, null))
			{
				return cachedComponent;
			}

			if(component.IsDestroying())
			{
				return null;
			}

			cachedComponent = component.GetOrAddComponent< T >();

			return cachedComponent;
		}
		
		public static T FindComponent< T >(this Component beh, ref T cachedComponent) where T : Component
        {
			if(!Equals(cachedComponent, null))
			{
				return cachedComponent;
			}

			// Searches the loaded scenes for the first active object of type T, and only runs
			// while the cache is empty.
			cachedComponent = UnityEngine.Object.FindObjectOfType< T >();
			return cachedComponent;
		}
		
		public static T FindComponentInChildren< T >(this Component beh, ref T cachedComponent, string name) where T : Component
        {
			if(!Equals(cachedComponent, null))
			{
				return cachedComponent;
			}
			
			// GameObject.Find only finds active objects. When nothing matches it returns null, and
			// the chained call then throws.
			cachedComponent = GameObject.Find(name).GetComponentInChildren< T >();
			return cachedComponent;
		}

        
		
		public static Coroutine RestartCoroutine< T >(this T component, IEnumerator routine) where T : MonoBehaviour
		{
			component.StopCoroutine(routine);
			// Stops the given routine instance before starting it on the same component.
			return component.StartCoroutine(routine);
		}


        //-------------------

        // note that returns first found with given name
        // name can be full name or partial
        public static T GetComponentByName< T >(this Component beh, string name, bool isStrongNameMatching = false)
            where T : Component
        {
            T[] components = beh.GetComponents< T >();
            return FindComponentsByName< T >(components, name, isStrongNameMatching);
        }

        // note that returns first found with given name
        // name can be full name or partial
        public static T GetComponentInChildrenByName< T >(this Component beh, string name
            , bool isStrongNameMatching = false, bool includeInactive = true)
            where T : Component
        {
            T[] components = beh.GetComponentsInChildren< T >(includeInactive);
            return FindComponentsByName< T >(components, name, isStrongNameMatching);
        }


        // note that returns first found with given name
        // name can be full name or partial
        public static T GetComponentInParentByName< T >(this Component beh, string name
            , bool isStrongNameMatching = false, bool includeInactive = true)
            where T : Component
        {
            T[] components = beh.GetComponentsInParent< T >(includeInactive);
            return FindComponentsByName< T >(components, name, isStrongNameMatching);
        }

        private static T FindComponentsByName< T >(T[] components, string name, bool isStrongNameMatching)
            where T : Component
        {
            return components.FirstOrDefault(c => isStrongNameMatching ? c.gameObject.name == name : c.gameObject.name.Contains(name));
        }

        public static List< Transform > FindRoots()
        {
            Transform[] allTransform = UnityEngine.Object.FindObjectsOfType< Transform >();

            List< Transform > rootsList = new List< Transform >();
            foreach (Transform transform in allTransform)
            {
                // Every distinct root is added once. The Contains check keeps a root from being
                // added again when several of its descendants are visited.
                if (transform.parent == transform && transform.root == transform)
                {
                    rootsList.Add(transform);
                }
                else
                {
                    Transform root = transform.root;
                    if (!rootsList.Contains(root))
                    {
                        rootsList.Add(root);
                    }
                }
            }

            return rootsList;
        }

        // finds all components with required attribute in all objects on scene
        public static List< MonoBehaviour > FindAllScriptsWithAttribute< T >() where T : System.Attribute
        {
            List< MonoBehaviour > scripts = new List< MonoBehaviour >();
            List< Transform > rootsList = FindRoots();

            // for each root find a child that has needed component(s)
            foreach (Transform transform in rootsList)
            {
                // true includes inactive children, so scripts on disabled objects are collected as
                // well.
                MonoBehaviour[] neededComponents = transform.GetComponentsInChildren< MonoBehaviour >(true);
                scripts.AddRange(GetNeededComponentsWithAttribute< T >(neededComponents).ToList());
            }

            return scripts;
        }

        // finds all components of required type in all objects on scene
        public static List<T> FindAllScriptsWithComponent<T>()
        {
            List<T> scripts = new List<T>();
            List<Transform> rootsList = FindRoots();

            // for each root find a child that has needed component(s)
            foreach (Transform transform in rootsList)
            {
                T[] neededComponents = transform.GetComponentsInChildren<T>(true);
                scripts.AddRange(neededComponents);
            }

            return scripts;
        }

        private static List<MonoBehaviour> GetNeededComponentsWithAttribute< T >(MonoBehaviour[] components)
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();

            foreach (MonoBehaviour script in components)
            {
                // Missing-script slots show up as null entries and are skipped.
                if (script == null)
                {
                    continue;
                }

                System.Attribute[] attrs = System.Attribute.GetCustomAttributes(script.GetType());
                bool isNeededAttribute = false;
                for (int j = 0; j < attrs.Length; j++)
                {
                    // Only exact attribute types match, so attributes derived from T are not
                    // counted.
                    if (attrs[j].GetType() != typeof(T))
                    {
                        continue;
                    }

                    isNeededAttribute = true;
                    break;
                }

                if (isNeededAttribute)
                {
                    scripts.Add(script);
                }
            }

            return scripts;
        }

    }
    #endregion

    //----------------------------------------------------------------------------------

    #region PolygonCollider2D Methods
    public static partial class Extensions 
    {
        public static Vector2[] WorldCorners(this PolygonCollider2D col)
        {
            Vector2[] pts = col.points;

            Transform t = col.transform;
            // col.offset is not transformed
            Vector2 offset = col.offset;
            for (int i = 0, e = pts.Length; i < e; i++)
            {
                // Each point has the offset added in local space before the transform is applied.
                pts[i] = t.TransformPoint(pts[i] + offset);
            }

            return pts;
        }

        public static bool IsPointInside(this PolygonCollider2D col, Vector2 p)
        {
            // World-space bounding box reject. It skips the edge loop for points that are clearly
            // outside.
            if (!col.bounds.Contains(p))
            {
                return false;
            }

            Vector2[] points;
            Vector2 of = col.offset;
            // With a non-zero offset, the points are moved to world space and p is left in world
            // space. Otherwise p is moved into local space instead. Either way, p and the points
            // end up in the same space.
            if ((of.x != 0) || (of.y != 0))
            {
                points = col.WorldCorners();
            }
            else
            {
                points = col.points;
                Transform t = col.transform;
                p = t.InverseTransformPoint(p);
            }

            bool inside = false;
            for (int i = 0, pp = points.Length - 1, len = points.Length;
                i < len; pp = i++)
            {
                // Even-odd ray test: a horizontal ray is cast from p toward +x, and each polygon
                // edge it crosses flips the result. The first condition holds only when the edge's
                // endpoints lie on opposite sides of p.y, so the two y values always differ and
                // the division below never divides by zero. pp trails i by one, so the pair
                // (points[pp], points[i]) walks every edge, including the closing edge from the
                // last point back to the first.
                if (((points[i].y > p.y) != (points[pp].y > p.y))
                        && (p.x < (points[pp].x - points[i].x) * (p.y - points[i].y)
                                    / (points[pp].y - points[i].y) + points[i].x))
                {
                    inside = !inside;
                }
            }

            return inside;
        }
    }
    #endregion

    //----------------------------------------------------------------------------------

    #region Quaternion

    public static partial class Extensions
    {
        public static Vector4 ToVector4(this Quaternion q)
        {
            return new Vector4(q.x, q.y, q.z, q.w);
        }

        /// <summary>
        /// Returns the forward (Z) axis from a rotation defined by this quaternion.
        /// </summary>
        public static Vector3 Forward(this Quaternion q)
        {
            return q * Vector3.forward;
        }

        /// <summary>
        /// Returns the up (Y) axis from a rotation defined by this quaternion.
        /// </summary>
        public static Vector3 Up(this Quaternion q)
        {
            return q * Vector3.up;
        }

        /// <summary>
        /// Returns the right (X) axis from a rotation defined by this quaternion.
        /// </summary>
        public static Vector3 Right(this Quaternion q)
        {
            return q * Vector3.right;
        }

        public static Matrix4x4 ToMatrix4X4(this Quaternion q)
        {
            // The formula assumes q is a unit quaternion and does not normalize it. The bottom row
            // and the last column form the identity part with no translation.
            return new Matrix4x4
            {
                m00 = 1.0f - 2.0f * (q.y * q.y + q.z * q.z),
                m01 = 2.0f * (q.x * q.y - q.w * q.z),
                m02 = 2.0f * (q.x * q.z + q.w * q.y),
                m03 = 0.0f,

                m10 = 2.0f * (q.x * q.y + q.w * q.z),
                m11 = 1.0f - 2.0f * (q.x * q.x + q.z * q.z),
                m12 = 2.0f * (q.y * q.z - q.w * q.x),
                m13 = 0.0f,

                m20 = 2.0f * (q.x * q.z - q.w * q.y),
                m21 = 2.0f * (q.y * q.z + q.w * q.x),
                m22 = 1.0f - 2.0f * (q.x * q.x + q.y * q.y),
                m23 = 0.0f,

                m30 = 0.0f,
                m31 = 0.0f,
                m32 = 0.0f,
                m33 = 1.0f
            };
        }
    }
    #endregion

    #region Transform
    public static partial class Extensions
    {
        /// <summary>
        /// Recalculates Z-index of the transform by the hierarchy.
        /// Instead of implementing a Z-index calculation manually, this method
        /// temporary unchilds a Transform and sets it back again, what forces the to
        /// rebuild the Z-index according to how it's ordered in the hierarchy.
        /// </summary>
        public static void MoveToBottomInHierarchy(this Transform t)
        {
            Transform p = t.parent;
            // Clearing the parent and setting it back re-attaches the transform as the last child
            // of its parent. The parent setter keeps the world position, so the object does not
            // move.
            t.parent = null;
            t.parent = p;
        }

        public static void Reset(this Transform t)
        {
            // Resets to the identity local transform: scale one, no rotation, and position at the
            // parent's origin.
            t.transform.localScale = Vector3.one;
            t.transform.localRotation = Quaternion.identity;
            t.transform.localPosition = Vector3.zero;
        }

    }
    #endregion

    //----------------------------------------------------------------------------------

    #region Vector 2, 3, 4
    public static partial class Extensions
    {
        public static Vector2 Mul(this Vector2 l, Vector2 r)
        {
            return new Vector2(l.x * r.x, l.y * r.y);
        }

        public static Vector2 Mul(this Vector2 l, float mx, float my)
        {
            return new Vector2(l.x * mx, l.y * my);
        }

        public static Vector2 Mul(this Vector2 vector, float value) 
        {
            return new Vector2(vector.x * value, vector.y * value);
        }

        public static Vector2 Div(this Vector2 l, Vector2 r)
        {
            // Division is component-wise, and a zero component in r gives infinity or NaN in that
            // axis.
            return new Vector2(l.x / r.x, l.y / r.y);
        }

        public static Vector2 Div(this Vector2 l, float mx, float my)
        {
            return new Vector2(l.x / mx, l.y / my);
        }

        public static Vector2 Cog(this IList< Vector2 > v)
        {
            Vector2 center = Vector2.zero;
            for (int i = 0, e = v.Count; i < e; i++)
            {
                center.x += v[i].x;
                center.y += v[i].y;
            }

            // An empty list divides by zero, which produces NaN components.
            center = center / v.Count;

            return center;
        }

        public static IList< Vector2 > Add(this IList< Vector2 > v, Vector2 offset)
        {
            for (int i = 0, e = v.Count; i < e; i++)
            {
                // Modifies the list in place and returns the same list so calls can be chained.
                v[i] += offset;
            }

            return v;
        }

        /// <summary>
        /// Gets a vector that is perpendicular to the given vector
        /// </summary>
        public static Vector2 Perpendicular(this Vector2 v, bool isCCW = true)
        {
            // With isCCW true, (1,0) becomes (0,1). With isCCW false, it becomes (0,-1).
            var x = isCCW ? -v.y : v.y;
            var y = isCCW ? v.x : -v.x;
            return new Vector2(x, y);
        }

        /// <summary>
        /// Gets signed angle in degree between two vector convertered into 360 degree space.
        /// </summary>
        public static float Angle360( this Vector2 l, Vector2 v )
        {
            // The Vector2 inputs widen to Vector3 with z = 0, so the angle is measured in the XY
            // plane around the back axis.
            float angle = AxisAngle(l, v, Vector3.back);
            return angle;
        }

        public static Vector2 Rotate(this Vector2 l, float angle)
        {
            Quaternion quat = Quat2D.FromRotation(angle);
            Vector3 rotated = quat * l;
            return rotated;
        }
    }
    #endregion

    //----------------------------------------------------------------------------------

    #region Vector3
    public static partial class Extensions
    {
        public static Vector3 Mul(this Vector3 l, Vector3 r)
        {
            return new Vector3(l.x * r.x, l.y * r.y, l.z * r.z);
        }
        
        public static Vector3 Mul(this Vector3 l, float mx, float my, float mz)
        {
            return new Vector3(l.x * mx, l.y * my, l.z * mz);
        }

        public static Vector3 Mul(this Vector3 vector, float value) 
        {
            return new Vector3(vector.x * value, vector.y * value, vector.z * value);
        }

        public static Vector3 Div(this Vector3 l, Vector3 r)
        {
            return new Vector3(l.x / r.x, l.y / r.y, l.z / r.z);
        }
        
        public static Vector3 Div(this Vector3 l, float mx, float my, float mz)
        {
            return new Vector3(l.x / mx, l.y / my, l.z / mz);
        }

        /// <summary>
        /// Rotate the vector's direction using only one line of code.
        /// </summary>
        /// <param name="axis">The vector around which to perform the rotation</param>
        /// <param name="angle">The angle in degrees specifying the amount of rotation</param>
        public static Vector3 Rotate(this Vector3 vector, float angle, Vector3 axis)
        {
            // The angle is in degrees, and the rotation follows Quaternion.AngleAxis around the
            // given axis.
            return Quaternion.AngleAxis(angle, axis) * vector;
        }

        public static Vector3 Cog(this IList< Vector3 > v)
        {
            Vector3 center = Vector3.zero;
            for (int i = 0, e = v.Count; i < e; i++)
            {
                center.x += v[i].x;
                center.y += v[i].y;
                center.z += v[i].z;
            }

            center = center / v.Count;

            return center;
        }

        public static void Add(this IList< Vector3 > v, Vector3 offset)
        {
            for (int i = 0, e = v.Count; i < e; i++)
            {
                // Modifies the list in place.
                v[i] += offset;
            }
        }

        /// <summary>
        /// Gets signed angle in degree between two vector convertered into 360 degree space.
        /// </summary>
        public static float Angle360(this Vector3 l, Vector3 v)
        {
            return AxisAngle(l, v, Vector3.up);
        }

        public static float AxisAngle( this Vector3 l, Vector3 v, Vector3 axis )
        {
            float lMag = l.sqrMagnitude;
            float vMag = v.sqrMagnitude;
            // If either vector has zero length, the method returns 0 instead of dividing by a zero
            // magnitude.
            if( lMag > 0f && vMag > 0f ) //avoid div by 0
            {
                // The cross product is scaled component-wise by the axis, and MinLength picks the
                // smallest component. With axis back (0,0,-1), only -cross.z survives. The sign is
                // -1 only when that component is negative, because Mathf.Sign(0) is +1.
                Vector3 cross = Vector3.Cross(l, v);
                cross.Scale(axis);
                // MinLength returns the smallest signed component, not the smallest absolute
                // value.
                float sign = Mathf.Sign(cross.MinLength());
                float dot = Vector3.Dot(l, v);
                float mag = Mathf.Sqrt(lMag * vMag);
                float div = dot / mag;
                // Worked example: l = (1,0,0) and v = (0,1,0) with axis back gives cross (0,0,1),
                // scaled to (0,0,-1). The sign is -1 and acos(0) is 90, so the angle is -90, which
                // the step below turns into 270.
                float angle = sign * Mathf.Acos(div) * Mathf.Rad2Deg;

                //make result in bounds [0 360]:
                if (angle < 0f)
                {
                    angle = 360f + angle;
                }

                return angle;
            }
            return 0f;
        }

        public static float MinLength(this Vector3 v)
        {
            // Compares signed values, so (-3, 1, 2) gives -3.
            float minVal = Mathf.Min(v.x, v.y);
            minVal = Mathf.Min(minVal, v.z);

            return minVal;
        }

        public static Vector2[] ToVector2(this IList< Vector3 > vectors)
        {
            // Converts the whole list.
            return vectors.ToVector2(0, vectors.Count);
        }

        public static Vector2[] ToVector2(this IList< Vector3 > vectors, int offset, int length)
        {
            Vector2[] newVector2 = new Vector2[length];

            // Reads indices offset through offset + length - 1 from the source, which must contain
            // them. The z component of each vector is dropped.
            for (int i = offset; i < offset + length; i++)
            {
                newVector2[i - offset] = vectors[i];
            }

            return newVector2;
        }
    }
    #endregion

    //----------------------------------------------------------------------------------

    #region Vector4
    public static partial class Extensions
    {
        public static Quaternion ToQuaternion(this Vector4 v)
        {
            return new Quaternion(v.x, v.y, v.z, v.w);
        }

        public static Vector4 Mul(this Vector4 l, Vector4 r)
        {
            return new Vector4(l.x * r.x, l.y * r.y, l.z * r.z, l.w * r.w);
        }

        public static Vector4 Mul(this Vector4 l, float mx, float my, float mz, float mw)
        {
            return new Vector4(l.x * mx, l.y * my, l.z * mz, l.w * mw);
        }

        public static Vector4 Div(this Vector4 l, Vector4 r)
        {
            return new Vector4(l.x / r.x, l.y / r.y, l.z / r.z, l.w / r.w);
        }

        public static Vector4 Div(this Vector4 l, float mx, float my, float mz, float mw)
        {
            return new Vector4(l.x / mx, l.y / my, l.z / mz, l.w / mw);
        }
    }
    #endregion
}
