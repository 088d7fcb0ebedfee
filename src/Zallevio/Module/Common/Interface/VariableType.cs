using System.ComponentModel;

namespace Zallevio.Module.Common.Interface
{
    /// <summary>
    /// Type of a bind variable; the description is the Oracle type (ALL_TAB_COLUMNS.DATA_TYPE / PL/SQL type).
    /// </summary>
    public enum VariableType
    {
        [Description("VARCHAR2")] VARCHAR2,
        [Description("NCHAR")] NCHAR,
        [Description("NUMBER")] NUMBER,
        [Description("DATE")] DATE,
        [Description("TIMESTAMP")] TIMESTAMP,
        [Description("ROWID")] ROWID,
        [Description("UROWID")] UROWID,
        [Description("MLSLABEL")] MLSLABEL,
        [Description("BOOLEAN")] BOOLEAN,
        [Description("BFILE")] BFILE,
        [Description("BINARY_DOUBLE")] BINARY_DOUBLE,
        [Description("INTERVAL YEAR(2) TO MONTH")] INTERVAL_YEAR_TO_MONTH,
        [Description("INTERVAL DAY(2) TO SECOND(6)")] INTERVAL_DAY_TO_SECOND,
        [Description("EVALUATION_CONTEXT")] EVALUATION_CONTEXT
    }
}
