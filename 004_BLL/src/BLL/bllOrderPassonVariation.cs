/*
 * Serves the remissier order pass-on data: one path reads the current sub-broker pass-on rates and
 * returns them compressed, and two upload paths log the operation and hand a file to the DAL for
 * loading. RemissierOrderUpload first unpacks a zip stored beside the named text file and
 * deserializes the upload rows. It then writes those rows out as XML and rewrites them as a
 * pipe-delimited text file under the original name before calling the DAL. BulkRemiOrdUpload skips
 * all conversion and passes the named file straight through. Every DAL call uses the user given to
 * the constructor.
 */
using System;
using System.IO;
using System.Data;
using DAL;
using System.Data.SqlClient;
using Model;
using BLL;
using System.Collections.Generic;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Linq;

namespace BLL
{
    public class bllOrderPassonVariation : BllDisposable
    {
        /// <summary>
        /// Readonly after construction and passed to every DAL and helper call that needs the user.
        /// </summary>
        private readonly Model.modUser CurrUserObj;

        public bllOrderPassonVariation(Model.modUser vCurrUserObj)
        {            
            CurrUserObj = vCurrUserObj;
        }
        #region Search Methods

        /// <summary>
        /// The DAL table is mapped row by row and returned as a compressed list.
        /// </summary>
        public Model.clsZipFile Remissierorderpasson()
        {

            DataTable lcObjDataTable = new DataTable();
            lcObjDataTable = new DAL.dalOrderPassonVariation(CurrUserObj).Remissierorderpasson();
            List<Model.ModOrderPassonVariation> result = ConvertDataTable(lcObjDataTable);
            return Compressor.Execute<List<Model.ModOrderPassonVariation>>(result, true);
        }

        /// <summary>
        /// Each row carries four sub-broker slots, each with a code, a name and a numeric pass-on
        /// share. RowState starts as an empty string on every item.
        /// </summary>
        private List<ModOrderPassonVariation> ConvertDataTable(DataTable dt)
        {
            List<ModOrderPassonVariation> data = null;

            data = dt.Rows.Cast<DataRow>().Select(row => new ModOrderPassonVariation

            {
                CCLIENTCODE = bllBase.String(row["CCLIENTCODE"], true),
                CCLIENTNAME = bllBase.String(row["CCLIENTNAME"], true),
                CFAMILY = bllBase.String(row["CFAMILY"], true),
                CBRANCHCODE = bllBase.String(row["CBRANCHCODE"], true),
                CSUBFAMILY = bllBase.String(row["CSUBFAMILY"], true),
                CDEALERCODE = bllBase.String(row["CDEALERCODE"], true),
                CTEAMLEADER = bllBase.String(row["CTEAMLEADER"], true),
                CINTRODUCERCODE = bllBase.String(row["CINTRODUCERCODE"], true),
                CRELATIONSHIPCODE = bllBase.String(row["CRELATIONSHIPCODE"], true),
                CSUBBROKER1 = bllBase.String(row["CSUBBROKER1"], true),
                CSUBROKERNAME1 = bllBase.String(row["CSUBROKERNAME1"], true),
                NORDERPASSON1 = bllBase.Double(row["NORDERPASSON1"]),
                CSUBBROKER2 = bllBase.String(row["CSUBBROKER2"], true),
                CSUBROKERNAME2 = bllBase.String(row["CSUBROKERNAME2"], true),
                NORDERPASSON2 = bllBase.Double(row["NORDERPASSON2"]),
                CSUBBROKER3 = bllBase.String(row["CSUBBROKER3"], true),
                CSUBROKERNAME3 = bllBase.String(row["CSUBROKERNAME3"], true),
                NORDERPASSON3 = bllBase.Double(row["NORDERPASSON3"]),
                CSUBBROKER4 = bllBase.String(row["CSUBBROKER4"], true),
                CSUBROKERNAME4 = bllBase.String(row["CSUBROKERNAME4"], true),
                NORDERPASSON4 = bllBase.Double(row["NORDERPASSON4"]),
                RowState = "",

            }).ToList();

            return data;
        }

