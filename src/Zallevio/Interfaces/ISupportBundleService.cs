namespace Zallevio.Interfaces
{
    public interface ISupportBundleService
    {
        void ShowSupportBundle(object aOwner);
    }
}
