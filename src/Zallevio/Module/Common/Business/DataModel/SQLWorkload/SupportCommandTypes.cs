/*
 * Lists supported SQL command kinds, each tagged with Description text; UPSERT is described as
 * MERGE and BEGIN as PL/SQL EXECUTE.
 */
using System.ComponentModel;

namespace Zallevio.Module.Common.Business.DataModel.SQLWorkload
{
    public enum SupportCommandTypes
    {
        [Description("SELECT")]
        SELECT,

        [Description("INSERT")]
        INSERT,

        [Description("UPDATE")]
        UPDATE,

        [Description("DELETE")]
        DELETE,

        [Description("MERGE")]
        UPSERT,
        [Description("PL/SQL EXECUTE")]
        BEGIN,
    }
}
