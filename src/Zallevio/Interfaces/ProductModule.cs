namespace Zallevio.Interfaces
{
    /// <summary>
    /// The modules of the product.
    /// </summary>
    public enum ProductModule
    {
        SQLTuning,
        SQLTUNING = SQLTuning
    }
}
