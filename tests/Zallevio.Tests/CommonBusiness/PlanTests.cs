using System;
using System.Collections.Generic;
using System.Linq;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.Infrastructure.Business;
using Zallevio.Infrastructure.Interface;
using Xunit;

namespace Zallevio.Tests.CommonBusiness
{
    public class PlanTests
    {
        private const string Join = "SELECT e.ENAME, d.DNAME FROM EMP e JOIN DEPT d ON d.DEPTNO = e.DEPTNO WHERE e.EMPNO = 7839";

        [Fact]
        public void JoinIsExplainedAndReadBackAsStepTree()
        {
            using (var bed = new CommonBusinessTestBed())
            {
                OraclePlanHelper.GetEstimatePlan(bed.Session, "PLAN_TABLE", Join, CommonBusinessTestBed.User, out string text, out IEnumerable<PlanStep> steps);

                var list = steps.ToList();
                Assert.Contains(list, s => s.ID == 0 && s.Operation.StartsWith("SELECT"));
                Assert.Contains(list, s => s.ObjectName == "EMP");
                Assert.Contains(list, s => s.ObjectName == "DEPT");
                Assert.All(list.Where(s => s.ID != 0), s => Assert.Contains(list, p => p.ID == s.ParentID));
                Assert.Contains("EMP", text);
            }
        }

        [Fact]
        public void ZallevioPlanTableIsCreatedFilledAndCleaned()
        {
            using (var bed = new CommonBusinessTestBed())
            {
                string table = OraclePlanHelper.GetPlanTableFullName(CommonBusinessTestBed.User.ToLower(), PlanTableType.Zallevio, null, null);
                Assert.Equal("SYSTEM.TOSSKAPLANTABLE", table);
                OraclePlanHelper.CreatePlanTable(bed.Session, CommonBusinessTestBed.User, OraclePlanHelper.ZALLEVIO_PLAN_TABLE);

                OraclePlanHelper.GetEstimatePlan(bed.Session, table, Join, CommonBusinessTestBed.User, out IEnumerable<PlanStep> steps);
                Assert.NotEmpty(steps);

                OraclePlanHelper.CleanPlanTable(bed.Session, PlanTableType.Zallevio, table);
                Assert.Equal(0, Convert.ToInt32(bed.Session.ExecuteScalar("SELECT COUNT(*) FROM " + table, true)));
            }
        }

        [Fact]
        public void StatementTheServerRejectsFailsAndTheSchemaIsRestored()
        {
            using (var bed = new CommonBusinessTestBed())
            {
                Assert.ThrowsAny<Exception>(() => OraclePlanHelper.GetEstimatePlan(bed.Session, "PLAN_TABLE", "SELECT * FROM NO_SUCH_TABLE", "SYS", out IEnumerable<PlanStep> steps));
                Assert.Equal(bed.Session.DefaultSchema, bed.Session.CurrentSchema);
            }
        }

        [Fact]
        public void TablesOfAStatementAreFoundInTheDictionary()
        {
            using (var bed = new CommonBusinessTestBed())
            {
                bed.Session.ExecuteNonQuery("CREATE VIEW EMP_V AS SELECT EMPNO, DEPTNO FROM EMP");

                var objects = PlanAnalysis.DbObjectFlattener.GetLeafDbObjects(bed.Profile,
                    "SELECT v.EMPNO, d.DNAME FROM EMP_V v, DEPT d WHERE d.DEPTNO = v.DEPTNO", CommonBusinessTestBed.User, null, true);

                Assert.Equal(new[] { "DEPT", "EMP" }, objects.Select(o => o.Name).OrderBy(n => n));
                Assert.All(objects, o => Assert.Equal(Zallevio.Common.Business.DBObjectType.Table, o.Type));
                Assert.All(objects, o => Assert.Equal(CommonBusinessTestBed.User, o.Owner));
            }
        }

        [Fact]
        public void BindVariablesAreFoundWithTheTypesOfTheirColumns()
        {
            using (var bed = new CommonBusinessTestBed())
            {
                var parser = new Zallevio.Module.Common.Business.DataModel.TestRunBindVariableParser(new OracleDataAccess.TableInfoFetcher(), bed.Profile);

                parser.Parse(CommonBusinessTestBed.User, "SELECT e.ENAME FROM EMP e WHERE e.EMPNO = :id AND e.ENAME <> :name OR e.EMPNO = :id");

                Assert.Equal(3, parser.AllBindVariableNames.Count);
                var types = parser.UniqueBindVariables.ToDictionary(b => b.Name.TrimStart(':').ToUpper(), b => b.Type);
                Assert.Equal(Zallevio.Module.Common.Interface.VariableType.NUMBER, types["ID"]);
                Assert.Equal(Zallevio.Module.Common.Interface.VariableType.VARCHAR2, types["NAME"]);
            }
        }

        [Fact]
        public void UsersAndPrivilegesOfTheLogin()
        {
            using (var bed = new CommonBusinessTestBed())
            {
                var users = ConnectionHelper.GetDatabaseUsers(bed.Profile).ToList();
                Assert.Contains(users, u => u.UserName == "SYSTEM" && u.IsOracleMaintained);
                Assert.Contains("SYSTEM", ConnectionHelper.GetSystemUserNames(bed.Profile));
                var now = ConnectionHelper.GetSysDate(new Zallevio.ConnectionManager.Applications.DataModels.ConnectionDataModel(bed.Profile));
                Assert.True(Math.Abs((now - DateTime.Now).TotalMinutes) < 1);

                var privileges = new Zallevio.Infrastructure.Business.Privileges.UserOwnedPrivileges(bed.Profile);
                Assert.NotNull(privileges.SystemPrivileges);
                Assert.NotNull(privileges.SelectObjectPrivileges);
            }
        }
    }
}
