/*
 * A single-method contract for an object that can restore its layout.
 */
namespace Zallevio.Infrastructure.Interface
{
    public interface IRestoreLayout
    {
        #region Methods

        void RestoreLayout();

        #endregion Methods
    }
}
