/*
 * Unity PropertyAttribute carrying a property name and an ExecuteInEditMode flag. Both are
 * readonly, fixed once the attribute is built. The one-argument constructor sets the flag to true.
 */
using UnityEngine;

namespace TALVANIX
{
    public class SerializePropertyAttribute : PropertyAttribute
    {
        //хранит поле, которое проявится в инспекторе в качестве сериализованного
        public readonly string Name;

        public readonly bool ExecuteInEditMode;


        public SerializePropertyAttribute(string propertyName)
        {
            Name = propertyName;
            ExecuteInEditMode = true;
        }

        public SerializePropertyAttribute(string propertyName, bool executeInEditMode)
        {
            Name = propertyName;
            ExecuteInEditMode = executeInEditMode;
        }
    }
}
