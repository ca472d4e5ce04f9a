/*
 * Copies an object graph by reflection. DeepCopy rejects a null root, then Process recurses
 * through the graph. Value types and strings are returned as they are, and arrays are rebuilt
 * element by element. Class instances are created through their parameterless constructor, and
 * each of their instance fields, public or private, is copied recursively. A reference shared by
 * several fields becomes separate copies.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace UnityQuickSheet
{
    /// <summary>
    /// A deep copy utility class.
    /// </summary>
    public class Cloner
    {
        public static T DeepCopy<T>(T obj)
        {
            if (object.ReferenceEquals(obj, null))
            {
                throw new System.ArgumentNullException("Object cannot be null");
            }

            return (T)Process(obj);
        }

        static object Process(object obj)
        {
            if (obj == null)
                return null;

            Type type = obj.GetType();

            // A boxed value type is already a copy, but any reference fields inside it stay shared
            // with the source.
            if (type.IsValueType || type == typeof(string))
            {
                return obj;
            }
            else if (type.IsArray)
            {
                Type elementType = type.GetElementType();

                var array = obj as Array;
                Array copied = Array.CreateInstance(elementType, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copied.SetValue(Process(array.GetValue(i)), i);
                }
                return Convert.ChangeType(copied, obj.GetType());
            }
            else if (type.IsClass)
            {
                // Needs a public parameterless constructor; Activator throws otherwise.
                object toret = Activator.CreateInstance(obj.GetType());
                FieldInfo[] fields = type.GetFields(BindingFlags.NonPublic 
                    | BindingFlags.Public | BindingFlags.Instance);
                
                foreach (FieldInfo field in fields)
                {
                    object fieldValue = field.GetValue(obj);

                    // Null fields are skipped, so they keep whatever value the constructor
                    // assigned.
                    if (fieldValue == null)
                        continue;

                    field.SetValue(toret, Process(fieldValue));
                }
                return toret;
            }
            else
                throw new ArgumentException("Unknown type");
        }
    }
}
