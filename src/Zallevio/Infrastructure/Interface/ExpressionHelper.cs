using System;
using System.Linq.Expressions;

namespace Zallevio.Infrastructure.Interface
{
    /// <summary>The name of the property a lambda reads: () => Name gives "Name".</summary>
    public static class ExpressionHelper
    {
        public static string GetPropertyName<T>(Expression<Func<T>> aProperty)
        {
            Expression body = aProperty.Body is UnaryExpression unary ? unary.Operand : aProperty.Body;
            return ((MemberExpression)body).Member.Name;
        }
    }
}
