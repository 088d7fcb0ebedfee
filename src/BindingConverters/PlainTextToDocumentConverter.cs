/*
 * Wraps a bound string as plain-text content for a rich edit control. Conversion runs one way
 * only, so writing a value back from the control throws.
 */
using System;
using System.Windows;
using System.Windows.Data;
using DevExpress.XtraRichEdit;
using DevExpress.Xpf.RichEdit;

namespace BindingConverters
{
    internal class PlainTextToDocumentConverter : IValueConverter
    {
        #region IValueConverter 멤버

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a string becomes null here and is passed on to the document
            // content without a check.
            var strContent = value as string;

            return new RichEditDocumentContent(DocumentFormat.PlainText, strContent);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
