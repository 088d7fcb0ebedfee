/*
 * Produces Oracle execution plans for a SQL statement, either as estimates built with EXPLAIN PLAN
 * or as actual plans read from the cursor cache. For an estimate, the public GetEstimatePlan
 * overloads pass callbacks to a private worker. The worker writes the plan into a plan table under
 * a fresh STATEMENT_ID, then reads back dbms_xplan text and/or the raw plan rows for that id.
 * GetActualPlan reads the same two forms by SQL_ID from dbms_xplan.display_cursor and V$SQL_PLAN.
 * Both row paths go through GetPlanStepListFromDB and ReadPlanStep, which map columns by name.
 * GetPlanTableFullName picks the plan table, CreatePlanTable creates one, and CleanPlanTable
 * empties it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using Zallevio.Infrastructure.Interface;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.Connection.Oracle;
using System.Threading;
using EmbeddedResources;

namespace Zallevio.Infrastructure.Business
{
    /// <summary>
    /// Класс вспомогательных методов
    /// предназначен для использования
    /// при исполнении плана
    /// </summary>
    public static class OraclePlanHelper
    {
        /// <summary>
        /// Для каждой БД данных пользователя должна быть создана уникальная таблица
        /// для хранения планов выполнения.Имя любо пользователя можно задать
        /// через интерфейс, в этом случае будет использоаться указанное значение.
        /// Если пользователь не укказал свое имя таблицы, будет использоваться имя таблицы
        /// назначенное по умолчанию
        /// </summary>
        public static readonly string ZALLEVIO_PLAN_TABLE = "TOSSKAPLANTABLE";

        /// <summary>
        /// Создание таблицы для хранения плана
        /// </summary>
        public static void CreatePlanTable(DatabaseSession aHelper, string aOwner, string aTableName)
        {
            // Owner and table name are filled in by string.Format below. Every column here has a
            // matching name branch in ReadPlanStep, so rows read from a table made this way fill a
            // PlanStep completely.
            string aCreatePlanTableScript = "CREATE TABLE {0}.{1}\n(  \n\tSTATEMENT_ID VARCHAR2(30) ,\n\tPLAN_ID NUMBER,\n\tTIMESTAMP DATE,\n\tREMARKS VARCHAR2(4000),   \n\tOPERATION VARCHAR2(30) ,   \n\tOPTIONS VARCHAR2(255) ,   \n\tOBJECT_NODE VARCHAR2(128) ,    \n\tOBJECT_OWNER VARCHAR2(30) ,   \n\tOBJECT_NAME VARCHAR2(30) ,    \n\tOBJECT_ALIAS VARCHAR2(65) ,   \n\tOBJECT_INSTANCE NUMBER(38) ,   \n\tOBJECT_TYPE VARCHAR2(30) ,    \n\tOPTIMIZER VARCHAR2(255) ,   \n\tSEARCH_COLUMNS NUMBER(38) ,    \n\tID NUMBER(38) ,   \n\tPARENT_ID NUMBER(38) ,   \n\tDEPTH NUMBER(38) ,   \n\tPOSITION NUMBER(38) ,    \n\tCOST NUMBER(38) ,   \n\tCARDINALITY NUMBER(38) ,   \n\tBYTES NUMBER(38) ,    \n\tOTHER_TAG VARCHAR2(255) ,   \n\tPARTITION_START VARCHAR2(255) ,   \n\tPARTITION_STOP VARCHAR2(255) ,   \n\tPARTITION_ID NUMBER(38) ,   \n\tOTHER long ,   \n\tOTHER_XML CLOB, \nDISTRIBUTION VARCHAR2(30), CPU_COST NUMBER, IO_COST NUMBER, TEMP_SPACE NUMBER, ACCESS_PREDICATES VARCHAR2(4000), FILTER_PREDICATES VARCHAR2(4000), PROJECTION VARCHAR2(4000), TIME NUMBER, QBLOCK_NAME  VARCHAR2(30)\n)";

            string aScript = string.Format(aCreatePlanTableScript, aOwner, aTableName);
            int aRinpactedRows = aHelper.ExecuteNonQuery(aScript);

        }

        /// <summary>
        /// Возвращает полное имя таблицы (включая схему владельца) в соответствии с входными параметрами
        /// </summary>
        /// <exception cref="System.Exception">Не укомплектованные входные параметры приводит к запрету построение/отображения плана</exception>
        public static string GetPlanTableFullName(string aLoginUser, PlanTableType aPlanTableType, string aUserSpecifiedPlanTableOwner, string aUserSpecifiedPlanTableName)
        {
            // This runs before the switch, so a null aLoginUser throws even when the Default case
            // would not use it.
            string aUseLoginUser = aLoginUser.ToUpperInvariant();
            switch (aPlanTableType)
            {
                // Returns the unqualified name, which Oracle resolves through the session's own
                // name lookup rather than a fixed schema.
                case PlanTableType.Default:
                    return "PLAN_TABLE";

                case PlanTableType.UserSpecied:
                    // Both parts are upper-cased, e.g. owner "hr" and name "plans" give
                    // "HR.PLANS".
                    return string.Format("{0}.{1}", aUserSpecifiedPlanTableOwner.ToUpper(), aUserSpecifiedPlanTableName.ToUpper());

                case PlanTableType.Zallevio:
                    // For example, login "scott" gives "SCOTT.TOSSKAPLANTABLE".
                    return string.Format("{0}.{1}", aUseLoginUser, ZALLEVIO_PLAN_TABLE);

                default:
                    throw new System.Exception("Невозможно определить имя таблицы");
            }
        }

        /// <summary>
        /// Tree-only variant: it passes no text callback, so no dbms_xplan query runs. treePlan
        /// stays null if the token was cancelled after EXPLAIN PLAN or if no plan rows came back.
        /// </summary>
        public static void GetEstimatePlan(DatabaseSession aHelper, string aPlanTable, string aSQLText, string aParsingSchema, out IEnumerable<PlanStep> treePlan, CancellationTokenSource aCancellationToken = null)
        {
            IEnumerable<PlanStep> aTreePlan = null;

            // The worker hands its result to this callback, and the lambda captures it into a
            // local so it can be copied to the out parameter afterwards.
            Action<IEnumerable<PlanStep>> aRunFlatPlan = planSteps => { aTreePlan = planSteps; };

            GetEstimatePlan(aCancellationToken, aHelper, aPlanTable, aSQLText, aParsingSchema, null, aRunFlatPlan);

            treePlan = aTreePlan;
        }

        /// <summary>
        /// Same as the tree-only variant but also collects the formatted text. Both outputs stay
        /// null when cancellation is seen after EXPLAIN PLAN.
        /// </summary>
        public static void GetEstimatePlan(DatabaseSession aHelper, string aPlanTable, string aSQLText, string aParsingSchema, out string textPlan, out IEnumerable<PlanStep> treePlan, CancellationTokenSource aCancellationToken = null)
        {
            IEnumerable<PlanStep> aTreePlan = null;
            string aTextPlan = null;

            Action<string> aRunFlatPlanString = planText => { aTextPlan = planText; };

            Action<IEnumerable<PlanStep>> aRunFlatPlan = planSteps => { aTreePlan = planSteps; };

            GetEstimatePlan(aCancellationToken,
                                  aHelper,
                                  aPlanTable,
                                  aSQLText,
                                  aParsingSchema,
                                  aRunFlatPlanString,
                                  aRunFlatPlan);

            textPlan = aTextPlan;
            treePlan = aTreePlan;
        }

        /// <summary>
        /// Runs EXPLAIN PLAN first, because both reads filter on the STATEMENT_ID it returns. Each
        /// read runs only if its callback is non-null.
        /// </summary>
        private static void GetEstimatePlan(CancellationTokenSource aCancellationToken,
                                               DatabaseSession aHelper,
                                               string aPlanTable,
                                               string aSQLText,
                                               string aParsingSchema,
                                               Action<string> aRunFlatPlanString,
                                               Action<IEnumerable<PlanStep>> aRunFlatPlanStepAction)
        {

            var aCheckedToken = aCancellationToken != null ? aCancellationToken.Token : CancellationToken.None;

            string aLocalStatementId = GetExplainPlan(aCheckedToken, aHelper, aPlanTable, aSQLText, aParsingSchema);

            // The token is checked only once, after EXPLAIN PLAN. The reads that follow run to
            // completion, and a null source skips the check entirely.
            if (aCheckedToken != CancellationToken.None)
            {
                if (aCheckedToken.IsCancellationRequested)
                {
                    // Returning here leaves both callbacks uncalled, so the public callers return
                    // null outputs.
                    return;
                }
            }

            if (aRunFlatPlanString != null)
            {
                string aTextPlanStep = GetTextPlanFromDB(aHelper, aLocalStatementId, aPlanTable);
                aRunFlatPlanString(aTextPlanStep);
            }

            if (aRunFlatPlanStepAction != null)
            {
                // The plan table name is inlined, while the statement id is bound. SELECT * gives
                // ReadPlanStep every column it knows.
                string aLocalSQLCall = String.Format("SELECT * FROM {0} WHERE STATEMENT_ID = :1", aPlanTable);

                IEnumerable<PlanStep> aTreePlanStep = GetPlanStepListFromDB(aHelper, aLocalSQLCall, aLocalStatementId);
                aRunFlatPlanStepAction(aTreePlanStep);
            }
        }

        /// <summary>
        /// Reads the plan of an already executed cursor by SQL_ID. Unlike the estimate path,
        /// nothing is written to a plan table.
        /// </summary>
        public static void GetActualPlan(DatabaseSession helper, string aSQLID, out string textPlan, out IEnumerable<PlanStep> steps)
        {
            textPlan = GetTextPlanFromMemory(helper, aSQLID);


            string allow_ADVANCED = String.Empty;

            if (helper.IsAllow_ADVANCED)
            {
                allow_ADVANCED = ",+ADVANCED";
            }

            // Only child cursor 0 is read, so other child cursors of the same SQL_ID are not
            // returned as rows.
            string planCondition = "SELECT * FROM V$SQL_PLAN WHERE SQL_ID = :1 AND CHILD_NUMBER = 0";

            steps = GetPlanStepListFromDB(helper, planCondition, aSQLID);
        }

        /// <summary>
        /// Default goes through TruncatePlanTable, while Zallevio and UserSpecied go through
        /// DeleteFromPlanTable. Any other enum value does nothing.
        /// </summary>
        public static void CleanPlanTable(DatabaseSession helper, PlanTableType aPlanTableType, string aFullTableName)
        {
            switch (aPlanTableType)
            {
                case PlanTableType.Default:
                    PlanTableCleaner.TruncatePlanTable(helper, aFullTableName);
                    break;
                case PlanTableType.Zallevio:
                    PlanTableCleaner.DeleteFromPlanTable(helper, aFullTableName);
                    break;

                case PlanTableType.UserSpecied:
                    PlanTableCleaner.DeleteFromPlanTable(helper, aFullTableName);
                    break;

                default:
                    break;
            }
        }

        private static string GetTextPlanFromDB(DatabaseSession aHelper, string aStatementId, string aPlanTable)
        {
            // The table name sits inside a quoted literal for dbms_xplan.display, while the
            // statement id is bound as the second argument.
            string aLocalSQlText = String.Format(@"SELECT * FROM table(dbms_xplan.display('{0}', :1))", aPlanTable);

            return GetTextPlanFromDBInternal(aHelper, aLocalSQlText, aStatementId);
        }
        /// <summary>
        /// Получение плана выполнения запроса в текстовом формате
        /// </summary>
        /// <param name="aId">Id промежутка времени. Например, SQL_ID для получения фактического плана
        ///                                                      statement_id для получения гипотетического плана исполнения запроса</param>
        private static string GetTextPlanFromMemory(DatabaseSession aHelper, string aId)
        {
            // Only the SQL_ID is passed, so the child number and format are left to dbms_xplan's
            // defaults.
            string aLocalSQlText = @"SELECT * FROM table(dbms_xplan.display_cursor(:1))";

            return GetTextPlanFromDBInternal(aHelper, aLocalSQlText, aId);
        }

        /// <summary>
        /// Shared by both text paths. It binds aId as the single Varchar2 input and returns null
        /// when the reader is missing, closed or empty. Otherwise it joins the first column of
        /// every row with line breaks.
        /// </summary>
        private static string GetTextPlanFromDBInternal(DatabaseSession aHelper, string aTabletPlanString, string aId)
        {
            OracleParameter p0 = new OracleParameter("RET_PARAM_0",
                                                     OracleDbType.Varchar2,
                                                     ParameterDirection.Input
                                                     );
            p0.Value = aId;

            OracleParameter[] aExecParams = new OracleParameter[]
           {
                p0
           };

            using (var dr = aHelper.ExecuteReader(aTabletPlanString, aExecParams))
            {
                if (dr == null || dr.IsClosed || !dr.HasRows)
                {
                    return null;
                }

                StringBuilder aStringBuilder = new StringBuilder();

                while (dr.Read())
                {
                    // dbms_xplan returns one output line per row in its first column, so appending
                    // each row rebuilds the printed plan.
                    aStringBuilder.AppendLine(dr.GetString(0));
                }

                dr.Close();

                return aStringBuilder.ToString();
            }
        }

        /// <summary>
        /// Построение гипотетического плана в указанной таблице плана
        /// </summary>
        /// <returns>STATEMENT_ID построенного плана</returns>
        private static string GetExplainPlan(CancellationToken aCheckedToken, DatabaseSession aHelper, string aPlanTable, string aSQLText, string aParsingSchema)
        {
            // The session is switched to the parsing schema so unqualified names in aSQLText
            // resolve there. The finally block switches back even if EXPLAIN PLAN fails.
            aHelper.SwitchExplainTableTransaction(aParsingSchema);
            try
            {
                // The id is the current local time as an OLE Automation date number, formatted
                // with the current culture. For example, noon on some day ends in ".5".
                string aLocalStatementID = DateTime.Now.ToOADate().ToString();

                // Single quotes are doubled because the SQL is embedded in a PL/SQL string literal
                // below. For example, name = 'x' becomes name = ''x''.
                string aEscapedSQLText = aSQLText == null ? null : aSQLText.Replace("'", "''");

                // The concatenation yields the dynamic statement EXPLAIN PLAN SET STATEMENT_ID =
                // '<id>' INTO <table> FOR <sql>, which is passed to EXECUTE IMMEDIATE.
                string aLocalSQLCall = String.Format("BEGIN EXECUTE IMMEDIATE 'EXPLAIN PLAN SET STATEMENT_ID = '''||'{0}'||''' INTO '||'{1}'||' FOR '||'{2}'; END;", aLocalStatementID, aPlanTable, aEscapedSQLText);
                // This overload takes the token and no bind parameters.
                int RetVal = aHelper.ExecuteNonQuery(aCheckedToken, aLocalSQLCall, null);

                // The caller needs this id to find the rows just written, since the plan table can
                // hold other statements' plans.
                return aLocalStatementID;
            }
            finally
            {
                aHelper.SwitchExplainTableTransaction(aHelper.DefaultSchema);
            }
        }

        /// <summary>
        /// Used for both plan-table rows and V$SQL_PLAN rows. aId is bound as the query's only
        /// parameter, and null is returned when no rows come back.
        /// </summary>
        private static IEnumerable<PlanStep> GetPlanStepListFromDB(DatabaseSession aHelper, string aSQLText, string aId)
        {
            var aParameter0 = new OracleParameter("planID",
                                  OracleDbType.Varchar2,
                                  ParameterDirection.Input
                                  );

            aParameter0.Value = aId;

            var aParameters = new OracleParameter[]
            {
             aParameter0
            };

            using (var dr = aHelper.ExecuteReader(aSQLText, aParameters))
            {
                if (dr == null || dr.IsClosed || !dr.HasRows)
                {
                    return null;
                }

                // Rows are kept in reader order, and no parent/child tree is built here.
                IList<PlanStep> aPlanSteps = new List<PlanStep>();

                while (dr.Read())
                {
                    PlanStep row = ReadPlanStep(dr);
                    aPlanSteps.Add(row);
                }

                dr.Close();

                return aPlanSteps;
            }
        }

        /// <summary>
        /// Чтение шага плана выполнения
        /// </summary>
        private static PlanStep ReadPlanStep(OracleDataReader dr)
        {
            // Columns are matched by upper-cased name, so the same method works for any SELECT *
            // whose columns overlap this set. Unknown columns are ignored.
            PlanStep aPlanStep = new PlanStep();

            for (int i = 0; i < dr.FieldCount; i++)
            {
                // NULL columns are skipped, leaving that PlanStep property at its initial value.
                if (!dr.IsDBNull(i))
                {
                    string aFieldName = dr.GetName(i).ToUpper();
                    try
                    {
                        if (aFieldName == "STATEMENT_ID") { aPlanStep.STATEMENT_ID = dr.GetString(i); }
                        else if (aFieldName == "PLAN_ID") { aPlanStep.PLAN_ID = dr.GetInt32(i); }
                        else if (aFieldName == "TIMESTAMP") { aPlanStep.TIMESTAMP = dr.GetDateTime(i); }
                        else if (aFieldName == "REMARKS") { aPlanStep.Remarks = dr.GetString(i); }

                        else if (aFieldName == "OPERATION") { aPlanStep.Operation = dr.GetString(i); }
                        else if (aFieldName == "OPTIONS") { aPlanStep.Options = dr.GetString(i); }

                        else if (aFieldName == "OBJECT_NODE") { aPlanStep.OBJECT_NODE = dr.GetString(i); }
                        else if (aFieldName == "OBJECT_OWNER") { aPlanStep.ObjectOwner = dr.GetString(i); }
                        else if (aFieldName == "OBJECT_NAME") { aPlanStep.ObjectName = dr.GetString(i); }
                        else if (aFieldName == "OBJECT_ALIAS") { aPlanStep.OBJECT_ALIAS = dr.GetString(i); }
                        else if (aFieldName == "OBJECT_INSTANCE") { aPlanStep.OBJECT_INSTANCE = dr.GetDecimal(i); }
                        else if (aFieldName == "OBJECT_TYPE") { aPlanStep.ObjectType = dr.GetString(i); }

                        else if (aFieldName == "OPTIMIZER") { aPlanStep.OPTIMIZER = dr.GetString(i); }

                        else if (aFieldName == "SEARCH_COLUMNS") { aPlanStep.SEARCH_COLUMNS = dr.GetInt32(i); }

                        else if (aFieldName == "ID") { aPlanStep.ID = dr.GetDecimal(i); }
                        else if (aFieldName == "PARENT_ID") { aPlanStep.ParentID = dr.GetDecimal(i); }

                        else if (aFieldName == "DEPTH") { aPlanStep.Deption = dr.GetDecimal(i); }
                        else if (aFieldName == "POSITION") { aPlanStep.Position = dr.GetDecimal(i); }
                        else if (aFieldName == "COST") { aPlanStep.Cost = dr.GetDecimal(i); }
                        else if (aFieldName == "CARDINALITY") { aPlanStep.Cardinality = dr.GetDecimal(i); }
                        else if (aFieldName == "BYTES") { aPlanStep.Bytes = dr.GetDecimal(i); }

                        else if (aFieldName == "OTHER_TAG") { aPlanStep.OTHER_TAG = dr.GetString(i); }
                        else if (aFieldName == "PARTITION_START") { aPlanStep.PARTITION_START = dr.GetString(i); }
                        else if (aFieldName == "PARTITION_STOP") { aPlanStep.PARTITION_STOP = dr.GetString(i); }
                        else if (aFieldName == "PARTITION_ID") { aPlanStep.PARTITION_ID = dr.GetDecimal(i); }
                        else if (aFieldName == "OTHER") { aPlanStep.OTHER = dr.GetString(i); }

                        else if (aFieldName == "OTHER_XML")
                        {
                            // The CLOB is read through OracleClob, and its Value gives the whole
                            // text as a string.
                            Oracle.ManagedDataAccess.Types.OracleClob aValue = dr.GetOracleClob(i);
                            aPlanStep.OTHER_XML = aValue.Value;

                        }

                        else if (aFieldName == "DISTRIBUTION") { aPlanStep.DISTRIBUTION = dr.GetString(i); }

                        else if (aFieldName == "CPU_COST") { aPlanStep.CPU_COST = dr.GetDecimal(i); }
                        else if (aFieldName == "IO_COST") { aPlanStep.IO_COST = dr.GetDecimal(i); }
                        else if (aFieldName == "TEMP_SPACE") { aPlanStep.TEMP_SPACE = dr.GetDecimal(i); }
                        else if (aFieldName == "ACCESS_PREDICATES") { aPlanStep.ACCESS_PREDICATES = dr.GetString(i); }
                        else if (aFieldName == "FILTER_PREDICATES") { aPlanStep.FILTER_PREDICATES = dr.GetString(i); }
                        else if (aFieldName == "PROJECTION") { aPlanStep.PROJECTION = dr.GetString(i); }
                        else if (aFieldName == "TIME") { aPlanStep.Time_s = dr.GetDecimal(i); }
                        else if (aFieldName == "QBLOCK_NAME") { aPlanStep.QBLOCK_NAME = dr.GetString(i); }

                    }
                    catch (Exception ex)
                    {
                        // Any type conversion failure is rethrown with the column name, and the
                        // original exception is kept as the inner exception.
                        throw new Exception(string.Format("Невозможно обработать значение поля {0}", aFieldName), ex);
                    }

                }
            }
            return aPlanStep;
        }
    }
}
