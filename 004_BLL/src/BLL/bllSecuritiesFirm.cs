/*
 * Supplies securities-firm data to callers as zipped output. StockstoUnpledge reads a DataTable
 * through the data layer, converts its rows to model objects with DtToList and hands that list to
 * Execute with fixed flags. SecuritiesFirmDos logs a print action, has a text report written to a
 * file and zips that file. The current user set in the constructor is passed to each data-layer
 * object created here.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using SF = Model.modSecuritiesFirm;
using clsZip = Model.clsZipFile;

using static BLL.ServerZip;
using static BLL.Compressor;

namespace BLL
{
    public class bllSecuritiesFirm : BllDisposable
    {
        public bllSecuritiesFirm(Model.modUser vCurrUserObj)
        {

            currUserobj = vCurrUserObj;
        }

        #region Properties

        public Model.modUser currUserobj
        {
            get;
            set;

        }
        #endregion
        /// <summary>
        /// All filter arguments go unchanged to the data-layer query of the same name; the result
        /// is whatever Execute builds from the mapped rows.
        /// </summary>
        public clsZip StockstoUnpledge(string tcMainString, string tcSubstring, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter,
    string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcDpid, DateTime tdHoldingupto, string tcBentopoolFilter,
    int tnShortagebuffer)
        {
            DataTable dt = new DAL.dalSecuritiesFirm(currUserobj).StockstoUnpledge(tcMainString, tcSubstring, tcExchangecode, tcBooktypecode, tnStartsettlement, tcNodelfilter, tcPhysicalfilter,
                                                                                    tcDematfilter, tcSettlementfilter, tcDpid, tdHoldingupto, tcBentopoolFilter, tnShortagebuffer);
            var l = DtToList(dt);
            return Execute(l, true, false, "");
        }
        /// <summary>
        /// Maps one model object per row, so an empty table gives an empty list; the table must
        /// hold every column named below, or indexing a missing one throws.
        /// </summary>
        private List<SF> DtToList(DataTable dt)
        {
            List<SF> lst = null;

            lst = (from m in dt.Rows.Cast<DataRow>()
                   select new SF
                   {
                       CDPCODE = bllBase.String(m["CDPCODE"], true),
                       CSCRIPCODE = bllBase.String(m["CSCRIPCODE"], true),
                       CSCRIPNAME = bllBase.String(m["CSCRIPNAME"], true),
                       CISINCODE = bllBase.String(m["CISINCODE"], true),
                       NFREEQUANTITY = bllBase.Double(m["NFREEQUANTITY"]),
                       NPLEDGEQUANTITY = bllBase.Double(m["NPLEDGEQUANTITY"]),
                       NTRFQUANTITY = bllBase.Double(m["NTRFQUANTITY"]),
                       NUNPLEDGEQTY = bllBase.Double(m["NUNPLEDGEQTY"]),
                       NSHORTFALL = bllBase.Double(m["NSHORTFALL"]),

                   }).ToList();

            return lst;
        }

        public clsZip SecuritiesFirmDos(string FileName, string TransactionText, string ExpectedText, string ctxtFileName, string tcAction, int tnNoOfCopies, string RunDate, string RunTime)
        {
            int lnMenuId = 1476;
            string lcMenuHead = "Off-Us Securities Firm";
            // The print is recorded in option history before the report is written, so a failure
            // while printing still leaves the log entry.
            new DAL.dalLDClassLibrary(currUserobj).OptionHistory("Print", lcMenuHead, lnMenuId, "Delivery Instruction Slip", "", "", 0, true, 1);
            var ldosDIS = new dosArbitrageCashDerivative();
            ldosDIS.tcReportselect = tcAction;
            ldosDIS.tnTotcopies = tnNoOfCopies;
            ldosDIS.tnEntireexchange = 0;
            // "TXT" is appended directly with no dot, so a given name "slip" becomes "slipTXT"; a
            // blank or whitespace name falls back to bllBase.getFileName().
            ldosDIS.tcOutputfile = (String.IsNullOrWhiteSpace(ctxtFileName) ? bllBase.getFileName() : ctxtFileName) + "TXT";
            ldosDIS.PrintBodySecurities(FileName, currUserobj.CompanyName, currUserobj.FinancialYear, TransactionText, ExpectedText, tnNoOfCopies, RunDate, RunTime);
            // The returned zip wraps the file just written by PrintBodySecurities at the path set
            // above.
            return ServerZip.fnZipData(ldosDIS.tcOutputfile);
        }
    }
}
