using System.Collections.Generic;

namespace Zallevio.Interfaces
{
    public interface IApplicationInfo
    {
        string HelperUrl { get; }

        List<IModuleMap> ModuleMap { get; }

        string ReleaseNote { get; }
    }

    public interface IModuleMap
    {
        ProductModule Module { get; }

        int Order { get; }
    }
}
