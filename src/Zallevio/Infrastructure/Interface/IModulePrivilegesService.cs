/*
 * Lists the system and object privileges a module needs, and checks a user against given
 * privileges.
 */
using System.Collections.Generic;

namespace Zallevio.Infrastructure.Interface
{
    public interface IModulePrivilegesService
    {
        #region Properties

        List<string> RequiredSystemPrivileges { get; }
        List<ObjectPrivilege> RequiredObjectPrivileges { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Results come back only through the two out lists: the missing privileges grouped by
        /// function, and the grant script as strings.
        /// </summary>
        void CheckPrivileges(string aUserName, List<ObjectPrivilege> aSelectObjectPrivileges, List<string> aSystemPrivileges, 
            out List<FunctionPrivileges> aMissingPrivileges, out List<string> aGrantScript);

        #endregion Methods
    }
}
