/*
 * Reads property names, DescriptionAttribute texts and values from lambdas such as () =>
 * item.Name, for building text like 'Display name' = 'value'. GetPropertyInfo pulls the member out
 * of the lambda body, GetDescription picks the attribute text or falls back to the member name,
 * and FormatPropertyValue evaluates the property on the object the lambda captured.
 */
namespace Licensing
{
    using System;
    using System.Linq.Expressions;
    using System.ComponentModel;
    using System.Reflection;

    public static class PropertyExpressions
    {
        public static string FormatPropertyValue<T>(Expression<Func<T>> expr)
        {
            var propertyInfo = GetPropertyInfo(expr);
            if (propertyInfo == null)
            {
                throw new ArgumentException("Invalid expression, route does not lead to parameter.");
            }

            var body = expr.Body as MemberExpression;

            // Two shapes are handled: () => this.Prop, where the owner is a constant, and () =>
            // local.Prop, where local is captured as a field of a closure object held in a
            // constant and its value is read by reflection.
            object propertyObject;
            if (body.Expression is ConstantExpression)
            {
                propertyObject = (body.Expression as ConstantExpression).Value;
            }
            else
            {
                var memberExpression = (MemberExpression)body.Expression;
                var constExpression = (ConstantExpression)memberExpression.Expression;
                var fieldInfo = (FieldInfo)memberExpression.Member;
                propertyObject = fieldInfo.GetValue(constExpression.Value);
            }

            var propertyValue = propertyInfo.GetValue(propertyObject, null);

            // For a property marked [Description("Size")] holding 5 the result is 'Size' = '5'.
            return FormatNameValue(GetDescription(propertyInfo), propertyValue);
        }

        public static string FormatNameValue(string key, object value)
        {
            return string.Format(@"'{0}' = '{1}'", key, value);
        }

        /// <summary>
        /// Throws when the body is not a member access, and returns null when the member is a field
        /// rather than a property.
        /// </summary>
        private static PropertyInfo GetPropertyInfo<T>(Expression<Func<T>> expr)
        {
            var body = expr.Body as MemberExpression;

            if (body == null)
            {
                throw new ArgumentException("Invalid Expression, expression must be lambda expression");
            }

            return body.Member as PropertyInfo;            
        }

        public static string GetPropertyName<T>(Expression<Func<T>> expr)
        {
            return GetPropertyInfo(expr).Name;
        }

        public static string CreatePropertyExpression<T>(Expression<Func<T>> expr) => GetPropertyName(expr);

        public static string GetDescription<T>(Expression<Func<T>> expr)
        {
            return GetDescription(GetPropertyInfo(expr));
        }

        public static string GetDescription(PropertyInfo prop)
        {
            var attrs = prop.GetCustomAttribute(typeof(DescriptionAttribute));

            if (attrs != null)
            {
                return (attrs as DescriptionAttribute).Description;
            }

            return prop.Name;
        }

        public static string GetDescription(FieldInfo prop)
        {
            var attrs = prop.GetCustomAttribute(typeof(DescriptionAttribute));

            if (attrs != null)
            {
                return (attrs as DescriptionAttribute).Description;
            }

            return prop.Name;
        }
    }
}
