/*
 * Turns an operator name string into a WPF image for a binding. The name is normalized into a
 * resource key, and the matching Icon is looked up in the project resources. The icon is
 * re-encoded as PNG in memory and loaded into a BitmapImage. A null value or an unknown key gives
 * null, and conversion back is not supported.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Zallevio.ControlLibrary.ExecutionPlanViewer.Converters
{
    /// <summary>Конвертер физического оператора в картинку для физического оператора</summary>
    public class OperationToImageSourceConverter : IValueConverter
    {
        #region Fields
        /// <summary>
        /// Spaces and parentheses each become an underscore, so "Nested Loops" becomes the key
        /// "nested_loops" once ReplaceChar lowercases it.
        /// </summary>
        private static readonly char[] CCHARSTOREPLACE =
        {
            ' ', '(', ')'
        };
        

        private const char CREPLACESIGN = '_';
        #endregion

        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // The value must be a string; any other type fails this cast instead of returning
            // null.
            return GetImageSource(ReplaceChar((string) value));
        }

        private static string ReplaceChar(string sSource)
        {
            foreach (var ch in CCHARSTOREPLACE)
                sSource = sSource.Replace(ch, CREPLACESIGN);
            
            return sSource.ToLower();
        }

        private static object GetImageSource(string sKey)
        {
            // The as cast turns both a missing key and a resource that is not an Icon into null
            // rather than an exception.
            var iconImg = Properties.Resources.ResourceManager.GetObject(sKey) as Icon;

            if (iconImg == null)
                return null;

            var bitmap = iconImg.ToBitmap();
            var ms = new MemoryStream();

            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            // Save leaves the position at the end, so the stream is rewound for the BitmapImage to
            // decode from the first byte.
            ms.Position = 0;

            BitmapImage Result = new BitmapImage();
            Result.BeginInit();
            Result.StreamSource = ms;
            Result.EndInit();

            return Result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
