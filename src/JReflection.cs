/*
 * Finds and calls members by name through reflection, over public and non-public, instance and
 * static members.
 */
namespace Zensator
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public static class JReflection
    {
        /// <summary>
        /// FlattenHierarchy adds inherited public and protected statics. Private methods of base
        /// classes are still not returned.
        /// </summary>
        const BindingFlags k_AllMembers = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

        /// <summary>
        /// Calls the method of that name whose parameter count matches the arguments.
        /// </summary>
        public static object InvokeMethod(object obj, string methodName, params object[] argus)
        {
            // Matches only the name and argument count. With Foo(int) and Foo(string) and one
            // argument, whichever GetMethods lists first is called, and a wrong-typed argument
            // then throws.
            MethodInfo method = obj.GetType().GetMethods(k_AllMembers)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == argus.Length);
            if (method == null)
                throw new MissingMethodException(obj.GetType().Name, methodName);
            return method.Invoke(obj, argus);
        }

        public static MethodInfo FindMethod(Type type, string methodName)
        {
            // Returns the first method of that name, whatever its overloads, or null.
            return type.GetMethods(k_AllMembers).FirstOrDefault(m => m.Name == methodName);
        }

        public static bool HasMethod(Type type, string methodName)
        {
            return FindMethod(type, methodName) != null;
        }

        /// <summary>
        /// Instance fields of the object's type and of every base type.
        /// </summary>
        public static List<FieldInfo> FindAllFields(object obj)
        {
            var fields = new List<FieldInfo>();
            // DeclaredOnly on each type of the BaseType chain lists every field once, including
            // private fields of base types, which a single flattened query omits. The loop ends
            // after System.Object.
            for (Type t = obj.GetType(); t != null; t = t.BaseType)
                fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fields;
        }
    }
}
