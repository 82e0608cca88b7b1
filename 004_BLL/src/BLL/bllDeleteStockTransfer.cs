/*
 * Reads stock-transfer rows for a deletion screen and applies the deletions the client sends back.
 * getDeleteStockTransfer pulls a DataTable from dalDeleteStockTransfer, maps each row to a
 * modDeleteStockTransfer marked Deleted, and returns the list serialized and compressed through
 * Compressor. setDeleteStockTransfer runs the other way: it reads a compressed file the client
 * placed in the download folder, deserializes the list, writes it to a fixed XML file and gives
 * that location to the DAL. Each call builds a fresh DAL object from the user supplied to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DAL;
using Model;


namespace BLL
{
    public class bllDeleteStockTransfer : BllDisposable
    {


        /// <summary>
        /// Current user, set once in the constructor and handed to every DAL object this class
        /// creates.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        public bllDeleteStockTransfer(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// The filters go to the DAL query unchanged. A null or empty result throws "No Record To
        /// Display" rather than returning an empty package, so callers must treat that exception as
        /// the no-data case.
        /// </summary>
        public clsZipFile getDeleteStockTransfer(int nAngleselection, string cDematsettlementfilter, DateTime dStartdate, DateTime dEnddate, string cScripfilter)
        {
            DataTable dt = new dalDeleteStockTransfer(this.CurrUserObj).getDeleteStockTransfer(nAngleselection, cDematsettlementfilter, dStartdate, dEnddate, cScripfilter);
            if (dt == null || dt.Rows.Count == 0)
                throw new Exception("No Record To Display");

            List<Model.modDeleteStockTransfer> lstgrid = GetDeleteStockTransferInformation(dt);

            List<ListContainer> listContainer = new List<ListContainer>();
            // The list is serialized to one byte array and wrapped as a single-entry container
            // collection, which Execute packs into the returned clsZipFile.
            listContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstgrid, "") });

            return Compressor.Execute<List<ListContainer>>(listContainer, true);
        }


        public string setDeleteStockTransfer(string cTradexmlfile)
        {
            string status = string.Empty;

            // The incoming name is resolved through GetDownloadFilePath first. A name that points
            // outside the download folder throws here, before any file is read.
            byte[] byteArrFromFile = Compressor.ConvertFileToByteArr(GetDownloadFilePath(cTradexmlfile));

            byte[] UncompressByteArray = Compressor.getUncompressByteArray(byteArrFromFile);
            // The compressed bytes are released once uncompressed, because only the uncompressed
            // copy is used from here on.
            byteArrFromFile = null;
            List<modDeleteStockTransfer> authtrans = Serialization.Server.Deserialize(UncompressByteArray) as List<modDeleteStockTransfer>;
            // The same fixed name is used on every call, so each call overwrites the XML written
            // by the previous one.
            string cgridxml = "dematsharedivappadv_table.xml";
            XmlFileWriter.ListToXml(authtrans, cgridxml);

            bool result = new dalDeleteStockTransfer(this.CurrUserObj).setDeleteStockTransfer(bllBase.getDownloadPath("") + cgridxml + @"\", out status);

            // HasError inspects the DAL's status text and, on error, replaces status with the
            // cleaned message that is thrown. A false result with no error text returns that
            // status instead of cSuccess.
            if (ErrorHelper.HasError(status, out status))
            {
                throw new Exception(status);
            }

            return result ? Constants.cSuccess : status;
        }


        /// <summary>
        /// Resolves a client-supplied file name inside the download folder, comparing without case.
        /// Example: with download path C:\dl\, the prefix becomes C:\dl\. The name a.dat resolves
        /// to C:\dl\a.dat and passes, while ..\a.dat resolves to C:\a.dat and throws "Invalid file
        /// name".
        /// </summary>
        private static string GetDownloadFilePath(string cFileName)
        {
            string downloadPath = bllBase.getDownloadPath("");
            // When the download path ends with a separator, appending "_" before taking the
            // directory yields that folder itself rather than its parent.
            string root = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(downloadPath + "_"));
            string fullPath = System.IO.Path.GetFullPath(downloadPath + cFileName);
            // Trimming and then re-adding one separator makes the prefix end with exactly one, so
            // a sibling folder such as C:\dl2 cannot match C:\dl.
            string prefix = root.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                throw new Exception("Invalid file name");
            return fullPath;
        }


        /// <summary>
        /// Builds one modDeleteStockTransfer per row, with ROWSTATE always set to Deleted. Returns
        /// null for an empty table, although getDeleteStockTransfer has already thrown before
        /// reaching that case.
        /// </summary>
        private List<Model.modDeleteStockTransfer> GetDeleteStockTransferInformation(DataTable dt)
        {
            List<Model.modDeleteStockTransfer> lstgrid = null;

            if (dt.Rows.Count == 0)
                return null;
            else
            {
                lstgrid = (from DataRow dr in dt.Rows
                           select new Model.modDeleteStockTransfer
                           {
                               // Each value is looked up by column name, so these names must match
                               // the DAL result set. Text and the two Int64 fields use the TryGet
                               // readers, while the Int32 and date fields use the Get readers.
                               CEXCHCODE = BLLConverter.TryGetString(dr, "CEXCHCODE"),
                               CBOOKTYPE = BLLConverter.TryGetString(dr, "CBOOKTYPE"),
                               NSETTLEMENT = BLLConverter.GetInt32(dr, "NSETTLEMENT"),
                               DDTOFTRAN = BLLConverter.GetDateTime(dr, "DDTOFTRAN"),
                               CSCRIPCODE = BLLConverter.TryGetString(dr, "CSCRIPCODE"),
                               CSCRIPNAME = BLLConverter.TryGetString(dr, "CSCRIPNAME"),
                               CISINCODE = BLLConverter.TryGetString(dr, "CISINCODE"),
                               CCLIENTCODE = BLLConverter.TryGetString(dr, "CCLIENTCODE"),
                               CCLIENTNAME = BLLConverter.TryGetString(dr, "CCLIENTNAME"),
                               CDEALERCODE = BLLConverter.TryGetString(dr, "CDEALERCODE"),
                               CDIRNAME = BLLConverter.TryGetString(dr, "CDIRNAME"),
                               NGIVQTY = BLLConverter.GetInt32(dr, "NGIVQTY"),
                               CTRANSFERFLAG = BLLConverter.TryGetString(dr, "CTRANSFERFLAG"),
                               DTRANSFERDATE = BLLConverter.GetDateTime(dr, "DTRANSFERDATE"),
                               NSUBTRANS = BLLConverter.GetInt32(dr, "NSUBTRANS"),
                               CBOOKTYPECODE = BLLConverter.TryGetString(dr, "CBOOKTYPECODE"),
                               CDELETEFLAG = BLLConverter.TryGetString(dr, "CDELETEFLAG"),
                               NTRANSACTION = BLLConverter.TryGetInt64(dr, "NTRANSACTION"),
                               CFAMILYCODE = BLLConverter.TryGetString(dr, "CFAMILYCODE"),
                               CBRANCHCODE = BLLConverter.TryGetString(dr, "CBRANCHCODE"),
                               CTERMCODE = BLLConverter.TryGetString(dr, "CTERMCODE"),
                               CTEAMLEADER =BLLConverter.TryGetString(dr, "CTEAMLEADER"),
                               CINTRODUCERCODE =BLLConverter.TryGetString(dr, "CINTRODUCERCODE"),
                               CRELATIONSHIPCODE = BLLConverter.TryGetString(dr, "CRELATIONSHIPCODE"),
                               CSUBFAMILY =BLLConverter.TryGetString(dr, "CSUBFAMILY"),
                               CDIRCLIENT =BLLConverter.TryGetString(dr, "CDIRCLIENT"),
                               NNEWTRANSACTION = BLLConverter.GetInt32(dr, "NNEWTRANSACTION"),
                               NNEWSUBTRANS = BLLConverter.TryGetInt64(dr, "NNEWSUBTRANS"),
                               ROWSTATE = "Deleted"
                           }).ToList();
            }
            return lstgrid;
        }
    }

}
