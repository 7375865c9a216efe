// Part of the Tekla Structures stand-in: copies an object's data, so that the model keeps its own copy of what was inserted.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Tekla.Structures.Model;

namespace Tekla.Structures.StandIn
{
    internal static class Copier
    {
        private const BindingFlags AllFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>A deep copy of an object's data; other model objects it refers to stay shared.</summary>
        internal static object Clone(object source) => Clone(source, new Dictionary<object, object>(ReferenceComparer.Instance), true);

        /// <summary>Copies the data of one object into another of the same type.</summary>
        internal static void CopyInto(object source, object target)
        {
            var seen = new Dictionary<object, object>(ReferenceComparer.Instance) { [source] = target };
            for (Type type = source.GetType(); type != null; type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(AllFields | BindingFlags.DeclaredOnly))
                    field.SetValue(target, Clone(field.GetValue(source), seen, false));
        }

        private static object Clone(object source, Dictionary<object, object> seen, bool top)
        {
            if (source == null)
                return null;
            Type type = source.GetType();
            if (type.IsPrimitive || type.IsEnum || source is string || source is Delegate || source is Type
                || source is decimal || source is DateTime || source is Guid)
                return source;
            if (!top && source is ModelObject)
                return source;
            if (seen.TryGetValue(source, out object done))
                return done;

            if (source is Array array)
            {
                var copy = (Array)array.Clone();
                seen[source] = copy;
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Clone(array.GetValue(i), seen, false), i);
                return copy;
            }

            object target = type.IsValueType ? source : FormatterServices.GetUninitializedObject(type);
            if (!type.IsValueType)
                seen[source] = target;
            else
                target = RuntimeHelpers.GetObjectValue(source);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(AllFields | BindingFlags.DeclaredOnly))
                    field.SetValue(target, Clone(field.GetValue(source), seen, false));
            return target;
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);
            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}
