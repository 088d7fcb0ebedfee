namespace Zallevio.SQLTuning.Domain.Utils
{
    using Microsoft.Win32;

    /// <summary>
    /// Where the test-run options are kept.
    /// </summary>
    public enum StorageProvider
    {
        Registry = 0,
    }

    public interface IOptionStore
    {
        object GetValue(string aKey, object aDefault, bool aCreateIfMissing);

        object GetReadDataObject(string aKey, object aDefault, bool aCreateIfMissing);

        void SetValue(string aKey, object aValue);

        void WriteData(string aKey, object aValue);
    }

    /// <summary>
    /// Keeps the test-run options of the SQL-tuning module in the current user's registry.
    /// </summary>
    public class OptionStore : IOptionStore
    {
        internal const string KeyPath = @"Software\Zallevio\SQLTuning\TestRun";

        private readonly StorageProvider FProvider;

        public OptionStore(StorageProvider aProvider)
        {
            FProvider = aProvider;
        }

        object IOptionStore.GetValue(string aKey, object aDefault, bool aCreateIfMissing)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                var value = key.GetValue(aKey);
                if (value == null && aCreateIfMissing && aDefault != null)
                {
                    key.SetValue(aKey, aDefault.ToString());
                    value = aDefault.ToString();
                }
                return value;
            }
        }

        object IOptionStore.GetReadDataObject(string aKey, object aDefault, bool aCreateIfMissing)
        {
            return ((IOptionStore)this).GetValue(aKey, aDefault, aCreateIfMissing);
        }

        void IOptionStore.SetValue(string aKey, object aValue)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue(aKey, aValue.ToString());
            }
        }

        void IOptionStore.WriteData(string aKey, object aValue)
        {
            ((IOptionStore)this).SetValue(aKey, aValue);
        }
    }
}
