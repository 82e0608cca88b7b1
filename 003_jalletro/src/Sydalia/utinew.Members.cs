using System;
using System.Data;
using System.Linq;
using Ldcommon;
using OracleErrortrap;

namespace Sydalia
{
    /// <summary>
    /// The reports DAL asks utinew for. Each runs the stored procedure of its name through the
    /// session (ldclasslibrary.Ld_Procedure) and returns the rows it gives; the status is left in the
    /// session's gcErrormessage.
    /// </summary>
    public partial class utinew : IDisposable
    {
        /// <summary>The domicile countries (tnAngleselection 1) or the delivery rules (2).</summary>
        public DataTable getScbdomiciledetails(int tnAngleselection, ldclasslibrary loLdcommon)
        {
            return loLdcommon.Ld_Procedure("getScbdomiciledetails", new string[0], "tnAngleselection", tnAngleselection).Tables[0].Copy();
        }

        /// <summary>The clients' funds as actually settled on the transaction date, at the market date.</summary>
        public DataTable Actualsettlementofclfund(ldclasslibrary loLdcommon, DateTime tdTransactiondate, DateTime tdMarketdate)
        {
            return loLdcommon.Ld_Procedure("Actualsettlementofclfund", new string[0], "tdTransactiondate", tdTransactiondate, "tdMarketdate", tdMarketdate).Tables[0].Copy();
        }

        /// <summary>The audit trail of an operator's (or every operator's) work between two dates.</summary>
        public DataTable AuditUsukdetails(DateTime tdStartdate, DateTime tdEnddate, int tnDatasessionid, string tcOperator, int tnAngleselection, ldclasslibrary loLdcommon)
        {
            return loLdcommon.Ld_Procedure("AuditUsukdetails", new string[0], "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcOperator", tcOperator, "tnAngleselection", tnAngleselection).Tables[0].Copy();
        }

        /// <summary>
        /// The Norkom client master: every client, or those opened (tnEntiredate 0) or modified
        /// (tnEntiremodified 0) between the two dates, of a branch and region when given.
        /// </summary>
        public DataTable getNorkom(ldclasslibrary loLdcommon, int tnAngleselection, int tnEntiredate, DateTime tdFromdate, DateTime tdTodate, int tnEntiremodified, string tcBranchcode, string tcRegioncode)
        {
            return loLdcommon.Ld_Procedure("getNorkom", new string[0], "tnAngleselection", tnAngleselection, "tnEntiredate", tnEntiredate, "tdFromdate", tdFromdate, "tdTodate", tdTodate,
                "tnEntiremodified", tnEntiremodified, "tcBranchcode", tcBranchcode, "tcRegioncode", tcRegioncode).Tables[0].Copy();
        }

        /// <summary>The positions the automatic square-off closed on a day, set against the trades.</summary>
        public DataTable Autopostionsqoffreconcile(ldclasslibrary loLdcommon, DateTime tdTransactiondate)
        {
            return loLdcommon.Ld_Procedure("Autopostionsqoffreconcile", new string[0], "tdTransactiondate", tdTransactiondate).Tables[0].Copy();
        }

        /// <summary>
        /// The clients' positions to square off automatically: the debit over tnMinsquareoffdebit,
        /// valued below market by tnBelowmktpercent, with the brokerage (tnBrokpercent, at least
        /// tnMinbrokerage) by the given method.
        /// </summary>
        public DataTable AutoPositionSquareoff(ldclasslibrary loLdcommon, DateTime tdTransactiondate, DateTime tdMarketdate, double tnMinbrokerage, double tnBrokpercent, double tnBelowmktpercent,
            string tcSqoffmethod, int tnMinsquareoffdebit, int tnAngleselection, int tnPreviousyear, int tnIgnoresebimtf, int tnSebimtfproductcode)
        {
            return loLdcommon.Ld_Procedure("AutoPositionSquareoff", new string[0], "tdTransactiondate", tdTransactiondate, "tdMarketdate", tdMarketdate, "tnMinbrokerage", tnMinbrokerage,
                "tnBrokpercent", tnBrokpercent, "tnBelowmktpercent", tnBelowmktpercent, "tcSqoffmethod", tcSqoffmethod, "tnMinsquareoffdebit", tnMinsquareoffdebit,
                "tnAngleselection", tnAngleselection, "tnPreviousyear", tnPreviousyear, "tnIgnoresebimtf", tnIgnoresebimtf, "tnSebimtfproductcode", tnSebimtfproductcode).Tables[0].Copy();
        }

