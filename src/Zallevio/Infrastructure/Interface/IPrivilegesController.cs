/*
 * Checks a connection profile against the product's privileges. It shows missing privileges either
 * for the whole product or from a given list with its grant script, optionally offering a
 * show-next-time choice.
 */
using Zallevio.Connection.Oracle;
using System.Collections.Generic;

namespace Zallevio.Infrastructure.Interface
{
    public interface IPrivilegesController
    {
        bool CheckProductPrivileges(ConnectionProfile aConnection);

        void ShowProductMissingPrivileges(ConnectionProfile aConnection, bool aIsShowNextTimeOptionVisible);

        void ShowMissingPrivileges(ConnectionProfile aConnection, List<FunctionPrivileges> aMissingPrivileges, List<string> aGrantScript, 
            bool aIsShowNextTimeOptionVisible);
    }
}
