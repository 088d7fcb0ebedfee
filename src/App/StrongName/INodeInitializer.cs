namespace App.StrongName
{
    using Zallevio.Infrastructure.Interface;

    internal interface INodeInitializer
    {
        void Initialize(IBaseNavigationNodeData data);
    }
}
