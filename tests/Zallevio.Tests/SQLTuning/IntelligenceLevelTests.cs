using System.Collections.Generic;
using System.Linq;
using SqlTuningOptions;
using Xunit;
using Zallevio.Infrastructure.Interface;
using Zallevio.SQLTuning.Interfaces;
using Zallevio.Tests.Options;

namespace Zallevio.Tests.SQLTuning
{
    /// <summary>Starts and ends with no stored SQL tuning option (their keys lie below the product key).</summary>
    public abstract class SqlTuningOptionsTest : RegistryTest
    {
        protected SqlTuningOptionsTest()
        {
            ClearSqlTuningOptions();
        }

        public override void Dispose()
        {
            ClearSqlTuningOptions();
            base.Dispose();
        }

        private static void ClearSqlTuningOptions()
        {
            foreach (var subKey in new[] { "SQLTUNING", "Optimization", "_SQLTuningExtended.xml" })
            {
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(RegistryStore.ProductKeyPath + "\\" + subKey, false);
            }
        }
    }

    [Collection("Registry")]
    public class IntelligenceLevelTests : SqlTuningOptionsTest
    {
        private static HashSet<string> OnHints(IntelligenceLevelOptions.OracleHintOptions hints, PredefinedLevels level)
        {
            return new HashSet<string>(hints.GetLevelHints(level).Where(p => (bool)p.Value).Select(p => p.Key));
        }

        [Fact]
        public void EachLevelSwitchesEveryHintAndSearchesWiderThanTheLevelBelow()
        {
            var hints = new IntelligenceLevelOptions.OracleHintOptions();
            var names = hints.GetOracleHintsProperty().Select(p => p.Name).ToList();
            Assert.Equal(93, names.Count);

            var levels = new[] { PredefinedLevels.LevelOne, PredefinedLevels.LevelTwo, PredefinedLevels.LevelThree, PredefinedLevels.LevelFour, PredefinedLevels.LevelFive };
            foreach (var level in levels)
            {
                Assert.Equal(names.OrderBy(n => n), hints.GetLevelHints(level).Keys.OrderBy(n => n));
            }

            Assert.Equal(new HashSet<string> { "ALL_ROWS", "ADAPTIVE_PLAN", "XMLINDEX_REWRITE_IN_SELECT", "INDEX" }, OnHints(hints, PredefinedLevels.LevelOne));
            Assert.Equal(93, OnHints(hints, PredefinedLevels.LevelFive).Count);
            // from LevelTwo on (LevelOne's statement-wide hints would use up LevelTwo's quota before its access paths)
            for (int i = 2; i < levels.Length; i++)
            {
                var lower = OnHints(hints, levels[i - 1]);
                var higher = OnHints(hints, levels[i]);
                Assert.True(lower.IsProperSubsetOf(higher), levels[i] + " must try every hint of " + levels[i - 1] + " and more");
            }
            Assert.Contains("NO_INDEX", OnHints(hints, PredefinedLevels.LevelTwo));
            Assert.Contains("USE_HASH", OnHints(hints, PredefinedLevels.LevelThree));
            Assert.DoesNotContain("USE_HASH", OnHints(hints, PredefinedLevels.LevelTwo));
        }

        [Fact]
        public void ChoosingALevelAppliesItsHintsAndQuotaUnlessUserDefined()
        {
            var service = new SqlTuningOptionService();
            var option = (IntelligenceLevelOptions)service.Options.IntelligenceLevelOption;
            var hints = (IntelligenceLevelOptions.OracleHintOptions)option.Hints;
            Assert.Equal(PredefinedLevels.LevelThree, option.PredefinedLevel);

            option.PredefinedLevel = PredefinedLevels.LevelOne;
            Assert.Equal(1, option.Quota);
            Assert.True(hints.INDEX);
            Assert.False(hints.NO_INDEX);

            option.PredefinedLevel = PredefinedLevels.LevelTwo;
            Assert.Equal(3, option.Quota);
            Assert.True(hints.NO_INDEX);

            option.IsUserDefine = true;
            hints.NO_INDEX = false;
            option.PredefinedLevel = PredefinedLevels.LevelFive;
            Assert.False(hints.NO_INDEX);

            service.Save();
            var reloaded = new SqlTuningOptionService().Options.IntelligenceLevelOption;
            Assert.True(reloaded.IsUserDefine);
            Assert.Equal(PredefinedLevels.LevelFive, reloaded.PredefinedLevel);
            Assert.False(reloaded.Hints.NO_INDEX);
            Assert.True(reloaded.Hints.INDEX);
        }
    }
}
