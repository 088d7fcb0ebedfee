/*
 * Extension methods that convert between enum members and text in both directions. Text is matched
 * against a member's DescriptionAttribute or StringValueAttribute, or against the member name when
 * that attribute is absent. Members are turned back into that attribute text, or into their name
 * when the attribute is missing. The remaining helpers wrap Enum name and value lookups, build
 * resource keys from enum members and find an enum's largest member.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using Zallevio.Common.Business;

namespace Licensing
{
	public static class DefaultValues
	{
		#region value

		public static T ToEnumValue<T>(this string value)
		{
			return value.ToEnumValue<T, DescriptionAttribute>(attribute => attribute.Description);
		}

		public static T ToEnumValueFromStringValue<T>(this string value)
		{
			return value.ToEnumValue<T, StringValueAttribute>(attribute => attribute.StringValue);
		}

		/// <summary>
		/// Scans the enum's fields in declaration order and returns the first match. A field
		/// carrying TAttribute matches when its attribute text equals value ignoring case, while a
		/// field without it matches only on its exact, case-sensitive name; if nothing matches, an
		/// ArgumentException is thrown. For example, a field Active with Description "On" is found
		/// by "on" but not by "Active".
		/// </summary>
		private static T ToEnumValue<T, TAttribute>(this string value, Func<TAttribute, string> getValue) where TAttribute : System.Attribute
		{
			var t = typeof(T);

			if(!t.IsEnum)
				throw new InvalidOperationException();

			var fieldInfos = t.GetFields();

			for(var i = 0; i < fieldInfos.Length; i++)
			{
				var fieldInfo = fieldInfos[i];
				var customAttribute = System.Attribute.GetCustomAttribute(fieldInfo, typeof(TAttribute)) as TAttribute;

				if(customAttribute != null)
				{
					if(getValue.Invoke(customAttribute).ToUpper() == value.ToUpper())
						return (T)fieldInfo.GetValue(null);
				}
				else
				{
					if(fieldInfo.Name == value)
						return (T)fieldInfo.GetValue(null);
				}
			}

			throw new ArgumentException(string.Format(@"{0} was not found in an {1}", value, typeof(T).Name));
		}

		/// <summary>
		/// enum -> description
		/// </summary>
		public static string ToDescription<T>(this T self)
		{
			var descriptionAttribute = self.GetAttribute<T, DescriptionAttribute>();

			if(descriptionAttribute != null)
				return descriptionAttribute.Description;

			return self.ToString();
		}

		/// <summary>
		/// enum -> string value
		/// </summary>
		public static string ToStringValue<T>(this T self)
		{
			var stringValueAttribute = self.GetAttribute<T, StringValueAttribute>();

			if(stringValueAttribute != null)
				return stringValueAttribute.StringValue;

			return self.ToString();
		}

		private static TAttribute GetAttribute<T, TAttribute>(this T self) where TAttribute : System.Attribute
		{
			var t = typeof(T);

			if(!t.IsEnum)
				throw new InvalidOperationException();

			// the value's field with the attribute: an enum may also name the value under other (alias) names
			var customAttribute = self.GetType().GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => Equals(f.GetValue(null), self))
				.SelectMany(f => f.GetCustomAttributes(typeof(TAttribute), false)).FirstOrDefault();

			return customAttribute as TAttribute;
		}

		public static T GetEnum<T>(string value)
		{
			return value.ToEnumValue<T>();
		}

		/// <summary>
		/// enum -> string value, else its description
		/// </summary>
		public static string GetStringValue<T>(T self)
		{
			// Prefers StringValueAttribute, then DescriptionAttribute, then the member name: a
			// member with only Description "Ready" yields "Ready".
			var stringValueAttribute = self.GetAttribute<T, StringValueAttribute>();

			return stringValueAttribute != null ? stringValueAttribute.StringValue : self.ToDescription();
		}

		public static string GetDescription<T>(T self)
		{
			return self.ToDescription();
		}

		#endregion

		#region name

		public static Array GetValues<T>()
		{
			return Enum.GetValues(typeof(T));
		}

		/// <summary>
		/// Enum.Parse matches member names case-sensitively and also accepts numeric text, so "2"
		/// parses even if no member has that value.
		/// </summary>
		public static T ToEnum<T>(this string name)
		{
			return (T)Enum.Parse(typeof(T), name);
		}

		public static string GetName<T>(this T self)
		{
			return Enum.GetName(typeof(T), self);
		}

		public static string[] GetNames<T>()
		{
			return Enum.GetNames(typeof(T));
		}

		public static string[] GetDescriptions<T>()
		{
			if(!typeof(T).IsEnum)
				throw new ArgumentException(@"Type '" + typeof(T) + "' is not an Enum.");

			List<string> descriptions = new List<string>();

			foreach(object enumValue in Enum.GetValues(typeof(T)))
			{
				var description = ((T)enumValue).ToDescription();

				descriptions.Add(description);
			}

			return descriptions.ToArray();
		}

		public static string GetLocalizedString<T>(this ResourceManager resourceManager, T self)
		{
			// Setting IgnoreCase changes the shared ResourceManager for all later lookups. The key
			// joins type and member name, so Status.Open becomes "Status_Open", and a missing
			// resource yields null.
			resourceManager.IgnoreCase = true;

			return resourceManager.GetString(string.Format("{0}_{1}", self.GetType().Name, self));
		}

		#endregion

		#region max value

		public static T GetMax<T>()
		{
			var t = typeof(T);

			if(!t.IsEnum)
				throw new InvalidOperationException();

			// Max compares enum values by their underlying numbers; an enum with no members makes
			// Max throw.
			return Enum.GetValues(t).Cast<T>().Max();
		}

		#endregion
	}
}
