/*
 * Renders a registry key and all of its subkeys as indented text, one line per key path and per
 * value, recursing depth-first and closing each subkey after it is rendered.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Licensing
{
	internal class RegistryKeyEx
	{
		#region <TreeView>

		public static String TreeView(RegistryKey key)
		{
			if(key == null)
				return String.Empty;

			return RegistryKeyEx.TreeView(key, 0);
		}

		private static String TreeView(RegistryKey key, int level)
		{
			List<String> lines = new List<String>();

			lines.Add(key.Name);

			foreach(String valueName in key.GetValueNames())
			{
				String entry = String.Format(@"""{0}"" = ""{1}""", valueName, key.GetValue(valueName));
				// Only value lines are indented, by four spaces per level plus one: values of the
				// starting key get 4 spaces and those of a direct subkey 8, while key lines show
				// the full path unindented.
				String viewEntry = new String(' ', (level + 1) * 4) + entry;

				lines.Add(viewEntry);
			}

			foreach(String subkeyName in key.GetSubKeyNames())
			{
				var subKey = key.OpenSubKey(subkeyName);

				lines.Add(RegistryKeyEx.TreeView(subKey, level + 1));

				subKey.Close();
			}

			return String.Join("\r\n", lines);
		}

		#endregion
	}
}
