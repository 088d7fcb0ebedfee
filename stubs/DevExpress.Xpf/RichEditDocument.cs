// Stand-in for DevExpress WPF, written from the program's calls: the rich-edit document API on plain text.
// These classes need no WPF control, so the SQL editor's highlighter, paste, import and export run anywhere.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Office.Internal;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>A place in the text, as a character offset.</summary>
    public class DocumentPosition
    {
        readonly int offset;
        public DocumentPosition(int offset) { this.offset = offset; }
        public int ToInt() { return offset; }
        public override string ToString() { return offset.ToString(); }
    }

    /// <summary>A stretch of the text from Start, Length characters long.</summary>
    public class DocumentRange
    {
        public DocumentRange(int start, int length)
        {
            Start = new DocumentPosition(start);
            End = new DocumentPosition(start + length);
            Length = length;
        }
        public DocumentPosition Start { get; }
        public DocumentPosition End { get; }
        public int Length { get; }
    }

    public class SyntaxHighlightProperties
    {
        public System.Drawing.Color? ForeColor { get; set; }
    }

    /// <summary>Colours Length characters from Start with Properties.</summary>
    public class SyntaxHighlightToken
    {
        public SyntaxHighlightToken(int start, int length, SyntaxHighlightProperties properties)
        {
            Start = start;
            Length = length;
            Properties = properties;
        }
        public int Start { get; }
        public int Length { get; }
        public int End { get { return Start + Length; } }
        public SyntaxHighlightProperties Properties { get; }
    }

    /// <summary>A body of plain text: ranges, insertion, regex search and the highlight tokens applied to it.</summary>
    public class SubDocument
    {
        string text = string.Empty;
        List<SyntaxHighlightToken> tokens = new List<SyntaxHighlightToken>();

        /// <summary>Raised after the text changed.</summary>
        public event EventHandler ContentChanged;

        public string Text
        {
            get { return text; }
            set
            {
                value = value ?? string.Empty;
                if (value == text)
                    return;
                text = value;
                OnContentChanged();
            }
        }

        public DocumentRange Range { get { return new DocumentRange(0, text.Length); } }

        public DocumentRange[] FindAll(Regex regex)
        {
            return regex.Matches(text).Cast<Match>().Select(m => new DocumentRange(m.Index, m.Length)).ToArray();
        }

        public string GetText(DocumentRange range)
        {
            return text.Substring(range.Start.ToInt(), range.Length);
        }

        public virtual DocumentRange InsertText(DocumentPosition position, string value)
        {
            value = value ?? string.Empty;
            int at = Math.Max(0, Math.Min(position.ToInt(), text.Length));
            text = text.Insert(at, value);
            OnInsert(at, value.Length);
            OnContentChanged();
            return new DocumentRange(at, value.Length);
        }

        /// <summary>Keeps the tokens; the editor reads them through SyntaxHighlightTokens.</summary>
        public void ApplySyntaxHighlight(List<SyntaxHighlightToken> tokens)
        {
            this.tokens = new List<SyntaxHighlightToken>(tokens);
        }

        public IList<SyntaxHighlightToken> SyntaxHighlightTokens { get { return tokens.AsReadOnly(); } }

        protected virtual void OnInsert(int at, int length) { }

        void OnContentChanged()
        {
            tokens = new List<SyntaxHighlightToken>();
            ContentChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class SectionLineNumbering
    {
        /// <summary>Every CountBy-th line gets its number; 0 shows none.</summary>
        public int CountBy { get; set; }
    }

    public class Section
    {
        public SectionLineNumbering LineNumbering { get; } = new SectionLineNumbering();
    }

    /// <summary>The main document of an editor: its text, caret and the one section of a plain-text document.</summary>
    public class Document : SubDocument
    {
        public Document()
        {
            CaretPosition = new DocumentPosition(0);
        }

        public DocumentPosition CaretPosition { get; set; }

        public IList<Section> Sections { get; } = new List<Section> { new Section() };

        public bool IsEmpty { get { return Text.Length == 0; } }

        /// <summary>Puts the text of the range on the clipboard.</summary>
        public void Copy(DocumentRange range)
        {
            System.Windows.Clipboard.SetText(GetText(range));
        }

        protected override void OnInsert(int at, int length)
        {
            // text inserted at or before the caret moves the caret after it
            if (at <= CaretPosition.ToInt())
                CaretPosition = new DocumentPosition(CaretPosition.ToInt() + length);
        }
    }
}

namespace DevExpress.XtraRichEdit
{
    /// <summary>A document format, told apart by its id.</summary>
    public class DocumentFormat
    {
        public static readonly DocumentFormat PlainText = new DocumentFormat(1);

        readonly int id;
        public DocumentFormat(int id) { this.id = id; }
        public override bool Equals(object obj) { return obj is DocumentFormat other && other.id == id; }
        public override int GetHashCode() { return id; }
    }

    /// <summary>What a command needs of an editor.</summary>
    public interface IRichEditControl
    {
        Document Document { get; }
    }

    public enum DocumentCapability { Enabled, Disabled, Hidden }

    public enum LineBreakSubstitute { None, SpaceCharacter }

    public enum RichEditViewType { Simple }

    public static class RichEditControlCompatibility
    {
        public static string DefaultFontName { get; set; } = "Consolas";
        public static float DefaultFontSize { get; set; } = 10f;
    }

    public class RichEditBehaviorOptions
    {
        public DocumentCapability Cut { get; set; }
        public DocumentCapability Copy { get; set; }
        public DocumentCapability Paste { get; set; }
        public DocumentCapability CreateNew { get; set; }
        public DocumentCapability Drag { get; set; }
        public DocumentCapability Drop { get; set; }
        public DocumentCapability Save { get; set; }
        public DocumentCapability SaveAs { get; set; }
        public DocumentCapability Open { get; set; }
        /// <summary>What a line break in pasted text becomes.</summary>
        public LineBreakSubstitute PasteLineBreakSubstitution { get; set; }

        internal static bool IsAllowed(DocumentCapability capability)
        {
            return capability == DocumentCapability.Enabled;
        }
    }

    public class RichEditCopyPasteOptions
    {
        public bool MaintainDocumentSectionSettings { get; set; }
    }

    public class RichEditAutoCorrectOptions
    {
        public bool DetectUrls { get; set; } = true;
        public bool ReplaceTextAsYouType { get; set; } = true;
    }

    public class NumberingOptions
    {
        public DocumentCapability Bulleted { get; set; }
        public DocumentCapability MultiLevel { get; set; }
        public DocumentCapability Simple { get; set; }
    }

    /// <summary>Kept as set: a plain-text document has none of these features.</summary>
    public class DocumentCapabilitiesOptions
    {
        public DocumentCapability Bookmarks { get; set; }
        public DocumentCapability CharacterStyle { get; set; }
        public DocumentCapability HeadersFooters { get; set; }
        public DocumentCapability Hyperlinks { get; set; }
        public DocumentCapability InlinePictures { get; set; }
        public NumberingOptions Numbering { get; } = new NumberingOptions();
        public DocumentCapability ParagraphFormatting { get; set; }
        public DocumentCapability ParagraphStyle { get; set; }
        public DocumentCapability Sections { get; set; }
        public DocumentCapability Tables { get; set; }
        public DocumentCapability TableStyle { get; set; }
        public DocumentCapability FloatingObjects { get; set; }
    }

    public class RichEditControlOptions
    {
        public RichEditBehaviorOptions Behavior { get; } = new RichEditBehaviorOptions();
        public RichEditCopyPasteOptions CopyPaste { get; } = new RichEditCopyPasteOptions();
        public RichEditAutoCorrectOptions AutoCorrect { get; } = new RichEditAutoCorrectOptions();
        public DocumentCapabilitiesOptions DocumentCapabilities { get; } = new DocumentCapabilitiesOptions();
    }
}

namespace DevExpress.Office.Internal
{
    /// <summary>A file-dialog filter: "SQL Files", "*.sql".</summary>
    public class FileDialogFilter
    {
        public FileDialogFilter(string description, string extensions)
        {
            Description = description;
            Extensions = extensions;
        }
        public string Description { get; }
        public string Extensions { get; }
        public override string ToString() { return Description + " (" + Extensions + ")|" + Extensions; }
    }
}

namespace DevExpress.XtraRichEdit.Import
{
    /// <summary>Reads a text file into a document.</summary>
    public class PlainTextDocumentImporter
    {
        public virtual FileDialogFilter Filter { get { return new FileDialogFilter("Text Files", "*.txt"); } }
        public virtual DocumentFormat Format { get { return DocumentFormat.PlainText; } }

        public virtual void LoadDocument(SubDocument target, Stream stream)
        {
            using (var reader = new StreamReader(stream, Encoding.UTF8, true))
                target.Text = reader.ReadToEnd();
        }
    }
}

namespace DevExpress.XtraRichEdit.Export
{
    /// <summary>Writes a document's text to a file.</summary>
    public class PlainTextDocumentExporter
    {
        public virtual FileDialogFilter Filter { get { return new FileDialogFilter("Text Files", "*.txt"); } }
        public virtual DocumentFormat Format { get { return DocumentFormat.PlainText; } }

        public virtual void SaveDocument(SubDocument source, Stream stream)
        {
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
                writer.Write(source.Text);
        }
    }
}
