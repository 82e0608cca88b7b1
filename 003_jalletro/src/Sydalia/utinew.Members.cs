using System;
using System.Data;
using System.Linq;
using Ldcommon;
using OracleErrortrap;

namespace Sydalia
{
    /// <summary>
    /// The reports DAL asks utinew for. Each runs its stored procedure on the session's
    /// connection and returns the rows it gives (null when it fails); the status is left in the
    /// session's gcErrormessage.
    /// </summary>
    public partial class utinew : IDisposable
    {
        /// <summary>The domicile countries (tnAngleselection 1) or the delivery rules (2).</summary>
        public DataTable getScbdomiciledetails(int tnAngleselection, ldclasslibrary loLdcommon)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.getScbdomiciledetails", "p_angleselection", tnAngleselection);
        }

        /// <summary>The clients' funds as actually settled on the transaction date, at the market date.</summary>
        public DataTable Actualsettlementofclfund(ldclasslibrary loLdcommon, DateTime tdTransactiondate, DateTime tdMarketdate)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.Actualsettlementofclfund", "p_transactiondate", tdTransactiondate, "p_marketdate", tdMarketdate);
        }

        /// <summary>The audit trail of an operator's (or every operator's) work between two dates.</summary>
        public DataTable AuditUsukdetails(DateTime tdStartdate, DateTime tdEnddate, int tnDatasessionid, string tcOperator, int tnAngleselection, ldclasslibrary loLdcommon)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.AuditUsukdetails", "p_startdate", tdStartdate, "p_enddate", tdEnddate, "p_operator", tcOperator, "p_angleselection", tnAngleselection);
        }

        /// <summary>
        /// The Norkom client master: every client, or those opened (tnEntiredate 0) or modified
        /// (tnEntiremodified 0) between the two dates, of a branch and region when given.
        /// </summary>
        public DataTable getNorkom(ldclasslibrary loLdcommon, int tnAngleselection, int tnEntiredate, DateTime tdFromdate, DateTime tdTodate, int tnEntiremodified, string tcBranchcode, string tcRegioncode)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.getNorkom", "p_angleselection", tnAngleselection, "p_entiredate", tnEntiredate, "p_fromdate", tdFromdate, "p_todate", tdTodate,
                "p_entiremodified", tnEntiremodified, "p_branchcode", tcBranchcode, "p_regioncode", tcRegioncode);
        }

        /// <summary>The positions the automatic square-off closed on a day, set against the trades.</summary>
        public DataTable Autopostionsqoffreconcile(ldclasslibrary loLdcommon, DateTime tdTransactiondate)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.Autopostionsqoffreconcile", "p_transactiondate", tdTransactiondate);
        }

        /// <summary>
        /// The clients' positions to square off automatically: the debit over tnMinsquareoffdebit,
        /// valued below market by tnBelowmktpercent, with the brokerage (tnBrokpercent, at least
        /// tnMinbrokerage) by the given method.
        /// </summary>
        public DataTable AutoPositionSquareoff(ldclasslibrary loLdcommon, DateTime tdTransactiondate, DateTime tdMarketdate, double tnMinbrokerage, double tnBrokpercent, double tnBelowmktpercent,
            string tcSqoffmethod, int tnMinsquareoffdebit, int tnAngleselection, int tnPreviousyear, int tnIgnoresebimtf, int tnSebimtfproductcode)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.AutoPositionSquareoff", "p_transactiondate", tdTransactiondate, "p_marketdate", tdMarketdate, "p_minbrokerage", tnMinbrokerage,
                "p_brokpercent", tnBrokpercent, "p_belowmktpercent", tnBelowmktpercent, "p_sqoffmethod", tcSqoffmethod, "p_minsquareoffdebit", tnMinsquareoffdebit,
                "p_angleselection", tnAngleselection, "p_previousyear", tnPreviousyear, "p_ignoresebimtf", tnIgnoresebimtf, "p_sebimtfproductcode", tnSebimtfproductcode);
        }

        /// <summary>The clients' positions due for square-off on the day, by market, illiquid and POA dates.</summary>
        public DataTable PositionSquareoff(ldclasslibrary loLdcommon, DateTime tdCurrentdate, DateTime tdMarketdate, DateTime tdIlliquiddate, DateTime tdPoadate, int tnPreviousyear, int tnIgnoresebimtf,
            int tnSebimtfproductcode, int tnOnlysebimtf)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.PositionSquareoff", "p_currentdate", tdCurrentdate, "p_marketdate", tdMarketdate, "p_illiquiddate", tdIlliquiddate, "p_poadate", tdPoadate,
                "p_previousyear", tnPreviousyear, "p_ignoresebimtf", tnIgnoresebimtf, "p_sebimtfproductcode", tnSebimtfproductcode, "p_onlysebimtf", tnOnlysebimtf);
        }

        /// <summary>The market, illiquid and POA dates the square-off of the day works with.</summary>
        public DataTable PositionSquareoffdates(ldclasslibrary loLdcommon, DateTime tdCurrentdate, int tnPreviousyear)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.PositionSquareoffdates", "p_currentdate", tdCurrentdate, "p_previousyear", tnPreviousyear);
        }

        /// <summary>The client's depository accounts for his 2-or-3-in-one account.</summary>
        public DataTable getWmsdpdetails(string tcClientcode, ldclasslibrary loLdcommon)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.getWmsdpdetails", "p_clientcode", tcClientcode);
        }

        /// <summary>The client's bank accounts for his 2-or-3-in-one account.</summary>
        public DataTable getWmsbankdetails(string tcClientcode, ldclasslibrary loLdcommon)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.getWmsbankdetails", "p_clientcode", tcClientcode);
        }

        /// <summary>The client's 2-or-3-in-one account: trading, bank and depository together.</summary>
        public DataTable get2or3inonedetails(string tcClientcode, ldclasslibrary loLdcommon)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.get2or3inonedetails", "p_clientcode", tcClientcode);
        }

        /// <summary>The upfront brokerage received from the clients between the two dates.</summary>
        public DataTable Upfrontbrokerage(DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.Upfrontbrokerage", "p_startdate", tdStartdate, "p_enddate", tdEnddate);
        }

        /// <summary>Saves the expiry date up to which the upfront brokerage of the exported file counts. True when saved.</summary>
        public bool UpfrontSaveExpirydate(ldclasslibrary loLdcommon, string tcExportfile, string tdExpirydate)
        {
            return oraprocedure.Execute(loLdcommon, "pkg_utinew.UpfrontSaveExpirydate", "p_exportfile", tcExportfile, "p_expirydate", tdExpirydate);
        }

        /// <summary>
        /// The refund of unused upfront brokerage: posts its journal (series, narration, special
        /// JV, offset and GST offset accounts, special book type and settlement) on the journal
        /// date for the branches and exchanges given, and writes the journal's lines to a file in
        /// tcFilepath, named in tcFilename. Returns the lines posted.
        /// </summary>
        public DataTable Upfrontrefund(ldclasslibrary loLdcommon, int tnAngleselection, string tcFilepath, string tcBranchfilter, string tcSeriestag, string tcExchangefilter,
            string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcSpecialjv, string tcOffsetaccount, string tdJournaldate,
            string tcSpecialbooktypecode, string tnSpecialvallan, ref string tcFilename, string tcExportfile, string tcCgstoffsetaccount, string tcSgstoffsetaccount,
            string tcIgstoffsetaccount)
        {
            DataTable loDatatable = oraprocedure.Fill(loLdcommon, "pkg_utinew.Upfrontrefund", "p_angleselection", tnAngleselection, "p_branchfilter", tcBranchfilter,
                "p_seriestag", tcSeriestag, "p_exchangefilter", tcExchangefilter, "p_narrationline1", tcNarrationline1, "p_narrationline2", tcNarrationline2,
                "p_narrationline3", tcNarrationline3, "p_narrationline4", tcNarrationline4, "p_specialjv", tcSpecialjv, "p_offsetaccount", tcOffsetaccount,
                "p_journaldate", tdJournaldate, "p_specialbooktypecode", tcSpecialbooktypecode, "p_specialvallan", tnSpecialvallan, "p_exportfile", tcExportfile,
                "p_cgstoffsetaccount", tcCgstoffsetaccount, "p_sgstoffsetaccount", tcSgstoffsetaccount, "p_igstoffsetaccount", tcIgstoffsetaccount);
            if (loDatatable == null)
                return null;
            string lcFile = oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, "Upfrontrefund_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".txt", "|");
            if (lcFile == null)
                return null;
            tcFilename = lcFile;
            return loDatatable;
        }

        /// <summary>The clients' pledges set against their POA holdings on the day; only the mismatches when tnOnlyerror is 1.</summary>
        public DataTable PledgePoareconcilation(int tnAngleselection, DateTime tdTransactiondate, ldclasslibrary loLdcommon, int tnOnlyerror = 0)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.PledgePoareconcilation", "p_angleselection", tnAngleselection, "p_transactiondate", tdTransactiondate, "p_onlyerror", tnOnlyerror);
        }

        /// <summary>The balances of the client (SCSI) bank accounts up to the reconciliation date.</summary>
        public DataSet SCSIbankbalancesummary(ldclasslibrary loLdcommon, DateTime tdRecouptodate)
        {
            return oraprocedure.FillSet(loLdcommon, "pkg_utinew.SCSIbankbalancesummary", 1, "p_recouptodate", tdRecouptodate);
        }

        /// <summary>The clients' HRRT register between the two dates.</summary>
        public DataTable getHrrtRegister(ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.getHrrtRegister", "p_startdate", tdStartdate, "p_enddate", tdEnddate);
        }

        /// <summary>The GST details of the bills between the two dates, for the GST return.</summary>
        public DataTable gstExport(ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.gstExport", "p_startdate", tdStartdate, "p_enddate", tdEnddate);
        }

        /// <summary>
        /// The dormant and suspended clients: opened between the opening dates (every date when
        /// tnEntireopdate is 1) and whose status changed between the status dates (every date when
        /// tnEntireclstatus is 1).
        /// </summary>
        public DataTable DormantSuspensionDetails(string tnEntireopdate, string tnEntireclstatus, string tdOpeningfrom, string tdOpeningto, string tdClientstatusfrom,
            string tdClientstatusto, ldclasslibrary loLdcommon)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.DormantSuspensionDetails", "p_entireopdate", tnEntireopdate, "p_entireclstatus", tnEntireclstatus,
                "p_openingfrom", tdOpeningfrom, "p_openingto", tdOpeningto, "p_clientstatusfrom", tdClientstatusfrom, "p_clientstatusto", tdClientstatusto);
        }

        /// <summary>
        /// The upfront income received between the two dates: of the receipt and PAN given, for
        /// the products and terminals chosen (the first column of each table; every one when the
        /// table is empty or not given).
        /// </summary>
        public DataTable UpfrontIncome(ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate, string tcReceiptno, string tcPangir, DataTable tblProducts, DataTable tblTerminals)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.UpfrontIncome", "p_startdate", tdStartdate, "p_enddate", tdEnddate, "p_receiptno", tcReceiptno, "p_pangir", tcPangir,
                "p_products", Firstcolumn(tblProducts), "p_terminals", Firstcolumn(tblTerminals));
        }

        private static string Firstcolumn(DataTable loDatatable)
        {
            if (loDatatable == null || loDatatable.Columns.Count == 0)
                return string.Empty;
            return string.Join(",", loDatatable.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[0]).Trim()));
        }

        /// <summary>Adds the global positions of the XML file to the clients' positions. Returns the positions added.</summary>
        public DataTable Globalposaddition(string tcGlobalxmlfile, ldclasslibrary loLdcommon)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcGlobalxmlfile);
            return lcXmldata == null ? null : oraprocedure.Fill(loLdcommon, "pkg_utinew.Globalposaddition", "p_xmldata", lcXmldata);
        }

        /// <summary>
        /// The clients' global net outstanding position across exchanges, book types and
        /// settlements (every one or those given) between the two dates, by the filters given;
        /// from the trades alone when tlOntrade.
        /// </summary>
        public DataTable globalnetoutstandingposition(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement,
            DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring,
            int tnIgnoreexchange, string tcHavingfilter, string tcTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreextra, int tnMarkethistory,
            DateTime tdMarketdate, string tcFirmfilter, ldclasslibrary loLdcommon, string tcProductfilter, string tcScripfilter, ldclasslibrary loAldeRia, bool tlOntrade)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.globalnetoutstandingposition", "p_entireexchange", tnEntireexchange, "p_exchangecode", tcExchangecode,
                "p_entirebooktype", tnEntirebooktype, "p_booktypecode", tcBooktypecode, "p_startsettlement", tnStartsettlement, "p_endsettlement", tnEndsettlement,
                "p_startdate", tdStartdate, "p_enddate", tdEnddate, "p_ignorefirmnumber", tnIgnorefirmnumber, "p_angleselection", tnAngleselection, "p_mainstring", tcMainstring,
                "p_substring", tcSubstring, "p_ignoreexchange", tnIgnoreexchange, "p_havingfilter", tcHavingfilter, "p_transactiontype", tcTransactiontype,
                "p_ignorebroughtforward", tlIgnorebroughtforward ? 1 : 0, "p_clientfilter", tcClientfilter, "p_ignoreextra", tnIgnoreextra, "p_markethistory", tnMarkethistory,
                "p_marketdate", tdMarketdate, "p_firmfilter", tcFirmfilter, "p_productfilter", tcProductfilter, "p_scripfilter", tcScripfilter, "p_ontrade", tlOntrade ? 1 : 0);
        }

        /// <summary>
        /// The client (SCSI) bank accounts' balances as on the date, for the exchange, written to
        /// tcFilename (its folder tcFilepath). Returns the balances written.
        /// </summary>
        public DataTable ExportSCSIBank(ldclasslibrary loLdcommon, string tcFilepath, string tcFilename, DateTime tdTransactiondate)
        {
            DataTable loDatatable = oraprocedure.Fill(loLdcommon, "pkg_utinew.ExportSCSIBank", "p_transactiondate", tdTransactiondate);
            if (loDatatable == null || oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, System.IO.Path.GetFileName(tcFilename), ",") == null)
                return null;
            return loDatatable;
        }

        /// <summary>Updates the client bank accounts' balances from the bank's file for the exchange, as on the record date. True when updated.</summary>
        public bool UpdateBankAccountBalance(string tcFilename, string tcExchangecode, DateTime tdRecorddate, ldclasslibrary loLdcommon)
        {
            string lcFiledata = oraprocedure.Xmldata(loLdcommon, tcFilename);
            return lcFiledata != null && oraprocedure.Execute(loLdcommon, "pkg_utinew.UpdateBankAccountBalance", "p_filedata", lcFiledata, "p_exchangecode", tcExchangecode,
                "p_recorddate", tdRecorddate);
        }

        /// <summary>utinew holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