        /// <summary>The clients' positions due for square-off on the day, by market, illiquid and POA dates.</summary>
        public DataTable PositionSquareoff(ldclasslibrary loLdcommon, DateTime tdCurrentdate, DateTime tdMarketdate, DateTime tdIlliquiddate, DateTime tdPoadate, int tnPreviousyear, int tnIgnoresebimtf,
            int tnSebimtfproductcode, int tnOnlysebimtf)
        {
            return loLdcommon.Ld_Procedure("PositionSquareoff", new string[0], "tdCurrentdate", tdCurrentdate, "tdMarketdate", tdMarketdate, "tdIlliquiddate", tdIlliquiddate, "tdPoadate", tdPoadate,
                "tnPreviousyear", tnPreviousyear, "tnIgnoresebimtf", tnIgnoresebimtf, "tnSebimtfproductcode", tnSebimtfproductcode, "tnOnlysebimtf", tnOnlysebimtf).Tables[0].Copy();
        }

        /// <summary>The market, illiquid and POA dates the square-off of the day works with.</summary>
        public DataTable PositionSquareoffdates(ldclasslibrary loLdcommon, DateTime tdCurrentdate, int tnPreviousyear)
        {
            return loLdcommon.Ld_Procedure("PositionSquareoffdates", new string[0], "tdCurrentdate", tdCurrentdate, "tnPreviousyear", tnPreviousyear).Tables[0].Copy();
        }

        /// <summary>The client's depository accounts for his 2-or-3-in-one account.</summary>
        public DataTable getWmsdpdetails(string tcClientcode, ldclasslibrary loLdcommon)
        {
            return loLdcommon.Ld_Procedure("getWmsdpdetails", new string[0], "tcClientcode", tcClientcode).Tables[0].Copy();
        }

        /// <summary>The client's bank accounts for his 2-or-3-in-one account.</summary>
        public DataTable getWmsbankdetails(string tcClientcode, ldclasslibrary loLdcommon)
        {
            return loLdcommon.Ld_Procedure("getWmsbankdetails", new string[0], "tcClientcode", tcClientcode).Tables[0].Copy();
        }

        /// <summary>The client's 2-or-3-in-one account: trading, bank and depository together.</summary>
        public DataTable get2or3inonedetails(string tcClientcode, ldclasslibrary loLdcommon)
        {
            return loLdcommon.Ld_Procedure("get2or3inonedetails", new string[0], "tcClientcode", tcClientcode).Tables[0].Copy();
        }

        /// <summary>The upfront brokerage received from the clients between the two dates.</summary>
        public DataTable Upfrontbrokerage(DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon)
        {
            return loLdcommon.Ld_Procedure("Upfrontbrokerage", new string[0], "tdStartdate", tdStartdate, "tdEnddate", tdEnddate).Tables[0].Copy();
        }

        /// <summary>Saves the expiry date up to which the upfront brokerage of the exported file counts. True when saved.</summary>
        public bool UpfrontSaveExpirydate(ldclasslibrary loLdcommon, string tcExportfile, string tdExpirydate)
        {
            loLdcommon.Ld_Procedure("UpfrontSaveExpirydate", new string[0], "tcExportfile", tcExportfile, "tdExpirydate", tdExpirydate);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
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
            DataTable loDatatable = loLdcommon.Ld_Procedure("Upfrontrefund", new string[0], "tnAngleselection", tnAngleselection, "tcBranchfilter", tcBranchfilter,
                "tcSeriestag", tcSeriestag, "tcExchangefilter", tcExchangefilter, "tcNarrationline1", tcNarrationline1, "tcNarrationline2", tcNarrationline2,
                "tcNarrationline3", tcNarrationline3, "tcNarrationline4", tcNarrationline4, "tcSpecialjv", tcSpecialjv, "tcOffsetaccount", tcOffsetaccount,
                "tdJournaldate", tdJournaldate, "tcSpecialbooktypecode", tcSpecialbooktypecode, "tnSpecialvallan", tnSpecialvallan, "tcExportfile", tcExportfile,
                "tcCgstoffsetaccount", tcCgstoffsetaccount, "tcSgstoffsetaccount", tcSgstoffsetaccount, "tcIgstoffsetaccount", tcIgstoffsetaccount).Tables[0].Copy();
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone)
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
            return loLdcommon.Ld_Procedure("PledgePoareconcilation", new string[0], "tnAngleselection", tnAngleselection, "tdTransactiondate", tdTransactiondate, "tnOnlyerror", tnOnlyerror).Tables[0].Copy();
        }

        /// <summary>The balances of the client (SCSI) bank accounts up to the reconciliation date.</summary>
        public DataSet SCSIbankbalancesummary(ldclasslibrary loLdcommon, DateTime tdRecouptodate)
        {
            return loLdcommon.Ld_Procedure("SCSIbankbalancesummary", new string[0], "tdRecouptodate", tdRecouptodate);
        }

