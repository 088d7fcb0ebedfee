namespace Support
{
    using System;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using System.Reflection;
    using Zallevio.Connection.Oracle;

    /// <summary>
    /// 由模型属性生成 Oracle 连接说明的 "(NAME=value)" 项；NAME 取属性的 Description，没有时取大写的属性名
    /// </summary>
    internal static class ExpressionHelper
    {
        public static string FormatProperty<T>(Expression<Func<T>> aProperty)
        {
            return FormatEntry(GetMember(aProperty), Convert.ToString(aProperty.Compile()()));
        }

        public static string FormatEntry<T>(Expression<Func<T>> aProperty)
        {
            object value = aProperty.Compile()();
            // 子模型（如 FAILOVER_MODE）自己生成 "name=(...)"
            if (value is ConnectionContentModel)
            {
                return "(" + value + ")";
            }
            return FormatProperty(aProperty);
        }

        public static string FormatEntry(string aMember, string aValue)
        {
            return "(" + aMember + "=" + aValue + ")";
        }

        public static string GetMember<T>(Expression<Func<T>> aProperty)
        {
            MemberInfo member = ((MemberExpression)aProperty.Body).Member;
            var description = member.GetCustomAttribute<DescriptionAttribute>();
            return description != null ? description.Description : member.Name.ToUpperInvariant();
        }
    }
}
