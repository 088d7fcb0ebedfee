/*
 * Attaches one read-only string, fixed at construction, to whatever it decorates.
 */
namespace Zallevio.Common.Business
{
    using System;

    public class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string aStringValue)
        {
            StringValue = aStringValue;
        }

        public string StringValue { get; }
    }
}
