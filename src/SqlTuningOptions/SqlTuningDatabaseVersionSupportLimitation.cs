using System.ComponentModel.Composition;

using Zallevio.ConnectionManager.Interfaces;

namespace SqlTuningOptions
{
  /// <summary>
  /// The lowest Oracle version the SQL tuning module works with: it reads plans by SQL_ID from V$SQL_PLAN and
  /// through DBMS_XPLAN.DISPLAY_CURSOR, both from Oracle 10g. The connection manager refuses older servers.
  /// </summary>
  [Export(typeof(IDatabaseVersionSupportLimitation))]
  internal class SqlTuningDatabaseVersionSupportLimitation : IDatabaseVersionSupportLimitation
  {
    public DatabaseVersion SupportedMinimumDatabaseVersion
    {
      get { return new DatabaseVersion("10"); }
    }
  }
}
