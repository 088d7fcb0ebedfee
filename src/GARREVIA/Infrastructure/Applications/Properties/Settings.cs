/*
 * Keeps four double values and two boolean flags per user in the .NET application settings store.
 * One shared instance, reached through Default, serves all callers. Each property reads and writes
 * the base indexer under a key fetched from StringResourceData by number. A getter and setter pair
 * must pass the same number, or a value written under one key is read back from another. The
 * getter's cast only works while the stored value has the property's declared type. When nothing
 * has been saved yet, the value comes from the DefaultSettingValue attribute.
 */
using System.Diagnostics;
using App;

namespace GARREVIA.Infrastructure.Applications.Properties
{
	[global::System.Runtime.CompilerServices.CompilerGenerated]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.3.0.0")]
	internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
	{
		public Settings()
		{
		}

		/// <summary>
		/// Synchronized returns a wrapper whose property access is serialized across threads, and
		/// that wrapper is cast back to Settings.
		/// </summary>
		private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		/// <summary>
		/// The default "0" is converted to 0.0 for a double, so a fresh user reads 0 here until a
		/// value is set and saved.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0")]
		[global::System.Configuration.UserScopedSettingAttribute()]
		public double Height
		{
			get
			{
				// Unboxing with a cast throws InvalidCastException if the stored object is not a
				// double.
				return ((double)(this[StringResourceData.GetString(1352)]));
			}
			set
			{
				this[StringResourceData.GetString(1352)] = value;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("False")]
		[global::System.Configuration.UserScopedSettingAttribute()]
		public bool IsMaximized
		{
			get
			{
				return ((bool)(this[StringResourceData.GetString(1365)]));
			}
			set
			{
				this[StringResourceData.GetString(1365)] = value;
			}
		}

		/// <summary>
		/// With a default of "False", this reads false until the flag is explicitly set to true.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("False")]
		[global::System.Configuration.UserScopedSettingAttribute()]
		public bool IsUpgradeNeeded
		{
			get
			{
				return ((bool)(this[StringResourceData.GetString(1388)]));
			}
			set
			{
				this[StringResourceData.GetString(1388)] = value;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0")]
		[global::System.Configuration.UserScopedSettingAttribute()]
		public double Left
		{
			get
			{
				return ((double)(this[StringResourceData.GetString(1419)]));
			}
			set
			{
				this[StringResourceData.GetString(1419)] = value;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0")]
		[global::System.Configuration.UserScopedSettingAttribute()]
		public double Top
		{
			get
			{
				return ((double)(this[StringResourceData.GetString(1428)]));
			}
			set
			{
				this[StringResourceData.GetString(1428)] = value;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0")]
		[global::System.Configuration.UserScopedSettingAttribute()]
		public double Width
		{
			get
			{
				// Uses its own key number, distinct from every other property here, so the six
				// settings never share a storage slot.
				return ((double)(this[StringResourceData.GetString(1435)]));
			}
			set
			{
				this[StringResourceData.GetString(1435)] = value;
			}
		}
	}
}
