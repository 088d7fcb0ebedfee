/*
 * Reads registry data under RootKey, addressing entries by a key path plus a value or subkey name.
 */
namespace Licensing
{
    public interface IRegistryStore
    {
        Microsoft.Win32.RegistryKey RootKey { get; }
        /// <summary>
        /// T must have a parameterless constructor, which lets an instance be created.
        /// </summary>
        T GetOrCreate<T>(string keyPath, string name) where T : new();
        string GetValue(string keyPath, string name);
        string[] GetSubKeyNames(string keyPath);
        string[] GetValueNames(string keyPath);
        bool HasValue(string keyPath, string name);
        bool HasSubKey(string keyPath, string name);
    }
}
