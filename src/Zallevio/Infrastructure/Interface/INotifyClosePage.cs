/*
 * Lets a page report whether it can close, and then close.
 */
using System;

namespace Zallevio.Infrastructure.Interface
{
    public interface INotifyClosePage
    {
        #region Methods

        Boolean CanClose();
        void Close();

        #endregion Methods
    }

    
}
