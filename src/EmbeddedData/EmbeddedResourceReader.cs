using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace EmbeddedData
{
    /// <summary>
    /// The integer constants of the SQL editor, by offset: loop bounds of the page layout and of the highlighter,
    /// the keyword slots, the keyword match options and the id of the SQL document format.
    /// </summary>
    internal static class EmbeddedResourceReader
    {
        static readonly Dictionary<int, int> Values = CreateValues();

        static Dictionary<int, int> CreateValues()
        {
            var values = new Dictionary<int, int>
            {
                // PageLayoutHelper.CalculateWholeDocumentSize: height sum from 0, pages 0.. by 1, width of page 0
                { 0, 0 }, { 4, 0 }, { 8, 1 }, { 12, 0 },
                // SqlSyntaxHighlighter.CollectTokens: every match from the first, by 1; keywords ignore case
                { 272, 0 }, { 276, 1 }, { 280, 0 }, { 284, 1 }, { 288, 0 }, { 292, (int)RegexOptions.IgnoreCase },
                { 296, 0 }, { 300, 1 }, { 304, 1 }, { 308, 0 }, { 312, 1 },
                // SqlSyntaxHighlighter.HandleGaps: a gap before the first token, between tokens i-1 and i, after the last
                { 316, 0 }, { 320, 0 }, { 324, 0 }, { 328, 0 }, { 332, 1 }, { 336, 2 }, { 340, 2 }, { 344, 1 },
                { 348, 2 }, { 352, 2 }, { 356, 1 }, { 360, 1 }, { 364, 2 }, { 368, 1 }, { 372, 2 }, { 376, 1 },
                // the number of keywords
                { 396, StringTable.KeywordCount },
                // SQLTextDocumentFormat.Id: apart from the formats of the rich-edit library
                { 2448, 1000 },
            };
            // keyword i is kept at slot i
            for (int i = 0; i < StringTable.KeywordCount; i++)
                values.Add(400 + 4 * i, i);
            return values;
        }

        public static int ReadInt32(int offset)
        {
            return Values[offset];
        }
    }
}
