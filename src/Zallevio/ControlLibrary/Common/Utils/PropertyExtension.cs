/*
 * Reads a property name from a lambda such as () => this.Name by taking the member access that
 * forms its body.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Zallevio.ControlLibrary.Common.Utils
{
    public static class PropertyExtension
    {
        private static PropertyInfo GetProperty<T>(Expression<Func<T>> expression)
        {
            var member = expression.Body as MemberExpression;
            // Bodies that are not member accesses, such as method calls, are rejected; a field
            // access passes but becomes null below.
            if (member == null)
            {
                throw new ArgumentException(" expression ");
            }
            return member.Member as PropertyInfo;
        }

        /// <summary>
        /// получение имени свойства
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> express)
        {
            return GetProperty(express).Name;
        }
    }
}
