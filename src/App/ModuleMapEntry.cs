namespace App
{
    using Zallevio.Interfaces;

    /// <summary>
    /// Pairs a module with its order. Both are fixed at construction.
    /// </summary>
    class ModuleMapEntry : IModuleMap
    {
        private readonly ProductModule _module;
        private readonly int _order;
        public ModuleMapEntry(ProductModule aProductModule, int aOrder)
        {
            this._module = aProductModule;
            this._order = aOrder;
        }

        public ProductModule Module
        {
            get { return this._module; }
        }

        public int Order
        {
            get { return this._order; }
        }
    }
}
