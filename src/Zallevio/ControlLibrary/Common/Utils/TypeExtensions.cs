/*
 * Gives a runtime Type's default: a zeroed instance for value types, otherwise null, including
 * Nullable<>.
 */
using System;

namespace Zallevio.ControlLibrary.Common.Utils
{
    public static class TypeExtensions
    {
        public static object GetTypeDefaultValue(this Type t)
        {
            return t.IsValueType && Nullable.GetUnderlyingType(t) == null ? Activator.CreateInstance(t) : null;
        }
    }
}
