/*
 * Reads the privileges of the connection's user from an Oracle database when the object is
 * constructed. It builds two lists: the names of the user's system privileges, and object
 * privileges tied to objects that user owns. Each list is loaded through its own short-lived
 * session. The properties return those lists and never reload them.
 */
using System.Collections.Generic;
using System.Linq;
using EmbeddedResources;
using Zallevio.Common.Business;
using Zallevio.Connection.Oracle;
using Zallevio.DatabaseFeatureWrapper.Oracle;
using Zallevio.Infrastructure.Interface;
using Oracle.ManagedDataAccess.Client;

namespace Zallevio.Infrastructure.Business.Privileges
{
    /*
     * 
     * Class für die Behandlung von Rechten von Database Objekten 
     * welche durch den User besitz sind
     * 
     * */
    public class UserOwnedPrivileges
    {
        /// <summary>
        /// Supplies the connection for both sessions; its User value also filters the object
        /// privilege query.
        /// </summary>
        private ConnectionProfile EditorConnectNode = null;
        private List<string> mSystemPrivileges = null;

        /// <see cref="SelectObjectPrivileges"/>
        private List<ObjectPrivilege> mSelectObjectPrivileges = null;
        
        /// <summary>
        /// Both lists are filled here, one after the other, so construction costs two database
        /// sessions and the properties are ready as soon as the constructor returns.
        /// </summary>
        public UserOwnedPrivileges(ConnectionProfile aConnectNode)
        {
            EditorConnectNode = aConnectNode;
            InitSystemPrivileges();
            InitSelectObjectPrivileges();
        }

        public List<string> SystemPrivileges
        {
            // Returns the same list instance on every call, so a caller that changes it changes
            // what every other caller sees.
            get { return mSystemPrivileges; }
        }
        private void InitSystemPrivileges()
        {
            mSystemPrivileges = new List<string>();
            using (DatabaseSession access = new DatabaseSession(EditorConnectNode))
            {
                access.OpenSession();   
                // If the reader is null or has no rows, the list stays empty rather than null.
                OracleDataReader reader = access.Select(QueryCollection.CommandList[(int) Query.UserSystemPrivileges]);
                if (reader != null)
                {
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            // The column is read by an ordinal from the UserPrivileges enum, so
                            // that enum must match the query's column order.
                            string privilegeName = reader.GetString((int) UserPrivileges.PrivilegeName);
                            mSystemPrivileges.Add(privilegeName);
                        }
                    }
                }
                reader?.Close();
            }
        }

        public List<ObjectPrivilege> SelectObjectPrivileges
        {
            get { return mSelectObjectPrivileges; }
        }
        private void InitSelectObjectPrivileges()
        {
            mSelectObjectPrivileges = new List<ObjectPrivilege>();
            using (DatabaseSession access = new DatabaseSession(EditorConnectNode))
            {
                access.OpenSession();   
                OracleParameter param = new OracleParameter(DatabaseSession.PaGrantee, OracleDbType.Varchar2, System.Data.ParameterDirection.Input);
                // Oracle stores unquoted user names in upper case, so a profile user "scott" must
                // be passed as "SCOTT" to match.
                param.Value = EditorConnectNode.User.ToUpperInvariant();

                OracleParameter[] parameters = new OracleParameter[1] { param };
                OracleDataReader reader = access.Select(QueryCollection.CommandList[(int)Query.PrivilegesCloseUpdatableSelectListOwner], parameters);
                if (reader != null)
                {
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            // Each row becomes one entry built from its grantor, table name and
                            // privilege columns, read by enum ordinal.
                            ObjectPrivilege newRight = new ObjectPrivilege(reader.GetString((int)ObjectPrivileges.Grantor), reader.GetString((int)ObjectPrivileges.TableName), reader.GetString((int)ObjectPrivileges.Privilege));
                            mSelectObjectPrivileges.Add(newRight);
                        }
                    }
                }
                reader?.Close();
            }
        }
    }
}
