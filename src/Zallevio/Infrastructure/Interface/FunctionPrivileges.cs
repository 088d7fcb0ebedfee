using System.Collections.Generic;
using Zallevio.Interfaces;

namespace Zallevio.Infrastructure.Interface
{
    /// <summary>
    /// The system and object privileges that one function of a module needs.
    /// </summary>
    public class FunctionPrivileges
    {
        public FunctionPrivileges(ProductModule aModule, string aFunctionName, List<string> aSystemPrivileges, List<ObjectPrivilege> aObjectPrivileges)
        {
            Module = aModule;
            FunctionName = aFunctionName;
            SystemPrivileges = aSystemPrivileges;
            ObjectPrivileges = aObjectPrivileges;
        }

        public ProductModule Module { get; private set; }

        public string FunctionName { get; private set; }

        public List<string> SystemPrivileges { get; private set; }

        public List<ObjectPrivilege> ObjectPrivileges { get; private set; }
    }
}
