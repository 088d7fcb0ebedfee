using Microsoft.Win32;
using Licensing;

namespace Zallevio.Infrastructure.Interface
{
    /// <summary>
    /// Reads and writes option values under the product's registry key (a sub key of it when given).
    /// </summary>
    public interface IRegistryStore
    {
        object GetValue(string aKeyName, object aDefaultValue, bool aCreateIfMissing);

        void SetValue(string aKeyName, object aValue);
    }

    /// <summary>
    /// The product's registry key, in HKEY_LOCAL_MACHINE or HKEY_CURRENT_USER.
    /// </summary>
    public class RegistryStore : RegistryRootBase, IRegistryStore
    {
        public const string ProductKeyPath = @"Software\Zallevio\SQLTuning";

        private readonly RegistryKey rootKey;
        private readonly string subKeyPath;

        public RegistryStore(bool aLocalMachine, string aSubKeyPath = null)
        {
            rootKey = (aLocalMachine ? Registry.LocalMachine : Registry.CurrentUser).CreateSubKey(ProductKeyPath);
            subKeyPath = aSubKeyPath;
        }

        protected override RegistryKey RootKey => rootKey;

        public object GetValue(string aKeyName, object aDefaultValue, bool aCreateIfMissing)
        {
            if (string.IsNullOrEmpty(subKeyPath))
            {
                return GetKeyValue(RootKey, aKeyName, aDefaultValue, aCreateIfMissing);
            }

            using (RegistryKey subKey = OpenKey(subKeyPath, aCreateIfMissing))
            {
                return subKey == null ? aDefaultValue : GetKeyValue(subKey, aKeyName, aDefaultValue, aCreateIfMissing);
            }
        }

        public void SetValue(string aKeyName, object aValue)
        {
            SetKeyValueInSubKey(aKeyName, aValue, subKeyPath);
        }
    }
}