        /// <summary>The clients' HRRT register between the two dates.</summary>
        public DataTable getHrrtRegister(ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate)
        {
            return loLdcommon.Ld_Procedure("getHrrtRegister", new string[0], "tdStartdate", tdStartdate, "tdEnddate", tdEnddate).Tables[0].Copy();
        }

        /// <summary>The GST details of the bills between the two dates, for the GST return.</summary>
        public DataTable gstExport(ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate)
        {
            return loLdcommon.Ld_Procedure("gstExport", new string[0], "tdStartdate", tdStartdate, "tdEnddate", tdEnddate).Tables[0].Copy();
        }

        /// <summary>
        /// The dormant and suspended clients: opened between the opening dates (every date when
        /// tnEntireopdate is 1) and whose status changed between the status dates (every date when
        /// tnEntireclstatus is 1).
        /// </summary>
        public DataTable DormantSuspensionDetails(string tnEntireopdate, string tnEntireclstatus, string tdOpeningfrom, string tdOpeningto, string tdClientstatusfrom,
            string tdClientstatusto, ldclasslibrary loLdcommon)
        {
            return loLdcommon.Ld_Procedure("DormantSuspensionDetails", new string[0], "tnEntireopdate", tnEntireopdate, "tnEntireclstatus", tnEntireclstatus,
                "tdOpeningfrom", tdOpeningfrom, "tdOpeningto", tdOpeningto, "tdClientstatusfrom", tdClientstatusfrom, "tdClientstatusto", tdClientstatusto).Tables[0].Copy();
        }

        /// <summary>
        /// The upfront income received between the two dates: of the receipt and PAN given, for
        /// the products and terminals chosen (every one when none is given).
        /// </summary>
        public DataTable UpfrontIncome(ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate, string tcReceiptno, string tcPangir, string tcProducts, string tcTerminals)
        {
            return loLdcommon.Ld_Procedure("UpfrontIncome", new string[0], "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcReceiptno", tcReceiptno, "tcPangir", tcPangir,
                "tcProducts", tcProducts, "tcTerminals", tcTerminals).Tables[0].Copy();
        }

        /// <summary>Adds the global positions of the XML file to the clients' positions. Returns the positions added.</summary>
        public DataTable Globalposaddition(string tcGlobalxmlfile, ldclasslibrary loLdcommon)
        {
            string lcXmldata = oraprocedure.Xmldata(loLdcommon, tcGlobalxmlfile);
            return lcXmldata == null ? null : loLdcommon.Ld_Procedure("Globalposaddition", new string[0], "tcGlobalxmlfile", lcXmldata).Tables[0].Copy();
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
            return loLdcommon.Ld_Procedure("globalnetoutstandingposition", new string[0], "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode, "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber, "tnAngleselection", tnAngleselection, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tnIgnoreexchange", tnIgnoreexchange, "tcHavingfilter", tcHavingfilter, "tcTransactiontype", tcTransactiontype,
                "tlIgnorebroughtforward", tlIgnorebroughtforward, "tcClientfilter", tcClientfilter, "tnIgnoreextra", tnIgnoreextra, "tnMarkethistory", tnMarkethistory,
                "tdMarketdate", tdMarketdate, "tcFirmfilter", tcFirmfilter, "tcProductfilter", tcProductfilter, "tcScripfilter", tcScripfilter, "tlOntrade", tlOntrade).Tables[0].Copy();
        }

        /// <summary>
        /// The client (SCSI) bank accounts' balances as on the date, for the exchange, written to
        /// tcFilename (its folder tcFilepath). Returns the balances written.
        /// </summary>
        public DataTable ExportSCSIBank(ldclasslibrary loLdcommon, string tcFilepath, string tcFilename, DateTime tdTransactiondate)
        {
            DataTable loDatatable = loLdcommon.Ld_Procedure("ExportSCSIBank", new string[0], "tdTransactiondate", tdTransactiondate).Tables[0].Copy();
            if (loLdcommon.gcErrormessage != ldclasslibrary.gcProcedureDone || oraprocedure.Writefile(loLdcommon, loDatatable, tcFilepath, System.IO.Path.GetFileName(tcFilename), ",") == null)
                return null;
            return loDatatable;
        }

        /// <summary>Updates the client bank accounts' balances from the bank's file for the exchange, as on the record date. True when updated.</summary>
        public bool UpdateBankAccountBalance(string tcFilename, string tcExchangecode, DateTime tdRecorddate, ldclasslibrary loLdcommon)
        {
            string lcFiledata = oraprocedure.Xmldata(loLdcommon, tcFilename);
            if (lcFiledata != null)
                loLdcommon.Ld_Procedure("UpdateBankAccountBalance", new string[0], "tcFilename", lcFiledata, "tcExchangecode", tcExchangecode,
                    "tdRecorddate", tdRecorddate);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>utinew holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
