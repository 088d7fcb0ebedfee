/*
 * Wraps one registry root key and forwards reads to RegistryHelper using that root. It adds two
 * membership checks over listed subkey names or value names. Each check lists the names once and
 * scans them for an exact match. The results for a missing subkey, a match and no match are each
 * read from stored integers. The root is set in the constructor and is not disposed here.
 */
using Microsoft.Win32;

namespace Licensing
{
    internal class RegistryStore : IRegistryStore
    {
        /// <summary>
        /// Public field behind RootKey. Callers can replace it directly, and every method reads it.
        /// </summary>
        public RegistryKey RootKey2;

        public RegistryKey RootKey
        {
            get
            {
                return this.RootKey2;
            }
        }

        public RegistryStore(RegistryKey registryKey)
        {
            this.RootKey2 = registryKey;
        }

        public string[] GetSubKeyNames(string subKey)
        {
            return RegistryHelper.GetSubKeyNames(this.RootKey2, subKey);
        }

        public bool HasValue(string subKey, string key)
        {
            // Despite its name, this method compares key against the subkey names under subKey,
            // not against value names.
            string[] array = this.GetSubKeyNames(subKey);
            if (array == null)
            {
                return (ResourceBytes.ReadInt32(596) != 0);
            }
            for (int i = ResourceBytes.ReadInt32(600); i < array.Length; i += ResourceBytes.ReadInt32(608))
            {
                // String == compares ordinally, so names that differ only in case do not match.
                if (array[i] == key)
                {
                    return (ResourceBytes.ReadInt32(604) != 0);
                }
            }
            return (ResourceBytes.ReadInt32(612) != 0);
        }

        public string[] GetValueNames(string subKey)
        {
            return RegistryHelper.GetValueNames(this.RootKey2, subKey);
        }

        public bool HasSubKey(string subKey, string valueName)
        {
            // Compares valueName against the value names under subKey, not against subkey names.
            string[] array = this.GetValueNames(subKey);
            if (array == null)
            {
                return (ResourceBytes.ReadInt32(616) != 0);
            }
            for (int i = ResourceBytes.ReadInt32(620); i < array.Length; i += ResourceBytes.ReadInt32(628))
            {
                if (array[i] == valueName)
                {
                    return (ResourceBytes.ReadInt32(624) != 0);
                }
            }
            return (ResourceBytes.ReadInt32(632) != 0);
        }

        public T GetOrCreate<T>(string subKey, string key) where T : new()
        {
            // Returns new T() when subKey is missing, and default(T) when the subkey exists but
            // the value does not.
            return RegistryHelper.GetString<T>(this.RootKey2, subKey, key);
        }

        public string GetValue(string subKey, string key)
        {
            return RegistryHelper.GetString(this.RootKey2, subKey, key);
        }
    }
}
