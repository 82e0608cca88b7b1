/*
 * Fetches demat transfer rows through dalActualDematData, maps the returned DataTables into lists
 * of GetInterSettlementTransfer, and returns them compressed as a clsZipFile. GetActualDematData
 * packs two lists, the transfer rows and the client IDs, into one compressed container.
 * getActualDematDataDosFile reads a compressed container back from the download folder, prints its
 * first list through dosActualDematData.Ledger, and zips the printed output file. The user object
 * given to the constructor goes to every DAL call and also supplies the financial year and company
 * name for printing.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Linq;

using DAL;
using Model;
using BLL;

#endregion NameSpaces

namespace BLL
{
    #region bllActualDematData

    /// <summary>
    /// Each public method creates its own dalActualDematData with currUserobj, so the property must
    /// be set before any call.
    /// </summary>
    public class bllActualDematData : BllDisposable
    {
        #region Contructor

        public bllActualDematData(modUser vCurrUserObj)
        {
            this.currUserobj = vCurrUserObj;
        }
        #endregion

        #region Properties

        public modUser currUserobj { get; set; }

        #endregion

        #region Public Methods

        public clsZipFile GetActualDematData(long tnLastserialno, string tcSlipbookxmlfile, string tcDpid, string tcDepository, int tnOptionselected, string tcExchangecode, DateTime tdExecutiondate, int tnEntireserialno, long tnStartserial, long tnEndserial, string tcParentbroker, string tcOperation, int tnReinitialize,int tnClubisin, string tcOrderby,double tnMarketvalue)
        {
            // Only the first table of each returned DataSet is read; if the DataSet has no tables,
            // the Tables[0] lookup throws.
            DataSet dataset = new dalActualDematData(this.currUserobj).GetActualDematData(tnLastserialno, tcSlipbookxmlfile, tcDpid, tcDepository , tnOptionselected, tcExchangecode, tdExecutiondate, tnEntireserialno, tnStartserial, tnEndserial, tcParentbroker, tcOperation,tnReinitialize, tnClubisin, tcOrderby, tnMarketvalue);
            List<GetInterSettlementTransfer> vquery = FillInterSettlement(dataset.Tables[0]);
            DataSet dataset1 = new dalActualDematData(this.currUserobj).GetClientCode(tcExchangecode);
            List<GetInterSettlementTransfer> vquery2 = FillClientCode(dataset1.Tables[0]);
            List<ListContainer> tmp = new List<ListContainer>();

            // The order of the array fixes the container order: index 0 holds the transfer rows
            // and index 1 the client IDs, and getActualDematDataDosFile reads index 0.
            tmp = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(vquery), Compressor.ExeByte(vquery2) });
            return Compressor.Execute(tmp, true, false, "");
        }

        public static List<GetInterSettlementTransfer> FillInterSettlement(DataTable vDataTable)
        {
            List<GetInterSettlementTransfer> vquery = null;
            try
            {
                // Every named column must exist in the table, or the row indexer throws; values
                // pass through the bllBase converters. Zero rows give an empty list, not null.
                vquery = vDataTable.Rows.Cast<DataRow>().Select(c => new GetInterSettlementTransfer()
                {
                    Transaction = bllBase.String(c["Transaction"], true),
                    Subtrans = bllBase.String(c["Subtrans"], true),
                    Givqty = bllBase.Int32(c["Givqty"]),
                    CBookType = bllBase.String(c["CBookType"], true),
                    Vallan = bllBase.Int32(c["Vallan"]),
                    Givdepository = bllBase.String(c["Givdepository"], true),
                    InterSerial = bllBase.Int64(c["InterSerial"]),
                    Isincode = bllBase.String(c["Isincode"], true),
                    CDPCODE = bllBase.String(c["CDPCODE"], true),
                    CDPID = bllBase.String(c["CDPID"], true),
                    Compcode = bllBase.String(c["Compcode"], true),
                    Shortscrip = bllBase.String(c["Shortscrip"], true),
                    Exchcode = bllBase.String(c["Exchcode"], true),
                    CMAINMEMBER = bllBase.String(c["CMAINMEMBER"], true),
                    CDSLDPCode = bllBase.String(c["CDSLDPCode"], true),
                    Market1 = bllBase.String(c["Market1"], true),
                    CPrincipal = bllBase.String(c["CPrincipal"], true),
                    ICPREFIX = bllBase.String(c["ICPREFIX"], true),
                }).ToList();
            }
            finally
            { }
            return vquery;
        }

        public static List<GetInterSettlementTransfer> FillClientCode(DataTable vDataTable)
        {
            List<GetInterSettlementTransfer> vquery = null;
            try
            {
                // Only the npsaccno column is copied, into NSDLClientID; every other property
                // keeps its default value.
                vquery = vDataTable.Rows.Cast<DataRow>().Select(c => new GetInterSettlementTransfer()
                {
                    NSDLClientID = bllBase.String(c["npsaccno"], true),
                }).ToList();
            }
            finally
            { }
            return vquery;
        }
        public clsZipFile GetLastSlipNumber(string Depository, string SlipBookNumber, string Exchange)
        {
            DataSet dataset = new dalActualDematData(this.currUserobj).GetLastSlipNumber(Depository, SlipBookNumber, Exchange);
            // Unlike GetActualDematData, this compresses the single list directly rather than
            // wrapping it in a ListContainer collection.
            return Compressor.Execute(FillLastSlipNumber(dataset.Tables[0]), true, false, "");
        }

        public static List<GetInterSettlementTransfer> FillLastSlipNumber(DataTable vDataTable)
        {
            List<GetInterSettlementTransfer> vquery = null;
            try
            {
                vquery = vDataTable.Rows.Cast<DataRow>().Select(c => new GetInterSettlementTransfer()
                {
                    LastSlipNumber = bllBase.Int32(c["LastSlipNumber"]),
                }).ToList();
            }
            finally
            { }
            return vquery;
        }
        public clsZipFile getActualDematDataDosFile(string _ListFilename, string Depositor, string DPID, string Operation, string MarketType, DateTime ExecutionDate,
            string Address, string cOutputFileName, int tnNoOfCopies, string DepositoryName, string tcAction,bool ExtraBlankLine)
        {
            // extracting server binary file from temporary location
            byte[] objData = Compressor.ConvertFileToByteArr(ResolveDownloadFile(_ListFilename));
            // The file is expected to hold a compressed List<ListContainer>; only the first entry
            // is unpacked here, and any later entries are ignored.
            List<ListContainer> tmp = Compressor.DecompExecute<List<ListContainer>>(objData);
            List<GetInterSettlementTransfer> vQuery = Compressor.DecompExecute<List<GetInterSettlementTransfer>>(tmp[0].ListItem);
            string[] tmpFName = (cOutputFileName ?? string.Empty).Split(new char[] { '+' });
            // A null or whitespace output name falls back to bllBase.getFileName(), and the same
            // name is then passed to ServerZip for zipping.
            dosActualDematData.Ledger objProcess = new dosActualDematData.Ledger() { tcReportselect = tcAction, tnTotcopies = tnNoOfCopies, tcOutputfile = (string.IsNullOrWhiteSpace(cOutputFileName) ? bllBase.getFileName() : cOutputFileName) };
            objProcess.PrintBody(vQuery, Depositor, DPID, ExecutionDate, Operation, this.currUserobj.FinancialYear, this.currUserobj.CompanyName, ExtraBlankLine, Address, DepositoryName);
            return ServerZip.fnZipData(objProcess.tcOutputfile);
        }
        #endregion

        /// <summary>
        /// Turns a caller-supplied name into a full path and refuses any path that resolves outside
        /// the download folder. Example: with a base of D:\dl\, the name ..\a.txt resolves to
        /// D:\a.txt, which does not start with D:\dl\, so it throws.
        /// </summary>
        private static string ResolveDownloadFile(string fileName)
        {
            string basePath = bllBase.getDownloadPath("");
            // Appending a character before GetDirectoryName makes a base path that ends in a
            // separator yield that folder itself, not its parent.
            string baseDir = Path.GetDirectoryName(Path.GetFullPath(basePath + "x"));
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(basePath + fileName);
            // The prefix test ignores case. An empty or whitespace name is refused even though it
            // would resolve to the base folder itself.
            if (string.IsNullOrWhiteSpace(fileName) || !fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", nameof(fileName));
            return fullPath;
        }
    }



    #endregion bllActualDematData
}
