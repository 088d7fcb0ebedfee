using OracleDataAccess;
using Xunit;

namespace Zallevio.Tests.Business
{
    public class IdentifierNormalizerTests
    {
        [Fact]
        public void QuotedIdentifierKeepsItsCaseAndPlainOneIsUpperCased()
        {
            Assert.Equal("MyTable", IdentifierNormalizer.NormalizeIdentifier("\"MyTable\""));
            Assert.Equal("EMP", IdentifierNormalizer.NormalizeIdentifier("emp"));
        }
    }
}
