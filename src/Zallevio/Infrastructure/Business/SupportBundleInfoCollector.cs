using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Zallevio.Common.Business.DataModel;
using EmbeddedResources;


namespace Zallevio.Infrastructure.Business
{
	/// <summary>
	/// This static helper class collects required data for creating a support bundle.
	/// </summary>
	public static class SupportBundleInfoCollector
	{
		/// <summary>
		/// Return the list of available log-file(s) in the tool log-file folder.
		/// </summary>
		/// <param name="aLogLocation">The folder where the log file(s) created.</param>
		public static IEnumerable<string> CollectLogFileList(string aLogLocation)
		{
			// if directory not exists we cannot found any log files.
			if (!Directory.Exists(aLogLocation)) return null;

			// Searches only the given folder, not subfolders, and returns full paths. A missing
			// folder yields null, while an existing folder with no logs yields an empty array, so
			// callers must handle both.
			return Directory.GetFiles(aLogLocation, "*.log", SearchOption.TopDirectoryOnly);
		}

		/// <summary>
		/// Collect the environment information string to write to the support bundle file.
		/// Contains: machine name, OS version, is 64 bit OS, is 64 bit process, user domain name, user name, runtime version, CPU count.
		/// </summary>
		public static string CollectEnvironmentInfo()
		{
			StringBuilder environmentInfoStrBuilder = new StringBuilder();
			environmentInfoStrBuilder.AppendFormat("MachineName: {0}", Environment.MachineName).AppendLine();
			environmentInfoStrBuilder.AppendFormat("OSVersion: {0}", Environment.OSVersion).AppendLine();
			environmentInfoStrBuilder.AppendFormat("Is64BitOperatingSystem: {0}", Environment.Is64BitOperatingSystem).AppendLine();
			environmentInfoStrBuilder.AppendFormat("Is64BitProcess: {0}", Environment.Is64BitProcess).AppendLine();
			environmentInfoStrBuilder.AppendFormat("UserDomainName: {0}", Environment.UserDomainName).AppendLine();
			environmentInfoStrBuilder.AppendFormat("UserName: {0}", Environment.UserName).AppendLine();
			environmentInfoStrBuilder.AppendFormat("Version: {0}", Environment.Version).AppendLine();
			// The last line gets no trailing line break.
			environmentInfoStrBuilder.AppendFormat("ProcessorCount: {0}", Environment.ProcessorCount);
			return environmentInfoStrBuilder.ToString();
		}
		/// <summary>
		/// Collect the returned string representation of the system environment variables.
		/// Example: 
		/// key: foo Value: bar
		/// key: baz	Value: quux
		/// </summary>
		public static string CollectEnvironmentVariables()
		{
			var envBuilder = new StringBuilder();
			// Entries come in the dictionary's own order, not sorted by key.
			var itemDictionaryEnumerator = Environment.GetEnvironmentVariables().GetEnumerator();
			
			while (itemDictionaryEnumerator.MoveNext())
			{
				// The non-generic enumerator yields object, so each item is cast to
				// DictionaryEntry to reach Key and Value.
				var temp = (DictionaryEntry) itemDictionaryEnumerator.Current;
				envBuilder.AppendFormat("Key: {0} Value: {1}", temp.Key, temp.Value).AppendLine();
			}
			
			return envBuilder.ToString();
		}
		/// <summary>
		/// Collect the returned string representation of the available Oracle Home connections.
		/// </summary>
		public static string CollectConnectionInfos()
		{
			var oraHomes = OracleHomeProvider.GetOracleHomes();

			// A failed lookup gives an empty section instead of an exception, so the rest of the
			// bundle can still be built.
			if (CollectionChecker.IsFailed(oraHomes))
				return String.Empty;

			var stringBuilder = new StringBuilder();

			foreach (OracleHome oraHome in oraHomes)
			{
				string oraHomeStr = ConvertOracleHomeToString(oraHome);

				stringBuilder.Append(oraHomeStr);
				// Each home's text already ends with a line break, so this adds a blank line
				// between homes.
				stringBuilder.AppendLine();
			}

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Convert a consume oracle home to string.
		/// </summary>
		/// <param name="oraHome">Consumed oracle home</param>
		/// <returns>The created string</returns>
		private static string ConvertOracleHomeToString(OracleHome oraHome)
		{
			StringBuilder oraHomeContent = new StringBuilder();
			
			oraHomeContent.AppendFormat("Name: {0}", oraHome.Name).AppendLine();
			oraHomeContent.AppendFormat("Path: {0}", oraHome.Path).AppendLine();
			oraHomeContent.AppendFormat("Group: {0}", oraHome.Group).AppendLine();
			oraHomeContent.AppendFormat("IsValid: {0}", oraHome.IsValid).AppendLine();

			return oraHomeContent.ToString();
		}
		
		/// <summary>
		/// Returns the string representation of the registry INSTANCE_MANAGER key.
		/// </summary>
		public static string CollectRegistryInfo()
		{
			
			var registryBuilder = new StringBuilder();


			// 64 bit
			if (Environment.Is64BitOperatingSystem)
			{
			    string entry = ((IRegistryReader)new LocalRegistryReader(RegistryView.Registry64)).GetValueString();
			    registryBuilder.Append(entry);
			}
			// The line breaks are added whether or not a 64-bit view was read, so the four
			// sections stay in fixed order. On a 32-bit OS the output starts with an empty line.
			registryBuilder.AppendLine();

			// 32 bits
			string entry32Bit = ((IRegistryReader)new LocalRegistryReader(RegistryView.Registry32)).GetValueString();
			registryBuilder.Append(entry32Bit);

			registryBuilder.AppendLine();

			// 64 bit WOW6432Node
			if (Environment.Is64BitOperatingSystem)
			{
			    string wow6432Entry = ((IRegistryReader)new WowRegistryReader(RegistryView.Registry64)).GetValueString();
			    registryBuilder.Append(wow6432Entry);
			}
			registryBuilder.AppendLine();

			// 32 bits
			string WOW6432_32 = ((IRegistryReader)new WowRegistryReader(RegistryView.Registry32)).GetValueString();
			registryBuilder.Append(WOW6432_32);

			// No line break follows the last section.
			return registryBuilder.ToString();
		}
	}
}
