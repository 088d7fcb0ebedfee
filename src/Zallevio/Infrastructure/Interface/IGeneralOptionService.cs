/*
 * The option service for general options, which adds a way to save only the
 * check-privileges-when-connecting setting.
 */
namespace Zallevio.Infrastructure.Interface
{
    public interface IGeneralOptionService : IBaseOptionService<IGeneralOption>
    {
        #region Methods

        void SaveCheckPrivilegesWhenConnectOption(bool aCheckPrivilegesWhenConnect);

        #endregion Methods
    }
}
