/*
 * Serializable product kinds; Default is an alias of Product, value 2.
 */
using System;

namespace Zallevio.Common.Business.License
{
    [Serializable]
    public enum ProductType
    {
        Beta,
        Trial,
        Product,
        Default = Product
    }
}
