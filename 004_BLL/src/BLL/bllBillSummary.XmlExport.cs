/*
 * Writes two of the export state's tables to XML files named after the zip file, minus its
 * extension; the signature fits a BackgroundWorker DoWork handler.
 */
using Model;
using System.ComponentModel;
using System.IO;

namespace BLL
{
    public partial class bllBillSummary : BllDisposable
    {
        private sealed partial class ExportState
        {
            internal void WriteTablesToXml(object sender, DoWorkEventArgs e)
            {
                XmlFileWriter.DataTableToXml(Tables[0], System.IO.Path.GetFileNameWithoutExtension(ZipFile.ZipName), true);
                // Table 8 reuses that base name under a Notifications subfolder.
                XmlFileWriter.DataTableToXml(Tables[8], "Notifications\\" + System.IO.Path.GetFileNameWithoutExtension(ZipFile.ZipName), true);
            }
        }
    }
}