        #endregion
        /// <summary>
        /// lcFileName names the text file, and its ".txt" is swapped for ".zip" to locate the
        /// uploaded archive in the download folder, so "rates.txt" reads "rates.zip". The returned
        /// string is whatever the DAL upload gives back.
        /// </summary>
        public string RemissierOrderUpload(string lcFileName, string tcmainfilename)
        {
            string tcOpName = "Remissier_order_Upload";
            int lnOpCode = 2095;
            // The history entry is written before any file work, so it is recorded even when a
            // later step throws.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CloudBSECMB", tcOpName, lnOpCode, "", "", "", 0, true, 1);
            string result = "";
            StreamWriter sw = null;
            var strBase64 = Compressor.ConvertFileToByteArr((bllBase.getDownloadPath("", false)) + (lcFileName.Replace(".txt", ".zip")));
            string _downloadPath = bllBase.getDownloadPath((bllBase.getFileName()));
            using (MemoryStream msc = new MemoryStream(strBase64))
                {
                    ZipInputStream s = new ZipInputStream(msc);

                    ZipFile z = new ZipFile(msc);
                    // Directory entries are skipped, and each file entry is copied to
                    // _downloadPath through a 4 KB buffer.
                    foreach (ZipEntry entry in z)
                    {
                        if (!entry.IsFile)
                        {
                            continue;
                        }
                        String entryFileName = entry.Name;

                        byte[] buffer = new byte[4096];
                        Stream zipStream = z.GetInputStream(entry);

                        String fullZipToPath = Path.Combine(_downloadPath);
                        using (FileStream streamWriter = File.Create(fullZipToPath))
                        {
                            StreamUtils.Copy(zipStream, streamWriter, buffer);
                        }
                    }
                }
            byte[] logsfromuploadFileBuffer = Compressor.ConvertFileToByteArr((_downloadPath));
            // The extracted bytes must deserialize to a List of ModOrderPassonUpload, or the cast
            // throws. The XML file takes lcFileName without its last extension, so "rates.txt"
            // gives "rates". A name with no dot makes Remove throw, because LastIndexOf then
            // returns -1.
            List<Model.ModOrderPassonUpload> Plist = (List<Model.ModOrderPassonUpload>)Serialization.Server.Deserialize(logsfromuploadFileBuffer);
            XmlFileWriter.ListToXml<Model.ModOrderPassonUpload>(Plist, lcFileName.Remove(lcFileName.LastIndexOf('.')));
            string lfFinalfilename = lcFileName;
            var lcfullfilepath = (bllBase.getDownloadPath("", false) + lfFinalfilename);
            string Filedata = string.Empty;
            string responseString = string.Empty;
            // Each row becomes "client|p1|p2|p3|p4|" plus a newline, so client C1 with shares 10,
            // 0, 0 and 0 gives "C1|10|0|0|0|". A lone "|" is appended after the last row, so an
            // empty list still produces a one-character file.
            for (int i = 0; i < Plist.Count; i++)
            {

                Filedata = Filedata + Plist[i].CCLIENTCODE + "|" +
                    Plist[i].NORDERPASSON1 + "|" + Plist[i].NORDERPASSON2 + "|" + Plist[i].NORDERPASSON3 + "|" + Plist[i].NORDERPASSON4 + "|" + "\n";
            }
            Filedata += "|";
            // This overwrites the text file named lcFileName in the download folder, which is the
            // name then passed to the DAL.
            sw = new System.IO.StreamWriter(lcfullfilepath);

            Byte[] Buffer = System.Text.Encoding.UTF8.GetBytes(Filedata);
            sw.Write(Filedata);
            sw.Close();
            
            if (!String.IsNullOrWhiteSpace(lcfullfilepath))
            {
                // The DAL receives the text file name, the main file name and the user's directory
                // from bllCommon.filedirectory.
                result = new DAL.dalOrderPassonVariation(CurrUserObj).UploadRemiOrderPassOnFile(lfFinalfilename, tcmainfilename, bllCommon.filedirectory(CurrUserObj));
            }

            return result;
        }
        /// <summary>
        /// Logs under its own operation name with the same code, then sends lcFileName unchanged to
        /// the same DAL upload, so the file must already be in the form the DAL expects.
        /// </summary>
        public string BulkRemiOrdUpload(string lcFileName, string tcmainfilename)
        {
            string tcOpName = "Bulk_Remi_order_Upload";
            int lnOpCode = 2095;
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CloudBSECMB", tcOpName, lnOpCode, "", "", "", 0, true, 1);
            String result = "";
            result = new DAL.dalOrderPassonVariation(CurrUserObj).UploadRemiOrderPassOnFile(lcFileName, tcmainfilename, bllCommon.filedirectory(CurrUserObj));

            return result;
        }
    }
}
