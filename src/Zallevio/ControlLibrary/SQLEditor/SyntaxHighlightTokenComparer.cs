/*
 * Orders syntax highlight tokens by ascending start position, so sorting puts them in document
 * order.
 */
namespace Zallevio.ControlLibrary.SQLEditor {
    using DevExpress.XtraRichEdit.API.Native;
    using System.Collections.Generic;

    public class SyntaxHighlightTokenComparer : IComparer<SyntaxHighlightToken> {
       public SyntaxHighlightTokenComparer() { }

        public int Compare(SyntaxHighlightToken x, SyntaxHighlightToken y) {
            // Start 5 against start 12 gives -7, so the first token sorts earlier.
            return x.Start - y.Start;
        }
    }
}
