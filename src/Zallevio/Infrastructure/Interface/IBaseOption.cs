/*
 * An option set with change notification that reports whether it is filled and enabled, and can
 * reset itself to defaults.
 */
using System.ComponentModel;

namespace Zallevio.Infrastructure.Interface
{
    public interface IBaseOption : INotifyPropertyChanged
    {
        bool IsFullFilled { get; }
        bool IsEnable { get; }
        void ResetDefault();
    }
}
