/*
 * Reads and writes plain text on the Windows Forms clipboard, trying several text formats when
 * reading and ignoring null when writing.
 */
using System.Windows.Forms;

namespace a2
{
    internal class Clip
    {
        internal static string GetData() {
            IDataObject iData = Clipboard.GetDataObject();

            // Text is tried first, then UnicodeText, then StringFormat; the first format present
            // wins, and null comes back when none is present.
            if (iData.GetDataPresent(DataFormats.Text))
                return (string)iData.GetData(DataFormats.Text);
            else if (iData.GetDataPresent(DataFormats.UnicodeText))
                return (string)iData.GetData(DataFormats.UnicodeText);
            else if (iData.GetDataPresent(DataFormats.StringFormat))
                return (string)iData.GetData(DataFormats.StringFormat);
            else
                return null;
        }

        internal static void SetData(string s)
        {
            if (s != null)
                Clipboard.SetDataObject(s, true);
        }
    }
}
