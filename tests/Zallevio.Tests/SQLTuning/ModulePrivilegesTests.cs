using System.Collections.Generic;
using System.Linq;
using SqlTuningOptions;
using Xunit;
using Zallevio.Infrastructure.Interface;
using Zallevio.Interfaces;

namespace Zallevio.Tests.SQLTuning
{
    public class ModulePrivilegesTests
    {
        [Fact]
        public void OnlyThePrivilegesTheUserLacksAreReportedWithTheirGrants()
        {
            IModulePrivilegesService service = new SqlTuningModulePrivileges();
            Assert.Contains("CREATE TABLE", service.RequiredSystemPrivileges);
            var required = service.RequiredObjectPrivileges;
            Assert.Contains(required, o => o.Owner == "SYS" && o.Name == "V_$SQL" && o.Privilege == "SELECT");

            var held = required.Where(o => o.Name != "V_$SQL_PLAN" && o.Privilege == "SELECT").ToList();
            List<FunctionPrivileges> missing;
            List<string> grants;
            service.CheckPrivileges("SCOTT", held, new List<string> { "CREATE SESSION", "create table" }, out missing, out grants);

            Assert.Equal(2, missing.Count);
            Assert.All(missing, f => Assert.Equal(ProductModule.SQLTuning, f.Module));
            Assert.Empty(missing[0].SystemPrivileges);
            Assert.Equal(new[] { "V_$SQL_PLAN" }, missing[0].ObjectPrivileges.Select(o => o.Name));
            Assert.Equal("EXECUTE", missing[1].ObjectPrivileges.Single().Privilege);
            Assert.Equal(new[] { "GRANT SELECT ON SYS.V_$SQL_PLAN TO SCOTT", "GRANT EXECUTE ON SYS.DBMS_SHARED_POOL TO SCOTT" }, grants);

            service.CheckPrivileges("SCOTT", required, new List<string> { "CREATE TABLE" }, out missing, out grants);
            Assert.Empty(missing);
            Assert.Empty(grants);
        }
    }
}
