using System;
using System.Drawing;
using System.Linq;
using DevExpress.XtraRichEdit.API.Native;
using Xunit;
using Zallevio.ControlLibrary.SQLEditor;

namespace Zallevio.Tests.SqlEditor
{
    public class SqlSyntaxHighlighterTests
    {
        // The editor (SQLEdit.AddServices) hands its document to the highlighter, which colours it at once.
        static Document Highlight(string sql)
        {
            var document = new Document { Text = sql };
            var highlighter = typeof(SyntaxHighlightTokenComparer).Assembly.GetType("EmbeddedData.SqlSyntaxHighlighter", true);
            Activator.CreateInstance(highlighter, document);
            return document;
        }

        static Color? ColorOf(Document document, string part)
        {
            int start = document.Text.IndexOf(part, StringComparison.Ordinal);
            return document.SyntaxHighlightTokens.Single(t => t.Start == start && t.Length == part.Length).Properties.ForeColor;
        }

        [Fact]
        public void KeywordsStringsCommentsAndNumbersGetTheirColours()
        {
            var document = Highlight("select ename from emp -- where 1\nWHERE job = 'SELECT 1' and deptno = 10");

            Assert.Equal(Color.Blue, ColorOf(document, "select"));
            Assert.Equal(Color.Blue, ColorOf(document, "WHERE"));
            Assert.Equal(Color.Green, ColorOf(document, "-- where 1"));
            Assert.Equal(Color.Gray, ColorOf(document, "'SELECT 1'"));
            Assert.Equal(Color.OrangeRed, ColorOf(document, "10"));
            Assert.Equal(Color.Black, ColorOf(document, " ename "));
        }

        [Fact]
        public void TheTokensCoverTheWholeTextInOrder()
        {
            var document = Highlight("/* hint */ select emp_no from emp$history");

            var tokens = document.SyntaxHighlightTokens;
            Assert.Equal(0, tokens.First().Start);
            Assert.Equal(document.Text.Length, tokens.Last().End);
            Assert.All(tokens.Zip(tokens.Skip(1), (a, b) => b.Start - a.End), gap => Assert.Equal(0, gap));
            // keywords inside identifiers stay plain
            Assert.DoesNotContain(tokens, t => t.Properties.ForeColor == Color.Blue && document.GetText(new DocumentRange(t.Start, t.Length)) != "select" && document.GetText(new DocumentRange(t.Start, t.Length)) != "from");
        }
    }
}
