/*
 * Size units from NULL at 0; TB is an alias of T at 5, and EB is 6.
 */
using System;

namespace Zallevio.Common.Business
{
    public enum SizeUnit
    {
        NULL,
        /// <summary>
        /// Byte
        /// </summary>
        B,
        KB,
        M,
        G,
        T,
        TB = T,
        EB
    }
}
