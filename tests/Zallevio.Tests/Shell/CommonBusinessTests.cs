using Xunit;
using Zallevio.Common.Business;

namespace Zallevio.Tests.Shell
{
    public class CommonBusinessTests
    {
        [Fact]
        public void InmemoryClausesAreWrittenAndReadAsTheDictionaryShowsThem()
        {
            Assert.Equal("FOR QUERY LOW", InmemoryOptionsUtils.InmemoryCompressionToString(InmemoryCompression.ForQueryLow));
            Assert.Equal(InmemoryCompression.ForQueryLow, InmemoryOptionsUtils.StringToInmemoryCompression("FOR QUERY LOW"));
            Assert.Equal(InmemoryPriority.Critical, InmemoryOptionsUtils.StringToInmemoryPriority("CRITICAL"));
            Assert.True(InmemoryOptionsUtils.StringToInmemoryStatus("ENABLED"));
            Assert.False(InmemoryOptionsUtils.StringToInmemoryStatus("DISABLED"));
        }
    }
}
