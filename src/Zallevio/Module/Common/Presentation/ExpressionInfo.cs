using System;
using System.Linq.Expressions;

namespace Zallevio.Module.Common.Presentation
{
    /// <summary>
    /// The name of the property that a lambda over a <typeparamref name="T"/> reads (m => m.Property).
    /// </summary>
    public static class ExpressionInfo<T>
    {
        public static string PropertyName(Expression<Func<T, object>> aProperty)
        {
            Expression body = aProperty.Body is UnaryExpression unary ? unary.Operand : aProperty.Body;
            return ((MemberExpression)body).Member.Name;
        }
    }
}
