/*
 * Attribute naming a type and one of its boolean properties, read through reflection to decide
 * visibility for an instance of exactly that type.
 */
using System;

namespace Zallevio.ControlLibrary.Common.Attributes
{
	public class SupportVisibilitySettingAttribute : Attribute
	{
		private Type FBindingType;
		private string FBindingProperty;

		public SupportVisibilitySettingAttribute(Type aBindingType, string aBindingProp)
		{
			FBindingType = aBindingType;
			FBindingProperty = aBindingProp;
		}

		public bool GetIsVisible(object aBindingInstance)
		{
			// Exact type match, so subclass instances are rejected.
			if (aBindingInstance.GetType() != FBindingType)
			{
				throw new ArgumentException(String.Format("Binding instance must be '{0}'", FBindingType.ToString()));
			}

			// A null or false property value yields false.
			return (bool?)FBindingType.GetProperty(FBindingProperty).GetValue(aBindingInstance) == true;
		}
	}
}
