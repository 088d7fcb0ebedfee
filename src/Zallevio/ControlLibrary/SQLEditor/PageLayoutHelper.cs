using DevExpress.XtraRichEdit.API.Layout;
using EmbeddedData;
using System.Drawing;

namespace Zallevio.ControlLibrary.SQLEditor
{
    /// <summary>
    /// Помощник по работе с макетом страницы.
    /// </summary>
    public class PageLayoutHelper
    {
        /// <summary>
        /// Рассчитывает размер документа.
        /// </summary>
        /// <param name="currentDocumentLayout">Текущий макет документа.</param>
        /// <returns>Размер документа.</returns>
        public static Size CalculateWholeDocumentSize(DocumentLayout currentDocumentLayout)
        {
            // The height starts from a value read from the embedded resource, and page heights are
            // added to it.
            int num1 = EmbeddedResourceReader.ReadInt32(0);
            int formattedPageCount = currentDocumentLayout.GetFormattedPageCount();
            // The page count is read once, so pages formatted after that call are not added.
            for (int i = EmbeddedResourceReader.ReadInt32(4); i < formattedPageCount; i += EmbeddedResourceReader.ReadInt32(8))
                num1 += currentDocumentLayout.GetPage(i).Bounds.Height;
            // Ширина страницы.
            int width = currentDocumentLayout.GetPage(EmbeddedResourceReader.ReadInt32(12)).Bounds.Width;
            // The width comes from a single page, while the height spans every page added above.
            return new Size(width, num1);
        }
    }
}
