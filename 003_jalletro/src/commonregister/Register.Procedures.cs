/*
 * Wraps the Register report and reconciliation procedures on the caller's ldclasslibrary session,
 * one method per procedure of the same name. Each method passes its arguments to Ld_Procedure as
 * alternating name and value pairs, leaving out the session argument and giving an empty string
 * array. Most return a detached copy of the first result table; a few return a single value or
 * nothing. The session carries the connection and the status text in gcErrormessage, which is the
 * only outcome the void and bool methods expose.
 */
using System;
using System.Data;
using Ldcommon;

namespace commonregister
{
    /// <summary>
    /// The Register jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Register : IDisposable
    {
        /// <summary>
        /// Releases nothing; it only keeps the garbage collector from finalizing the instance.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Names and values must alternate: dropping or adding one value would shift every later
        /// pair onto the wrong name.
        /// </summary>
        public DataTable CuspaSmsemail(int tnAngleselection, string tcCashsettlementfilter,
            ldclasslibrary loLdcommon, DateTime tdTransactiondate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("CuspaSmsemail", new string[0],
                "tnAngleselection", tnAngleselection, "tcCashsettlementfilter", tcCashsettlementfilter,
                "tdTransactiondate", tdTransactiondate);
            // Copy gives the caller a table detached from the returned DataSet; a result without
            // tables makes Tables[0] throw.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tcIsincode, tcClientdpid, tcClientdpcode and tcPsnnumber go through unchanged, so an
        /// empty string reaches the procedure as given.
        /// </summary>
        public DataTable DpTransaction(int tnAngleselection, DateTime tdTransactiondate,
            ldclasslibrary loLdcommon, string tcIsincode, string tcClientdpid, string tcClientdpcode,
            string tcPsnnumber)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("DpTransaction", new string[0],
                "tnAngleselection", tnAngleselection, "tdTransactiondate", tdTransactiondate,
                "tcIsincode", tcIsincode, "tcClientdpid", tcClientdpid, "tcClientdpcode", tcClientdpcode,
                "tcPsnnumber", tcPsnnumber);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The file name and path are only passed on as strings; this method opens no file itself.
        /// </summary>
        public DataTable Malphodoexport(ldclasslibrary loLdcommon, string tcFileName, string tcFilepath)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Malphodoexport", new string[0], "tcFileName", tcFileName,
                "tcFilepath", tcFilepath);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns the string ldclasslibrary.Ld_Firstvalue takes from the result instead of a
        /// table, so callers get one value per call.
        /// </summary>
        public string MtfPledgereconciliation(ldclasslibrary loLdcommon, string tcXmlFile,
            DateTime tdTransaction, string tcMachineIP, string tcDoneAt, int tnValue, int tnTnmaxposlimit)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("MtfPledgereconciliation", new string[0],
                "tcXmlFile", tcXmlFile, "tdTransaction", tdTransaction, "tcMachineIP", tcMachineIP,
                "tcDoneAt", tcDoneAt, "tnValue", tnValue, "tnTnmaxposlimit", tnTnmaxposlimit);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Takes only the selector and the transaction date, so the procedure itself decides the
        /// scope of the rows.
        /// </summary>
        public DataTable NegativePledgePoarecobreakup(int tnAngleselection, DateTime tdTransactiondate,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("NegativePledgePoarecobreakup", new string[0],
                "tnAngleselection", tnAngleselection, "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Unlike DpTransaction, this sends tcClientcode instead of the DP id and DP code pair.
        /// </summary>
        public DataTable OurTransaction(int tnAngleselection, DateTime tdTransactiondate,
            ldclasslibrary loLdcommon, string tcIsincode, string tcClientcode, string tcPsnnumber)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("OurTransaction", new string[0],
                "tnAngleselection", tnAngleselection, "tdTransactiondate", tdTransactiondate,
                "tcIsincode", tcIsincode, "tcClientcode", tcClientcode, "tcPsnnumber", tcPsnnumber);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnOnlyError is forwarded as a plain int; its meaning is left to the procedure.
        /// </summary>
        public DataTable PledgePoarecobreakup(int tnValue, DateTime tdTransactiondate,
            ldclasslibrary loLdcommon, int tnOnlyError)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("PledgePoarecobreakup", new string[0],
                "tnValue", tnValue, "tdTransactiondate", tdTransactiondate, "tnOnlyError", tnOnlyError);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Same three-value shape as PledgePoarecobreakup, but it sends tnAngleselection where that
        /// method sends tnValue.
        /// </summary>
        public DataTable PledgePoareconcilation(int tnAngleselection, DateTime tdTransactiondate,
            ldclasslibrary loLdcommon, int tnOnlyError)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("PledgePoareconcilation", new string[0],
                "tnAngleselection", tnAngleselection, "tdTransactiondate", tdTransactiondate,
                "tnOnlyError", tnOnlyError);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The outcome is read from gcErrormessage alone: true only when it equals gcProcedureDone
        /// after the call.
        /// </summary>
        public bool Pledgepoarecoadd(ldclasslibrary loLdcommon, string tcValue, DateTime tdTransactiondate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Pledgepoarecoadd", new string[0], "tcValue", tcValue,
                "tdTransactiondate", tdTransactiondate);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// Returns nothing, so the caller learns whether the update worked only from gcErrormessage
        /// on the session.
        /// </summary>
        public void UpdateNegativePledge(ldclasslibrary loLdcommon, string tcValue, string tcLocalMacIp,
            DateTime tdTransactiondate)
        {
            loLdcommon.Ld_Procedure("UpdateNegativePledge", new string[0], "tcValue", tcValue,
                "tcLocalMacIp", tcLocalMacIp, "tdTransactiondate", tdTransactiondate);
        }

        /// <summary>
        /// tdEndDt is the only date sent; tcValue and tcValue2 go as given.
        /// </summary>
        public DataTable cdslexport(ldclasslibrary loLdcommon, string tcValue, string tcValue2,
            DateTime tdEndDt)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("cdslexport", new string[0], "tcValue", tcValue,
                "tcValue2", tcValue2, "tdEndDt", tdEndDt);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The name strings repeat the C# spelling, tdTransactonDate included, so renaming the C#
        /// parameter alone would change nothing that is sent.
        /// </summary>
        public DataTable getAmlregister(int tnValue, DateTime tdTransactonDate, ldclasslibrary loLdcommon,
            int tnValue2, string tcValue, int tnValue3, string tcValue2, int tnValue4, string tcValue3)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAmlregister", new string[0], "tnValue", tnValue,
                "tdTransactonDate", tdTransactonDate, "tnValue2", tnValue2, "tcValue", tcValue,
                "tnValue3", tnValue3, "tcValue2", tcValue2, "tnValue4", tnValue4, "tcValue3", tcValue3);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnDatasessionid, tcDbfalias and the criteria strings are forwarded unchanged; nothing
        /// here checks or splits them.
        /// </summary>
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias,
            string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getClientlisttable", new string[0],
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcDbfalias", tcDbfalias, "tcOrdercriteria", tcOrdercriteria, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tcBackend", tcBackend);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Both dates and both selection values travel as strings here, so their format is whatever
        /// the caller supplies.
        /// </summary>
        public DataTable getClientmarginpledgerepledge(ldclasslibrary loLdcommon, string tcTnangleselection,
            string tdStartdt, string tdEnddt, string tcPledgeId, string tcTnpledgeselction)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getClientmarginpledgerepledge", new string[0],
                "tcTnangleselection", tcTnangleselection, "tdStartdt", tdStartdt, "tdEnddt", tdEnddt,
                "tcPledgeId", tcPledgeId, "tcTnpledgeselction", tcTnpledgeselction);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Each filter string travels with its own tnEntire flag, and both are always sent, so a
        /// filter goes out even when its flag is set.
        /// </summary>
        public DataTable getCourierregister(int tnAngleSelection, DateTime tdStartdate, DateTime tdEnddate,
            ldclasslibrary loLdcommon, int tnEntireClient, string tcClientFilter, int tnEntireBranch,
            string tcBranchFilter, int tnEntireRegion, string tcRegionFilter, int tnEntireZone,
            string tcZoneFilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getCourierregister", new string[0],
                "tnAngleSelection", tnAngleSelection, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnEntireClient", tnEntireClient, "tcClientFilter", tcClientFilter,
                "tnEntireBranch", tnEntireBranch, "tcBranchFilter", tcBranchFilter,
                "tnEntireRegion", tnEntireRegion, "tcRegionFilter", tcRegionFilter,
                "tnEntireZone", tnEntireZone, "tcZoneFilter", tcZoneFilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnTnchkIncomplete is forwarded as an int alongside the scrip and client filters and the
        /// date range.
        /// </summary>
        public DataTable getCusaregister(int tnAngleSelection, ldclasslibrary loLdcommon,
            DateTime tdStartdate, DateTime tdEnddate, string tcScripfilter, string tcClientfilter,
            int tnTnchkIncomplete)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getCusaregister", new string[0],
                "tnAngleSelection", tnAngleSelection, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcScripfilter", tcScripfilter, "tcClientfilter", tcClientfilter,
                "tnTnchkIncomplete", tnTnchkIncomplete);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tlIsZoom goes as a bool value in the pairs, and converting it is left to Ld_Procedure.
        /// </summary>
        public DataTable getDematregister(int tnAngleselection, string tcSettlementfilter,
            string tcTransactiontype, ldclasslibrary loLdcommon, DateTime tdDate, DateTime tdDate2,
            string tcScripfilter, string tcClientfilter, bool tlIsZoom)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getDematregister", new string[0],
                "tnAngleselection", tnAngleselection, "tcSettlementfilter", tcSettlementfilter,
                "tcTransactiontype", tcTransactiontype, "tdDate", tdDate, "tdDate2", tdDate2,
                "tcScripfilter", tcScripfilter, "tcClientfilter", tcClientfilter, "tlIsZoom", tlIsZoom);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Only one free string, tcValue, goes with the selector and the date range.
        /// </summary>
        public DataTable getDematrequestregister(int tnAngleselection, DateTime tdStartdate,
            DateTime tdEnddate, ldclasslibrary loLdcommon, string tcValue)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getDematrequestregister", new string[0],
                "tnAngleselection", tnAngleselection, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcValue", tcValue);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Thirteen values go in signature order, with the session argument left out of the middle
        /// of the list.
        /// </summary>
        public DataTable getEmailregister(int tnValue, DateTime tdValue, DateTime tdValue2,
            ldclasslibrary loLdcommon, int tnValue2, string tcValue, int tnValue3, string tcValue2,
            int tnValue4, string tcValue3, int tnValue5, string tcValue4, string tcValue5)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getEmailregister", new string[0], "tnValue", tnValue,
                "tdValue", tdValue, "tdValue2", tdValue2, "tnValue2", tnValue2, "tcValue", tcValue,
                "tnValue3", tnValue3, "tcValue2", tcValue2, "tnValue4", tnValue4, "tcValue3", tcValue3,
                "tnValue5", tnValue5, "tcValue4", tcValue4, "tcValue5", tcValue5);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// A single int and no date make up the whole call.
        /// </summary>
        public DataTable getMutualfundNotionalregister(int tnValue, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getMutualfundNotionalregister", new string[0],
                "tnValue", tnValue);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends the selector, settlement filter and a date range, the same shape as
        /// getPoatoNbfcregister but aimed at its own procedure.
        /// </summary>
        public DataTable getNotionalregister(int tnAngleselection, string tcSettlementfilter,
            ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getNotionalregister", new string[0],
                "tnAngleselection", tnAngleselection, "tcSettlementfilter", tcSettlementfilter,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tlIgnoreDate is sent together with both dates; the dates go out whether or not it is
        /// set.
        /// </summary>
        public DataTable getOtpPledgeconfirmation(int tnAngleselection, ldclasslibrary loLdcommon,
            DateTime tdStartDt, DateTime tdEndDt, string tcScripFilter, string tcClientFilter,
            bool tlIgnoreDate, string tcRecordType)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getOtpPledgeconfirmation", new string[0],
                "tnAngleselection", tnAngleselection, "tdStartDt", tdStartDt, "tdEndDt", tdEndDt,
                "tcScripFilter", tcScripFilter, "tcClientFilter", tcClientFilter,
                "tlIgnoreDate", tlIgnoreDate, "tcRecordType", tcRecordType);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// One start date only, with no end date.
        /// </summary>
        public DataTable getPayoutregister(int tnValue, ldclasslibrary loLdcommon, DateTime tdStartDate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getPayoutregister", new string[0], "tnValue", tnValue,
                "tdStartDate", tdStartDate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Start and end dates with one int selector.
        /// </summary>
        public DataTable getPhysicalregister(int tnValue, DateTime tdStartDate, DateTime tdEndDate,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getPhysicalregister", new string[0],
                "tnValue", tnValue, "tdStartDate", tdStartDate, "tdEndDate", tdEndDate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// A single transaction date with the int value.
        /// </summary>
        public DataTable getPledgepickupvalue(int tnValue, DateTime tdTransactiondate,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getPledgepickupvalue", new string[0],
                "tnValue", tnValue, "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// A date range and a selector, nothing else.
        /// </summary>
        public DataTable getPledgeregister(int tnAngleselection, DateTime tdStartdate, DateTime tdEnddate,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getPledgeregister", new string[0],
                "tnAngleselection", tnAngleselection, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// A single transaction date with the selector, the balance shape of the pledge calls.
        /// </summary>
        public DataTable getPledgerepledgebalance(int tnAngleselection, DateTime tdTransactiondate,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getPledgerepledgebalance", new string[0],
                "tnAngleselection", tnAngleselection, "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Besides the range, two more dates go in, tdMarketdate and tdVardate, with tnAddmethod, a
        /// bool and two strings.
        /// </summary>
        public DataTable getPledgerepledgevalue(int tnAngleselection, DateTime tdStartdate,
            DateTime tdEnddate, ldclasslibrary loLdcommon, DateTime tdMarketdate, int tnAddmethod,
            bool tlValue, string tcValue, string tcValue2, DateTime tdVardate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getPledgerepledgevalue", new string[0],
                "tnAngleselection", tnAngleselection, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tdMarketdate", tdMarketdate, "tnAddmethod", tnAddmethod, "tlValue", tlValue,
                "tcValue", tcValue, "tcValue2", tcValue2, "tdVardate", tdVardate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends the selector, settlement filter and a date range in that order.
        /// </summary>
        public DataTable getPoatoNbfcregister(int tnAngleselection, string tcSettlementfilter,
            ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getPoatoNbfcregister", new string[0],
                "tnAngleselection", tnAngleselection, "tcSettlementfilter", tcSettlementfilter,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends both tcCashsettlementfilter and tcFosettlementfilter, one transaction date and
        /// tnZeroBrokerage.
        /// </summary>
        public DataTable getSaudaregister(int tnAngleselection, string tcCashsettlementfilter,
            string tcFosettlementfilter, DateTime tdTransactiondate, ldclasslibrary loLdcommon,
            int tnZeroBrokerage)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getSaudaregister", new string[0],
                "tnAngleselection", tnAngleselection, "tcCashsettlementfilter", tcCashsettlementfilter,
                "tcFosettlementfilter", tcFosettlementfilter, "tdTransactiondate", tdTransactiondate,
                "tnZeroBrokerage", tnZeroBrokerage);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Fifteen values go in signature order, alternating int flags with strings after the two
        /// dates.
        /// </summary>
        public DataTable getSmsregister(int tnValue, DateTime tdValue, DateTime tdValue2,
            ldclasslibrary loLdcommon, int tnValue2, string tcValue, int tnValue3, string tcValue2,
            int tnValue4, string tcValue3, int tnValue5, string tcValue4, int tnValue6, string tcValue5,
            string tcValue6)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getSmsregister", new string[0], "tnValue", tnValue,
                "tdValue", tdValue, "tdValue2", tdValue2, "tnValue2", tnValue2, "tcValue", tcValue,
                "tnValue3", tnValue3, "tcValue2", tcValue2, "tnValue4", tnValue4, "tcValue3", tcValue3,
                "tnValue5", tnValue5, "tcValue4", tcValue4, "tnValue6", tnValue6, "tcValue5", tcValue5,
                "tcValue6", tcValue6);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The zero-brokerage register of the transaction type given.</summary>
        public DataTable getBrokzeroregister(int tnAngleselection, DateTime tdStartTransactiondate, ldclasslibrary loLdcommon, int tnZeroBrokerage,
            DateTime tdEndTransactiondate, string tcTransactiontype)
        {
            // Pairs follow the C# parameter order, which puts tnZeroBrokerage between the two
            // dates, and the session argument in the middle of the signature is left out.
            DataSet loResult = loLdcommon.Ld_Procedure("getBrokzeroregister", new string[0], "tnAngleselection", tnAngleselection,
                "tdStartTransactiondate", tdStartTransactiondate, "tnZeroBrokerage", tnZeroBrokerage, "tdEndTransactiondate", tdEndTransactiondate,
                "tcTransactiontype", tcTransactiontype);
            return loResult.Tables[0].Copy();
        }
    }
}
