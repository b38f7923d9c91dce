// Stand-in for the Unity engine: what Unity's serializer does to a new object's fields, and to a clone's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// A field is serialized when it is an instance field that is public or [SerializeField] (or [SerializeReference]), not
    /// readonly, const or [NonSerialized], and of a type Unity serializes: primitives, enums, strings, the engine's structs,
    /// UnityEngine.Object references, [Serializable] classes and structs, and arrays and List&lt;T&gt; of those. Interfaces,
    /// abstract classes, delegates and other library types are not, unless the field is [SerializeReference].
    /// </summary>
    internal static class Serializer
    {
        private const int MaxDepth = 10;
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>A new instance through its parameterless constructor (field initialisers run), or a blank one when it has none.</summary>
        internal static object Create(Type type)
        {
            return type.GetConstructor(Declared, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>Null serialized fields get what Unity gives them: a new [Serializable] object, an empty array or list, "".</summary>
        internal static void Initialise(object target)
        {
            InitialiseFields(target, target.GetType(), 0);
        }

        /// <summary>Copies the serialized fields of source onto target as Instantiate does, pointing references through map.</summary>
        internal static void Copy(object source, object target, Dictionary<object, object> map)
        {
            CopyFields(source, target, source.GetType(), map, 0);
        }

        private static void InitialiseFields(object target, Type type, int depth)
        {
            foreach (FieldInfo field in Fields(type))
            {
                object value = field.GetValue(target);
                object filled = Fill(value, field.FieldType, field.IsDefined(typeof(SerializeReference)), depth);
                if (!ReferenceEquals(filled, value) || IsSerializableStruct(field.FieldType))
                {
                    field.SetValue(target, filled);
                }
            }
        }

        private static object Fill(object value, Type type, bool byReference, int depth)
        {
            if (depth >= MaxDepth)
            {
                return value;
            }

            Type element = ElementType(type);
            if (element != null && (value != null || !byReference))
            {
                IList list = (IList)value ?? (type.IsArray ? Array.CreateInstance(element, 0) : (IList)Activator.CreateInstance(type));
                for (int i = 0; i < list.Count; i++)
                {
                    list[i] = Fill(list[i], element, byReference, depth + 1);
                }

                return list;
            }

            if (byReference)
            {
                if (value != null)
                {
                    InitialiseFields(value, value.GetType(), depth + 1);
                }

                return value;
            }

            if (type == typeof(string))
            {
                return value ?? "";
            }

            if (IsSerializableClass(type) || IsSerializableStruct(type))
            {
                // A struct arrives boxed: filling the box and handing it back writes it into the field.
                value ??= Create(type);
                InitialiseFields(value, type, depth + 1);
            }

            return value;
        }

        private static void CopyFields(object source, object target, Type type, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo field in Fields(type))
            {
                object value = field.GetValue(source);
                field.SetValue(target, CopyValue(value, field.FieldType, field.IsDefined(typeof(SerializeReference)), map, depth));
            }
        }

        private static object CopyValue(object value, Type type, bool byReference, Dictionary<object, object> map, int depth)
        {
            if (value == null || depth >= MaxDepth)
            {
                return null;
            }

            if (value is Object reference)
            {
                return map.TryGetValue(reference, out object clone) ? clone : reference;
            }

            if (value is string || type.IsPrimitive || type.IsEnum)
            {
                return value;
            }

            Type element = ElementType(type);
            if (element != null)
            {
                var source = (IList)value;
                IList list = type.IsArray ? Array.CreateInstance(element, source.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < source.Count; i++)
                {
                    object item = CopyValue(source[i], element, byReference, map, depth + 1);
                    if (type.IsArray)
                    {
                        list[i] = item;
                    }
                    else
                    {
                        list.Add(item);
                    }
                }

                return list;
            }

            if (byReference)
            {
                // The object's own class is kept, and an object met twice in one clone is copied once.
                if (!map.TryGetValue(value, out object copied))
                {
                    copied = Create(value.GetType());
                    map[value] = copied;
                    CopyFields(value, copied, value.GetType(), map, depth + 1);
                }

                return copied;
            }

            if (IsSerializableClass(type) || IsSerializableStruct(type))
            {
                // Unity writes a plain serialized object by the field's declared type.
                object copy = Create(type);
                CopyFields(value, copy, type, map, depth + 1);
                return copy;
            }

            return value;
        }

        private static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] fields))
            {
                return fields;
            }

            var found = new List<FieldInfo>();
            for (Type current = type; current != null && current != typeof(object); current = current.BaseType)
            {
                foreach (FieldInfo field in current.GetFields(Declared))
                {
                    if (IsSerialized(field))
                    {
                        found.Add(field);
                    }
                }
            }

            fields = found.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute)))
            {
                return false;
            }

            if (field.IsDefined(typeof(SerializeReference)))
            {
                return !field.FieldType.IsValueType;
            }

            return (field.IsPublic || field.IsDefined(typeof(SerializeField))) && IsSerializableType(field.FieldType);
        }

        private static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }

            if (type.IsValueType)
            {
                return type.Assembly == typeof(Object).Assembly && type.Namespace == "UnityEngine" || IsSerializableStruct(type);
            }

            Type element = ElementType(type);
            return element != null ? ElementType(element) == null && IsSerializableType(element) : IsSerializableClass(type);
        }

        // The element type of a one-dimensional array or a List<T>; null for anything else.
        private static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 ? type.GetElementType() : null;
            }

            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && IsOwnSerializable(type)
                && !typeof(Delegate).IsAssignableFrom(type) && !typeof(Object).IsAssignableFrom(type);
        }

        private static bool IsSerializableStruct(Type type)
        {
            return type.IsValueType && !type.IsPrimitive && !type.IsEnum && IsOwnSerializable(type);
        }

        // Marked [Serializable] and not a type of the .NET library itself.
        private static bool IsOwnSerializable(Type type)
        {
            return type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly;
        }
    }
}
