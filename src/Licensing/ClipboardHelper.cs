/*
 * Puts the given text on the system clipboard by first wrapping it in a WPF DataObject.
 */
namespace Licensing
{
    public sealed class ClipboardHelper
    {
        public static void CopyText(string aText)
        {
            var dataObject = new System.Windows.DataObject();
            dataObject.SetData(aText);
            System.Windows.Clipboard.SetDataObject(dataObject);
        }
    }
}
