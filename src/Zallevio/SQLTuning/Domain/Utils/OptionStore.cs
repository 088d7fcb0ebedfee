namespace Zallevio.SQLTuning.Domain.Utils
{
    using Zallevio.Infrastructure.Interface;

    /// <summary>
    /// Where the test-run options are kept.
    /// </summary>
    public enum StorageProvider
    {
        Registry = 0,
    }

    /// <summary>
    /// The product's registry store, under the names the test-run helpers also call it by.
    /// </summary>
    public interface IOptionStore : IRegistryStore
    {
        object GetReadDataObject(string aKey, object aDefault, bool aCreateIfMissing);

        void WriteData(string aKey, object aValue);
    }

    /// <summary>
    /// Keeps the test-run options of the SQL-tuning module in the current user's registry, under the product's key.
    /// </summary>
    public class OptionStore : RegistryStore, IOptionStore
    {
        public OptionStore(StorageProvider aProvider)
            : base(false, "TestRun")
        {
        }

        object IOptionStore.GetReadDataObject(string aKey, object aDefault, bool aCreateIfMissing)
        {
            return GetValue(aKey, aDefault, aCreateIfMissing);
        }

        void IOptionStore.WriteData(string aKey, object aValue)
        {
            SetValue(aKey, aValue);
        }
    }
}
