/*
 * Wraps registry access: each method opens a subkey under a given root, does one read, write or
 * delete, and disposes the opened key. Read methods return a fallback (a new T, or null) when the
 * subkey is absent, instead of throwing. Stored integer flags decide whether subkeys are opened
 * writable. RegistryStore calls the read methods with its own root key.
 */
using Microsoft.Win32;

namespace Licensing
{
    internal static class RegistryHelper
    {
        /// <summary>
        /// Starts from new T() and keeps it if the subkey is missing. If the subkey exists but the
        /// value does not, the result becomes default(T). With T as object, that gives a new
        /// object() in the first case and null in the second. The value is cast straight to T, so a
        /// type mismatch throws InvalidCastException.
        /// </summary>
        public static T GetString<T>(RegistryKey registryKey, string subKey, string key) where T : new()
        {
            T result = new T();
            using (RegistryKey registryKey2 = registryKey.OpenSubKey(subKey, (ResourceBytes.ReadInt32(572) != 0)))
            {
                if (registryKey2 != null)
                {
                    result = (T)(registryKey2.GetValue(key) ?? (object)default(T));
                }
            }
            return result;
        }

        public static string GetString(RegistryKey registryKey, string subKey, string key)
        {
            // Returns null only when the subkey exists but has no value by that name.
            object obj = RegistryHelper.GetString<object>(registryKey, subKey, key);
            if (obj != null)
            {
                return obj.ToString();
            }
            return null;
        }

        public static string[] GetSubKeyNames(RegistryKey registryKey, string subKey)
        {
            using (RegistryKey registryKey2 = registryKey.OpenSubKey(subKey, ResourceBytes.ReadInt32(576) != 0))
            {
                if (registryKey2 != null)
                {
                    return registryKey2.GetSubKeyNames();
                }
            }
            return null;
        }

        public static void SetValue<T>(RegistryKey registryKey, string subKey, string key, T data)
        {
            // CreateSubKey opens the subkey or creates it along with any missing levels. The
            // finally block disposes the handle even when SetValue throws.
            RegistryKey registryKey2 = registryKey.CreateSubKey(subKey);
            try
            {
                // The registry value kind is inferred from the runtime type of data.
                registryKey2.SetValue(key, data);
            }
            finally
            {
                if (registryKey2 != null)
                {
                    registryKey2.Dispose();
                }
            }
        }

        public static void DeleteSubKeyTree(RegistryKey registryKey, string subKey, string key)
        {
            using (RegistryKey registryKey2 = registryKey.OpenSubKey(subKey, (ResourceBytes.ReadInt32(580) != 0)))
            {
                if (registryKey2 == null)
                {
                    return;
                }
                // The child names are listed and scanned first, so a missing child is skipped
                // quietly instead of being passed to DeleteSubKeyTree. The loop's start and step
                // come from stored integers.
                string[] subKeyNames = registryKey2.GetSubKeyNames();
                for (int i = ResourceBytes.ReadInt32(584); i < subKeyNames.Length; i += ResourceBytes.ReadInt32(588))
                {
                    if (subKeyNames[i] == key)
                    {
                        // Removes the matching child and every key beneath it.
                        registryKey2.DeleteSubKeyTree(key);
                    }
                }
            }
        }

        public static string[] GetValueNames(RegistryKey registryKey, string subKey)
        {
            using (RegistryKey registryKey2 = registryKey.OpenSubKey(subKey, (ResourceBytes.ReadInt32(592) != 0)))
            {
                if (registryKey2 != null)
                {
                    return registryKey2.GetValueNames();
                }
            }
            return null;
        }
    }
}
