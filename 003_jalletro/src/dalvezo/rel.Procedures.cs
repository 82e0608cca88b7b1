/*
 * Each method calls the database procedure that has its own name and hands back the answer in one
 * of several shapes. Most return a detached copy of the first result table. A few return the whole
 * DataSet. Two reduce the answer to one string through Ld_Firstvalue. One judges success from the
 * session's gcErrormessage. Turnovercharges also reads two output values back into its ref
 * parameters. Nothing here opens, closes or checks the session connection, so its state is
 * whatever the caller left it in.
 */
using System;
using System.Data;
using Ldcommon;

namespace dalvezo
{
    /// <summary>
    /// The rel jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class rel : IDisposable
    {
        /// <summary>
        /// Dispose releases no resource itself; it only tells the runtime not to run a finalizer
        /// for this instance, and the ldclasslibrary sessions passed into the methods stay owned by
        /// their callers.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both dates go to the procedure exactly as given; nothing here checks that tdStartdate
        /// comes before tdEnddate.
        /// </summary>
        public DataTable ChangePayReqStatus(ldclasslibrary loLdcommon, DateTime tdStartdate,
            DateTime tdEnddate)
        {
            // The empty string array means no output values are read back. The remaining arguments
            // are name and value pairs, each quoted name directly ahead of its value, so adding or
            // removing an argument means changing both together.
            DataSet loResult = loLdcommon.Ld_Procedure("ChangePayReqStatus", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
            // Copy gives a new table with the structure and rows of the first result table,
            // detached from loResult; if the procedure answers with no table at all, indexing
            // Tables[0] throws.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The session sits third in this signature but is the object that makes the call, so the
        /// procedure receives only the other fourteen values, in the order listed in the call.
        /// </summary>
        public DataTable Chqbouncerequest(DateTime tdValue, DateTime tdValue2, ldclasslibrary loLdcommon,
            int tnValue, string tcValue, string tcValue2, string tcValue3, double tnValue2, int tnValue3,
            string tcValue4, string tcValue5, double tnValue4, string tcValue6, string tcValue7,
            string tnPreviousyear)
        {
            // tnValue2 and tnValue4 go as double and tnPreviousyear goes as string, each sent with
            // the type its parameter has in this signature.
            DataSet loResult = loLdcommon.Ld_Procedure("Chqbouncerequest", new string[0], "tdValue", tdValue,
                "tdValue2", tdValue2, "tnValue", tnValue, "tcValue", tcValue, "tcValue2", tcValue2,
                "tcValue3", tcValue3, "tnValue2", tnValue2, "tnValue3", tnValue3, "tcValue4", tcValue4,
                "tcValue5", tcValue5, "tnValue4", tnValue4, "tcValue6", tcValue6, "tcValue7", tcValue7,
                "tnPreviousyear", tnPreviousyear);
            return loResult.Tables[0].Copy();
        }

        public DataTable Clientdpcsummary(DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon,
            int tnDatasessionid, int tnCreditInterest, int tnExcludefo, int tnSetoff, string tcExchangecode,
            int tnIncludemargin, int tnChargeabove)
        {
            // The integer switches tnCreditInterest, tnExcludefo, tnSetoff, tnIncludemargin and
            // tnChargeabove pass through unchanged; this method gives none of their values any
            // meaning of its own.
            DataSet loResult = loLdcommon.Ld_Procedure("Clientdpcsummary", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnDatasessionid", tnDatasessionid,
                "tnCreditInterest", tnCreditInterest, "tnExcludefo", tnExcludefo, "tnSetoff", tnSetoff,
                "tcExchangecode", tcExchangecode, "tnIncludemargin", tnIncludemargin,
                "tnChargeabove", tnChargeabove);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tcRemark defaults to an empty string, so a caller that omits it still sends the tcRemark
        /// pair rather than leaving it out of the call.
        /// </summary>
        public string Clientmarkdormantsave(string tcDormantAccfile, ldclasslibrary loLdcommon,
            bool tlTldormant, string tcRemark = "")
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Clientmarkdormantsave", new string[0],
                "tcDormantAccfile", tcDormantAccfile, "tlTldormant", tlTldormant, "tcRemark", tcRemark);
            // The whole answer is reduced to one string by Ld_Firstvalue, and no table is
            // returned.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        public DataTable CommodityOutsourcestaticwithnewformat(DateTime tdTdfromdate, DateTime tdTdtodate,
            ldclasslibrary loLdcommon, int tnDatasessionid, string tcImportClientList,
            ldclasslibrary loLdcommon2, int tnBounceContract)
        {
            // This method takes the same values as Outsourcestaticwithnewformat further down but
            // calls its own procedure, so a change to one call does not reach the other.
            DataSet loResult = loLdcommon.Ld_Procedure("CommodityOutsourcestaticwithnewformat", new string[0],
                "tdTdfromdate", tdTdfromdate, "tdTdtodate", tdTdtodate, "tnDatasessionid", tnDatasessionid,
                "tcImportClientList", tcImportClientList, "tnBounceContract", tnBounceContract);
            return loResult.Tables[0].Copy();
        }

        public DataTable Commodity_Outsourcestaticsummary_newformat(DateTime tdTdfromdate,
            DateTime tdLessdate, ldclasslibrary loLdcommon, int tnDatasessionid, ldclasslibrary loLdcommon2)
        {
            // Only the two dates and tnDatasessionid reach this procedure.
            DataSet loResult = loLdcommon.Ld_Procedure("Commodity_Outsourcestaticsummary_newformat",
                new string[0], "tdTdfromdate", tdTdfromdate, "tdLessdate", tdLessdate,
                "tnDatasessionid", tnDatasessionid);
            return loResult.Tables[0].Copy();
        }

        public DataSet Dalvezo_Client_Details(string tcClientcode, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Dalvezo_Client_Details", new string[0],
                "tcClientcode", tcClientcode);
            // The procedure's DataSet is returned itself, all tables included, rather than a copy
            // of its first table.
            return loResult;
        }

        public DataTable Dalvezo_Client_Previous_PayDetails(string tcClientcode, string tcFormstatus,
            string tcValue, ldclasslibrary loLdcommon)
        {
            // tcFormstatus and tcValue are forwarded as strings with no check for null or empty
            // here.
            DataSet loResult = loLdcommon.Ld_Procedure("Dalvezo_Client_Previous_PayDetails", new string[0],
                "tcClientcode", tcClientcode, "tcFormstatus", tcFormstatus, "tcValue", tcValue);
            return loResult.Tables[0].Copy();
        }

        public bool Dalvezo_PaymentReq_Save(string tcValue, string tcEntryMethod, string tcRequestedBy,
            string tcUpdateType, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Dalvezo_PaymentReq_Save", new string[0],
                "tcValue", tcValue, "tcEntryMethod", tcEntryMethod, "tcRequestedBy", tcRequestedBy,
                "tcUpdateType", tcUpdateType);
            // Success is read from the session, not from loResult. The method returns true only
            // when gcErrormessage equals gcProcedureDone after the call, so any other text left
            // there counts as failure.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        public DataTable Dormantdigitalclifilter(DateTime tdStartdate, ldclasslibrary loLdcommon,
            string tcFileName)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Dormantdigitalclifilter", new string[0],
                "tdStartdate", tdStartdate, "tcFileName", tcFileName);
            return loResult.Tables[0].Copy();
        }

        public DataSet ExportReversepayment(ldclasslibrary loLdcommon, string tcPaymentfile, string tcDebitAc,
            string tcJvseriescode, string tcReceiptseriescode, DateTime tdTransactiondate, DateTime tdJvdate,
            string tcJvnarrationcode, string tcJvnarration1, string tcJvnarration2, string tcJvnarration3,
            string tcJvnarration4, DateTime tdRecdate, string tcRecNarrationcode, string tcRecnarration1,
            string tcRecnarration2, string tcRecnarration3, string tcRecnarration4)
        {
            // Seventeen values are sent: the payment file, the debit account, two series codes,
            // three dates, and two groups of a narration code plus four narration lines, one group
            // named Jv and one named Rec. The full DataSet comes back.
            DataSet loResult = loLdcommon.Ld_Procedure("ExportReversepayment", new string[0],
                "tcPaymentfile", tcPaymentfile, "tcDebitAc", tcDebitAc, "tcJvseriescode", tcJvseriescode,
                "tcReceiptseriescode", tcReceiptseriescode, "tdTransactiondate", tdTransactiondate,
                "tdJvdate", tdJvdate, "tcJvnarrationcode", tcJvnarrationcode,
                "tcJvnarration1", tcJvnarration1, "tcJvnarration2", tcJvnarration2,
                "tcJvnarration3", tcJvnarration3, "tcJvnarration4", tcJvnarration4, "tdRecdate", tdRecdate,
                "tcRecNarrationcode", tcRecNarrationcode, "tcRecnarration1", tcRecnarration1,
                "tcRecnarration2", tcRecnarration2, "tcRecnarration3", tcRecnarration3,
                "tcRecnarration4", tcRecnarration4);
            return loResult;
        }

        public DataSet Liquidationletter(int tnAngleselection, string tcMainstring, string tcSubstring,
            int tnTampleteField, ldclasslibrary loLdcommon)
        {
            // The two integers and two strings go through in this order, and the answer is handed
            // back whole.
            DataSet loResult = loLdcommon.Ld_Procedure("Liquidationletter", new string[0],
                "tnAngleselection", tnAngleselection, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tnTampleteField", tnTampleteField);
            return loResult;
        }

        public DataTable Outsourcestatic(DateTime tdTdfromdate, DateTime tdTdtodate,
            ldclasslibrary loLdcommon, int tnDatasessionid, string tcImportClientList,
            ldclasslibrary loLdcommon2)
        {
            // Unlike Outsourcestaticwithnewformat, this call sends no tnBounceContract value.
            DataSet loResult = loLdcommon.Ld_Procedure("Outsourcestatic", new string[0],
                "tdTdfromdate", tdTdfromdate, "tdTdtodate", tdTdtodate, "tnDatasessionid", tnDatasessionid,
                "tcImportClientList", tcImportClientList);
            return loResult.Tables[0].Copy();
        }

        public DataTable OutsourcestaticSummary(DateTime tdTdfromdate, ldclasslibrary loLdcommon,
            int tnDatasessionid, ldclasslibrary loLdcommon2)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("OutsourcestaticSummary", new string[0],
                "tdTdfromdate", tdTdfromdate, "tnDatasessionid", tnDatasessionid);
            return loResult.Tables[0].Copy();
        }

        public DataTable Outsourcestaticsummarynewformat(DateTime tdTdfromdate, DateTime tdLessdate,
            ldclasslibrary loLdcommon, int tnDatasessionid, ldclasslibrary loLdcommon2)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Outsourcestaticsummarynewformat", new string[0],
                "tdTdfromdate", tdTdfromdate, "tdLessdate", tdLessdate, "tnDatasessionid", tnDatasessionid);
            return loResult.Tables[0].Copy();
        }

        public DataTable Outsourcestaticwithnewformat(DateTime tdTdfromdate, DateTime tdTdtodate,
            ldclasslibrary loLdcommon, int tnDatasessionid, string tcImportClientList,
            ldclasslibrary loLdcommon2, int tnBounceContract)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Outsourcestaticwithnewformat", new string[0],
                "tdTdfromdate", tdTdfromdate, "tdTdtodate", tdTdtodate, "tnDatasessionid", tnDatasessionid,
                "tcImportClientList", tcImportClientList, "tnBounceContract", tnBounceContract);
            return loResult.Tables[0].Copy();
        }

        public DataSet Paymentrelease(DateTime tdFromDate, string tcClientcode, ldclasslibrary loLdcommon,
            int tnEntirerefno, DateTime tdToDate, string tcPannumber)
        {
            // The two dates travel with the client code, tnEntirerefno and tcPannumber, and the
            // caller gets the full DataSet, every table included.
            DataSet loResult = loLdcommon.Ld_Procedure("Paymentrelease", new string[0],
                "tdFromDate", tdFromDate, "tcClientcode", tcClientcode, "tnEntirerefno", tnEntirerefno,
                "tdToDate", tdToDate, "tcPannumber", tcPannumber);
            return loResult;
        }

        public DataTable Receiptrequest(DateTime tdFrmDate, DateTime tdToDate, ldclasslibrary loLdcommon,
            int tnValue, string tcReceiptstatus, string tcMainString, int tnEntirerefno,
            string tcReferencenumber, string tcFromEmailAddress)
        {
            // tcFromEmailAddress is forwarded as plain text alongside the reference values; no
            // format check happens here.
            DataSet loResult = loLdcommon.Ld_Procedure("Receiptrequest", new string[0],
                "tdFrmDate", tdFrmDate, "tdToDate", tdToDate, "tnValue", tnValue,
                "tcReceiptstatus", tcReceiptstatus, "tcMainString", tcMainString,
                "tnEntirerefno", tnEntirerefno, "tcReferencenumber", tcReferencenumber,
                "tcFromEmailAddress", tcFromEmailAddress);
            return loResult.Tables[0].Copy();
        }

        public DataTable SpanInterestdigitalclifilter(DateTime tdToday, ldclasslibrary loLdcommon,
            int tnDatasessionid, int tnCreditInterest, string tcExchangecode, string tcSegmentcode,
            string tcRakshaksource, string tcRakshaksqluser, int tnAngelselection, int tnIncludemargin,
            ldclasslibrary loLdcommon2, string tcRakshaksqlsource, string tcRakshaksqluser1, int tnExcludefo,
            int tnSetoff, int tnOption1, int tnOption2, double tdChargeabove, double tnChargeabove,
            string tcJVFile, int tnApplygst, string tcSpanIntxmlfile)
        {
            // Twenty values go through in one call. tdChargeabove is declared double, so it is
            // sent as a number next to tnChargeabove.
            DataSet loResult = loLdcommon.Ld_Procedure("SpanInterestdigitalclifilter", new string[0],
                "tdToday", tdToday, "tnDatasessionid", tnDatasessionid, "tnCreditInterest", tnCreditInterest,
                "tcExchangecode", tcExchangecode, "tcSegmentcode", tcSegmentcode,
                "tcRakshaksource", tcRakshaksource, "tcRakshaksqluser", tcRakshaksqluser,
                "tnAngelselection", tnAngelselection, "tnIncludemargin", tnIncludemargin,
                "tcRakshaksqlsource", tcRakshaksqlsource, "tcRakshaksqluser1", tcRakshaksqluser1,
                "tnExcludefo", tnExcludefo, "tnSetoff", tnSetoff, "tnOption1", tnOption1,
                "tnOption2", tnOption2, "tdChargeabove", tdChargeabove, "tnChargeabove", tnChargeabove,
                "tcJVFile", tcJVFile, "tnApplygst", tnApplygst, "tcSpanIntxmlfile", tcSpanIntxmlfile);
            return loResult.Tables[0].Copy();
        }

        public DataTable Turnovercharges(DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon,
            int tnBrnchCode, string tcDownloadPath, string tcSeriescode, string tcSeriestag,
            string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3,
            string tcNarrationline4, string tcSpecialjv, string tcOffsetaccount, string tcBroksetoffacc,
            DateTime tdJournaldate, string tcSpecialbooktypecode, string tnSpecialvallan, string tcDematfilter,
            int tnAngleSelection, ref string tcOutputfile, ref string tcJvOutputfile)
        {
            // The first array names tcOutputfile and tcJvOutputfile as the values to read back
            // after the call. Both are also sent with the caller's current strings as their
            // starting values.
            DataSet loResult = loLdcommon.Ld_Procedure("Turnovercharges",
                new string[] { "tcOutputfile", "tcJvOutputfile" }, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnBrnchCode", tnBrnchCode, "tcDownloadPath", tcDownloadPath,
                "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag, "tcExchcode", tcExchcode,
                "tcNarrationline1", tcNarrationline1, "tcNarrationline2", tcNarrationline2,
                "tcNarrationline3", tcNarrationline3, "tcNarrationline4", tcNarrationline4,
                "tcSpecialjv", tcSpecialjv, "tcOffsetaccount", tcOffsetaccount,
                "tcBroksetoffacc", tcBroksetoffacc, "tdJournaldate", tdJournaldate,
                "tcSpecialbooktypecode", tcSpecialbooktypecode, "tnSpecialvallan", tnSpecialvallan,
                "tcDematfilter", tcDematfilter, "tnAngleSelection", tnAngleSelection,
                "tcOutputfile", tcOutputfile, "tcJvOutputfile", tcJvOutputfile);
            // After the call, both ref parameters are replaced by what Ld_Output reads from
            // loResult under those names, so the strings the caller passed in do not survive the
            // call.
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            tcJvOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcJvOutputfile");
            return loResult.Tables[0].Copy();
        }

        public string UpdateReversalpaymentrequesy(string tcPaymentfile, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("UpdateReversalpaymentrequesy", new string[0],
                "tcPaymentfile", tcPaymentfile);
            // As in Clientmarkdormantsave, only the single string from Ld_Firstvalue is handed
            // back.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        public DataTable Yesbank(string tcYesbankfile, ldclasslibrary loLdcommon, ldclasslibrary loLdcommon2,
            ldclasslibrary loLdcommon3)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Yesbank", new string[0],
                "tcYesbankfile", tcYesbankfile);
            return loResult.Tables[0].Copy();
        }

        public DataTable getBrokerageonlineoffline(string tcFirmfilter, DateTime tdStartdate,
            DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, string tcValue,
            string tcValue2, ldclasslibrary loLdcommon)
        {
            // The firm, branch and product filters, the dates, tcValue and tcValue2 are forwarded
            // untouched in the order shown.
            DataSet loResult = loLdcommon.Ld_Procedure("getBrokerageonlineoffline", new string[0],
                "tcFirmfilter", tcFirmfilter, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcBranchFilter", tcBranchFilter, "tcProductFilter", tcProductFilter, "tcValue", tcValue,
                "tcValue2", tcValue2);
            return loResult.Tables[0].Copy();
        }

        public DataTable getClientdefaulter(ldclasslibrary loLdcommon, DateTime tdTrDate)
        {
            // A single date is the only value this procedure receives.
            DataSet loResult = loLdcommon.Ld_Procedure("getClientdefaulter", new string[0],
                "tdTrDate", tdTrDate);
            return loResult.Tables[0].Copy();
        }

        public DataTable getOrderAssistcharges(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate,
            string tcBranchFilter, string tcProductFilter, ldclasslibrary loLdcommon, int tnInclstkprice)
        {
            // tnInclstkprice is sent as an integer after the filters and dates.
            DataSet loResult = loLdcommon.Ld_Procedure("getOrderAssistcharges", new string[0],
                "tcFirmfilter", tcFirmfilter, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcBranchFilter", tcBranchFilter, "tcProductFilter", tcProductFilter,
                "tnInclstkprice", tnInclstkprice);
            return loResult.Tables[0].Copy();
        }

        public DataTable getReverspaymentdetails(string tcValue, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getReverspaymentdetails", new string[0],
                "tcValue", tcValue);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The clients to mark dormant, institutional clients included when tnIncludeInstclient is 1.</summary>
        public DataTable Clientmarkdormant(DateTime tdTransactiondate, ldclasslibrary loLdcommon, int tnTotaldays, bool tldormant, int tnIncludeInstclient)
        {
            // tldormant goes as a bool and tnIncludeInstclient as an int, after the date and
            // tnTotaldays; the answer's first table comes back as a detached copy.
            DataSet loResult = loLdcommon.Ld_Procedure("Clientmarkdormant", new string[0], "tdTransactiondate", tdTransactiondate, "tnTotaldays", tnTotaldays,
                "tldormant", tldormant, "tnIncludeInstclient", tnIncludeInstclient);
            return loResult.Tables[0].Copy();
        }
    }
}
