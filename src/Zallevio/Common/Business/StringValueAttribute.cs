/*
 * Attribute that holds a single string, used on members of RiskLevel and SettingLevel.
 */
using System;
namespace Zallevio.Common.Business
{
    public class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string value)
        {
            StringValue = value;
        }
        public string StringValue { get; protected set; }
    }
}
