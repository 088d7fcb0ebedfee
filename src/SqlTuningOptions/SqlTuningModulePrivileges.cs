/*
 * Exports, through MEF, the privilege service that tells BaseModulePrivileges which function
 * privileges the module needs. RequiredPrivileges builds the list every time it is called, taking
 * the module values from embedded integer data and every name and privilege from resource strings.
 */
namespace SqlTuningOptions
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using Zallevio.Infrastructure.Interface;
    using Zallevio.Interfaces;
    using Zallevio.Module.Common.Applications.DataModel;

    /// <summary>
    /// The privileges service for this module
    /// </summary>
    [Export(typeof(IModulePrivilegesService))]
    internal class SqlTuningModulePrivileges : BaseModulePrivileges, IModulePrivilegesService
    {
        /// <summary>
        /// Create an instance of the class
        /// </summary>
        [ImportingConstructor]
        internal SqlTuningModulePrivileges()
            : base()
        {
        }

        /// <summary>
        /// Build the list of needed privileges for this module
        /// </summary>
        protected override List<FunctionPrivileges> RequiredPrivileges()
        {
            // The first entry lists one string and seven object privileges that share their first
            // and third arguments and differ only in the second; the second entry lists no strings
            // and one object privilege. Because a new list is built on each call, a caller that
            // changes it leaves later results untouched.
            List<FunctionPrivileges> mFunction = new List<FunctionPrivileges>()
            {
                new FunctionPrivileges( (ProductModule)EmbeddedDataReader.ReadInt32(912), ResourceStringReader.ReadString(5987), new List<string>() { ResourceStringReader.ReadString(6086)}, new List<ObjectPrivilege>() {
                    new ObjectPrivilege( ResourceStringReader.ReadString(6111), ResourceStringReader.ReadString(6118), ResourceStringReader.ReadString(6143)),
                    new ObjectPrivilege( ResourceStringReader.ReadString(6111), ResourceStringReader.ReadString(6156), ResourceStringReader.ReadString(6143)),
                    new ObjectPrivilege( ResourceStringReader.ReadString(6111), ResourceStringReader.ReadString(6175), ResourceStringReader.ReadString(6143)),
                    new ObjectPrivilege( ResourceStringReader.ReadString(6111), ResourceStringReader.ReadString(6198), ResourceStringReader.ReadString(6143)),
                    new ObjectPrivilege( ResourceStringReader.ReadString(6111), ResourceStringReader.ReadString(6211), ResourceStringReader.ReadString(6143)),
                    new ObjectPrivilege( ResourceStringReader.ReadString(6111), ResourceStringReader.ReadString(6234), ResourceStringReader.ReadString(6143)),
                    new ObjectPrivilege( ResourceStringReader.ReadString(6111), ResourceStringReader.ReadString(6255), ResourceStringReader.ReadString(6143))
                } )
                , new FunctionPrivileges( (ProductModule)EmbeddedDataReader.ReadInt32(916), ResourceStringReader.ReadString(6276), new List<string>() { }, new List<ObjectPrivilege>() {
                    new ObjectPrivilege( ResourceStringReader.ReadString(6111), ResourceStringReader.ReadString(6323), ResourceStringReader.ReadString(6356))
                })
            };

            // Always holds exactly the two entries built above.
            return mFunction;
        }
    }
}
