using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Oracle.ManagedDataAccess.Client;
using OracleDataAccess;
using Zallevio.Connection.Oracle;
using Zallevio.ConnectionManager.Interfaces;

/// <summary>
/// A database session over the Oracle client: the calls the business parts make (plans, dictionary,
/// privileges, test runs), on top of <see cref="OracleSession2"/>.
/// </summary>
public class DatabaseSession : OracleSession2
{
    /// <summary>Name of the grantee parameter of the privilege queries.</summary>
    public static readonly string PaGrantee = "grantee";

    /// <summary>Oracle-maintained schemas, quoted for an IN (...) list.</summary>
    public static readonly string ExcludedSchemaList = "'SYS','SYSTEM','OUTLN','DBSNMP','XDB','MDSYS','CTXSYS','ORDSYS','ORDDATA','WMSYS','OLAPSYS','EXFSYS','APPQOSSYS','AUDSYS','LBACSYS','DVSYS','GSMADMIN_INTERNAL','OJVMSYS','SI_INFORMTN_SCHEMA','SYSMAN','ANONYMOUS','ORACLE_OCM','DBSFWUSER','REMOTE_SCHEDULER_AGENT','SYSBACKUP','SYSDG','SYSKM','SYSRAC','XS$NULL'";

    private readonly string originalSchema;
    private readonly List<string> objectNames = new List<string>();

    public DatabaseSession(ConnectionProfile profile) : base(profile)
    {
        originalSchema = UserName;
    }

    /// <summary>The schema the session started in (the login user).</summary>
    public string OriginalSchema => originalSchema;

    public string DefaultSchema => originalSchema;

    /// <summary>Schema of the test-run work tables.</summary>
    public string TestRunName => originalSchema;

    /// <summary>Set when the in-memory segment status need not be polled any more.</summary>
    public bool Immogo_Term_Ins_SEG_Stt { get; set; }

    /// <summary>Object names that statements of this session touched.</summary>
    public List<string> ObjectNames => objectNames;

    public bool IsOracle12c => new DatabaseVersion(GetConnection().ServerVersion).Major >= 12;

    /// <summary>dbms_xplan's ADVANCED format exists from Oracle 11.1.</summary>
    public bool IsAllow_ADVANCED => !IsLegacyServerVersion;

    public void OpenSession()
    {
        GetConnection();
    }

    public void SwitchExplainTableTransaction(string schema)
    {
        if (!string.IsNullOrEmpty(schema))
        {
            SetCurrentSchema(schema);
        }
    }

    public void AddObjectNames(List<string> names)
    {
        objectNames.AddRange(names);
    }

    public OracleDataReader Select(string sql, params OracleParameter[] parameters)
    {
        return ExecuteReader(sql, parameters);
    }

    public DataSet GetDataSet(string sql, OracleParameter[] parameters = null)
    {
        return Query(sql, parameters);
    }

    public DataSet ExecuteDataSet(string sql, OracleParameter[] parameters)
    {
        return Query(sql, parameters);
    }

    public object ExecuteScalar(string sql, CommandType commandType)
    {
        return GetScalar(sql);
    }

    public object ExecuteScalar(string sql, bool fetchLong)
    {
        return GetScalar(sql, fetchLong ? -1 : 0);
    }

    /// <summary>First column of the first row; LONG columns (view texts) are fetched whole.</summary>
    public object ExecuteScalar(string sql, OracleParameter[] parameters, int timeout = 0)
    {
        return GetScalar(sql, parameters, -1);
    }

    public void ExecuteNonQuery(List<string> statements)
    {
        ExecuteTransaction(statements);
    }

    /// <summary>Runs a statement whose output parameters carry its run statistics.</summary>
    public int ExecuteWithStatistics(CancellationToken token, string sql, OracleParameter[] parameters)
    {
        return ExecuteNonQuery(token, sql, parameters);
    }

    public void SetTableStatistics(string schema, string tableName)
    {
        ExecuteNonQuery("BEGIN DBMS_STATS.GATHER_TABLE_STATS(:1, :2); END;", new[]
        {
            new OracleParameter("ownname", OracleDbType.Varchar2, schema, ParameterDirection.Input),
            new OracleParameter("tabname", OracleDbType.Varchar2, tableName, ParameterDirection.Input)
        });
    }
}
