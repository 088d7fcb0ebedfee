using System.Collections.Generic;

namespace Zallevio.Infrastructure.Business.Privileges
{
    /// <summary>The privilege queries, indexed by <see cref="Query"/>.</summary>
    public enum Query
    {
        UserSystemPrivileges,
        PrivilegesCloseUpdatableSelectListOwner
    }

    /// <summary>Columns of the system-privilege query.</summary>
    public enum UserPrivileges
    {
        PrivilegeName
    }

    /// <summary>Columns of the object-privilege query.</summary>
    public enum ObjectPrivileges
    {
        TableName,
        Grantor,
        Privilege
    }

    public static class QueryCollection
    {
        public static readonly IReadOnlyList<string> CommandList = new[]
        {
            // the system privileges the session holds, directly or through roles
            "SELECT PRIVILEGE FROM SESSION_PRIVS",
            // the object privileges the session holds: granted to the user (bound by DatabaseSession.PaGrantee), to PUBLIC
            // or to an enabled role
            "SELECT TABLE_NAME, GRANTOR, PRIVILEGE FROM ALL_TAB_PRIVS WHERE GRANTEE IN (:" + DatabaseSession.PaGrantee
                + ", 'PUBLIC') OR GRANTEE IN (SELECT ROLE FROM SESSION_ROLES)"
        };
    }
}
