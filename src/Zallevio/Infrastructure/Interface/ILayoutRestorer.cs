/*
 * A single-method contract for an object that restores a layout.
 */
namespace Zallevio.Infrastructure.Interface
{
    public interface ILayoutRestorer
    {
        void RestoreLayout();
    }
}
