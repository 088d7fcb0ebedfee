using System.Linq;
using System.Reflection;
using Xunit;
using Zallevio.SQLTuning.Presentation.Properties;

namespace Zallevio.Tests.SQLTuningViews
{
    public class PresentationResourcesTests
    {
        [Fact]
        public void EveryTextOfTheTuningPageAndItsDialogsIsFoundInTheProgram()
        {
            var missing = typeof(Resources).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string) && string.IsNullOrEmpty((string)p.GetValue(null)))
                .Select(p => p.Name)
                .ToList();

            Assert.Empty(missing);
            Assert.Equal("Dynamic", Resources.TestRunSetting_ExecutingMode_Dynamic);
        }
    }
}
