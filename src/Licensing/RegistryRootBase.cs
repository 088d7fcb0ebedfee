/*
 * Base class for reading and writing registry values below a root key that each subclass supplies.
 * The overloads that take only names resolve against RootKey, while the RegistryKey overloads do
 * the real work, so subclasses can override either layer. The subkey helpers open the subkey for a
 * single call and close it in a finally block, whereas OpenKey hands its key to the caller. Value
 * and subkey lookups compare names case-insensitively.
 */
using System;
using System.Linq;
using Microsoft.Win32;

namespace Licensing
{
	public abstract class RegistryRootBase
	{
		protected abstract RegistryKey RootKey { get; }

		#region open / create key

		/// <summary>
		/// Computed once when the type is initialized, e.g. Software\HOST1 on a machine named
		/// HOST1.
		/// </summary>
		protected static readonly string ApplicationRoot = @"Software\" + Environment.GetEnvironmentVariable("COMPUTERNAME");

		public virtual RegistryKey OpenKey(string keyName, bool createIfMissing = false)
		{
			return this.OpenKey(this.RootKey, keyName, createIfMissing);
		}

		public virtual RegistryKey OpenKey(RegistryKey openedKey, string keyName, bool createIfMissing = false)
		{
			// The returned key is writable and belongs to the caller, who must close it; null
			// means the subkey is absent and creation wasn't requested.
			if(this.IsSubKeyExist(openedKey, keyName))
			{
				return openedKey.OpenSubKey(keyName, RegistryKeyPermissionCheck.ReadWriteSubTree);
			}

			if(createIfMissing)
			{
				return openedKey.CreateSubKey(keyName, RegistryKeyPermissionCheck.ReadWriteSubTree);
			}

			return null;
		}

		#endregion

		#region get key value

		public virtual object GetKeyValue(string keyName, object defaultValueIfMissing, bool createIfMissing = false)
		{
			return this.GetKeyValue(this.RootKey, keyName, defaultValueIfMissing, createIfMissing);
		}

		protected virtual object GetKeyValueFromSubKey(string keyName, string subKeyPath, object defaultValueIfMissing)
		{
			if(String.IsNullOrEmpty(subKeyPath))
			{
				return this.GetKeyValue(this.RootKey, keyName, defaultValueIfMissing, true);
			}

			// Opened writable because a missing value is written back with the default; a missing
			// subkey is not created and simply yields the default.
			RegistryKey subKey = this.RootKey.OpenSubKey(subKeyPath, true);
			try
			{
				if(subKey == null)
					return defaultValueIfMissing;
				return this.GetKeyValue(subKey, keyName, defaultValueIfMissing, true);
			}
			finally
			{
				if(subKey != null)
					subKey.Close();
			}
		}

		protected virtual object GetKeyValue(RegistryKey openedKey, string keyName, object defaultValueIfMissing, bool createIfMissing = false)
		{
			if(this.IsKeyExist(openedKey, keyName))
			{
				return openedKey.GetValue(keyName);
			}

			if(createIfMissing)
			{
				// Storing the default makes later reads find the value instead of falling back
				// again.
				this.SetKeyValue(openedKey, keyName, defaultValueIfMissing);
			}

			return defaultValueIfMissing;
		}

		#endregion

		#region set key value

		public virtual void SetKeyValue(string keyName, object value)
		{
			this.SetKeyValue(this.RootKey, keyName, value);
		}

		protected virtual void SetKeyValueInSubKey(string keyName, object value, string subKeyPath)
		{
			if(String.IsNullOrEmpty(subKeyPath))
			{
				this.SetKeyValue(this.RootKey, keyName, value);
			}
			else
			{
				RegistryKey subKey = this.RootKey.OpenSubKey(subKeyPath, true);
				try
				{
					// Unlike the reading path, writing creates the subkey when it is absent.
					if(subKey == null)
						subKey = this.RootKey.CreateSubKey(subKeyPath);

					this.SetKeyValue(subKey, keyName, value);
				}
				finally
				{
					if(subKey != null)
						subKey.Close();
				}
			}
		}

		protected virtual void SetKeyValue(RegistryKey openedKey, string keyName, object value)
		{
			openedKey.SetValue(keyName, value);
		}

		#endregion

		#region key exist

		protected virtual bool IsKeyExist(string keyName, string subKeyPath = null)
		{
			if(String.IsNullOrEmpty(subKeyPath))
			{
				return this.IsKeyExist(this.RootKey, keyName);
			}

			RegistryKey subKey = this.RootKey.OpenSubKey(subKeyPath);
			try
			{
				if(subKey == null)
					return false;

				return this.IsKeyExist(subKey, keyName);
			}
			finally
			{
				if(subKey != null)
					subKey.Close();
			}
		}

		protected virtual bool IsKeyExist(RegistryKey openedKey, string keyName)
		{
			// Both sides are upper-cased, so "Version" and "VERSION" count as the same value name.
			return openedKey.GetValueNames().Any(x => x.ToUpper() == keyName.ToUpper());
		}

		#endregion

		#region Subkey exist

		protected virtual bool IsSubKeyExist(string subkeyName, string subKeyPath = null)
		{
			if(String.IsNullOrEmpty(subKeyPath))
			{
				return this.IsSubKeyExist(this.RootKey, subkeyName);
			}

			RegistryKey subKey = this.RootKey.OpenSubKey(subKeyPath);
			try
			{
				if(subKey == null)
					return false;

				return this.IsSubKeyExist(subKey, subkeyName);
			}
			finally
			{
				if(subKey != null)
					subKey.Close();
			}
		}

		protected virtual bool IsSubKeyExist(RegistryKey openedKey, string subkeyName)
		{
			return openedKey.GetSubKeyNames().Any(x => x.ToUpper() == subkeyName.ToUpper());
		}

		#endregion

		/// <summary>
		/// Declared with new rather than override, so this tree text is produced only through a
		/// RegistryRootBase-typed reference; called through an object reference, the default
		/// ToString runs.
		/// </summary>
		public new string ToString()
		{
			return RegistryKeyEx.TreeView(this.RootKey);
		}
	}
}
