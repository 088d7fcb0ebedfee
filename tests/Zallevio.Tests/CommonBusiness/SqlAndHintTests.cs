using System.Linq;
using PlanAnalysis;
using Zallevio.Common.Business;
using Zallevio.Module.Common.Business.Parser;
using Xunit;

namespace Zallevio.Tests.CommonBusiness
{
    public class SqlAndHintTests
    {
        private const string Hinted =
            "SELECT /*+ FULL(e) */ e.ENAME FROM EMP e WHERE e.DEPTNO IN (SELECT /*+ INDEX(d) */ d.DEPTNO FROM DEPT d)";

        [Fact]
        public void StatementIsParsedAndItsHintsRewritten()
        {
            ISQLParser parser = ParserFactory.GetOracleSQLParser();
            parser.Parse(Hinted + " GROUP BY e.ENAME", out bool hasGroupBy, out var existedHints);
            Assert.True(hasGroupBy);
            Assert.Contains(existedHints, h => h.Contains("FULL(e)"));

            parser.Parse(Hinted);
            string primary = OracleHintRewriter.GetPrimaryText(parser.TopStatement, "LEADING(e)");
            Assert.Contains("/*+ FULL(e) LEADING(e) */", primary);
            Assert.Contains("/*+ INDEX(d) */", primary);

            parser.Parse("SELECT ENAME FROM EMP UNION ALL SELECT DNAME FROM DEPT");
            var branches = OracleHintRewriter.GetStatementTexts(parser.TopStatement, "FULL(DEPT)");
            Assert.Equal(2, branches.Count);
            Assert.Equal(1, branches.Count(t => t.Contains("SELECT /*+ FULL(DEPT) */ DNAME")));

            string cleared = OracleHintRewriter.ClearHintsFromText(Hinted);
            Assert.DoesNotContain("/*+", cleared);
            Assert.Contains("FROM DEPT d", cleared);

            string numbered = OracleHintRewriter.NumberHintsAndParse(Hinted, out var top);
            Assert.Contains("HINT_NO = 15", numbered);
            Assert.Contains("HINT_NO = 20", numbered);
            Assert.DoesNotContain("FULL(e)", numbered);
        }

        [Fact]
        public void HintsAreMergedIntoOneComment()
        {
            Assert.Equal("/*+ FULL(e) INDEX(d) */", OracleHintRewriter.MergeHints("/*+ FULL(e) */", "INDEX(d)"));
            Assert.Equal("/*+ LEADING(d) */", OracleHintRewriter.MergeHints(null, "LEADING(d)"));
            Assert.Throws<System.ArgumentException>(() => OracleHintRewriter.MergeHints("/*+ FULL(e) */", "/*+ INDEX(d)"));
        }

        [Fact]
        public void InmemoryHintIsFormattedAndParsedBack()
        {
            var options = new InmemoryOptions
            {
                EnableInmemory = true,
                Compression = InmemoryCompression.QueryHigh,
                Priority = InmemoryPriority.High,
                Distribute = InmemoryDistribute.Default,
                Duplicate = InmemoryDuplicate.DuplicateAll
            };

            string hint = HintFormatter.BuildInmemoryHint(options);
            Assert.Equal("INMEMORY MEMCOMPRESS FOR QUERY HIGH PRIORITY HIGH  DUPLICATE ALL", hint);

            HintFormatter.ParseInmemoryOptions("ALTER TABLE SCOTT.EMP " + hint, out var compression, out var priority, out var distribute, out var duplicate);
            Assert.Equal(InmemoryCompression.QueryHigh, compression);
            Assert.Equal(InmemoryPriority.High, priority);
            Assert.Equal(InmemoryDistribute.Default, distribute);
            Assert.Equal(InmemoryDuplicate.DuplicateAll, duplicate);

            Assert.Equal("ALTER TABLE SCOTT.EMP INMEMORY PRIORITY CRITICAL", HintFormatter.NormalizeInmemoryHint("ALTER TABLE SCOTT.EMP INMEMORY PRIORITY LOW").Trim());
            Assert.Equal("ALTER TABLE SCOTT.EMP NO INMEMORY", HintFormatter.NormalizeInmemoryHint("ALTER TABLE SCOTT.EMP NO INMEMORY"));
            Assert.Equal("ALTER TABLE SCOTT.EMP PRIORITY CRITICAL", HintFormatter.NormalizeInmemoryHint("ALTER TABLE SCOTT.EMP"));
        }

        [Fact]
        public void InmemoryDdlIsResolvedToItsObject()
        {
            HintFormatter.ResolveHintType("ALTER TABLE SCOTT.EMP MODIFY PARTITION P1 INMEMORY PRIORITY HIGH", true,
                out string owner, out string name, out string partition, out DBObjectType type);
            Assert.Equal(("SCOTT", "EMP", "P1", DBObjectType.TablePartition), (owner, name, partition, type));

            "ALTER TABLE SCOTT.DEPT NO INMEMORY".ResolveHintType(out owner, out name, out partition, out type);
            Assert.Equal(("SCOTT", "DEPT", DBObjectType.Table), (owner, name, type));

            Assert.Throws<System.ArgumentException>(() => HintFormatter.ResolveHintType("DROP TABLE SCOTT.EMP", true, out owner, out name, out partition, out type));
        }
    }
}
