/*
 * Every call goes through the ldclasslibrary passed as loLdcommon, and the results are turned into
 * values the caller owns. The second argument to Ld_Procedure is always an empty array, and no
 * output values are read back here. After that come name/value pairs whose keys are written out as
 * string literals, so renaming a C# parameter does not change the name the database sees. Five
 * methods return a copy of the first result table, while ProbableShortageExport returns a single
 * string taken by Ld_Firstvalue. The methods share no state, so they can be called in any order.
 */
using System;
using System.Data;
using Ldcommon;

namespace ProbableShortage
{
    /// <summary>
    /// The ProbShortdel jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class ProbShortdel : IDisposable
    {
        /// <summary>
        /// This only tells the garbage collector to skip finalization and frees nothing itself, so
        /// wrapping an instance in a using block adds nothing beyond that call.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public DataTable CcPledgebreakExport(string tcZipFileName_2, ldclasslibrary loLdcommon,
            string tcValue, DateTime tdValue, string tcExchangeCode, string tcOperationName,
            string tcGlogin_yn, ldclasslibrary loLdcommon2, string tnGrosslevelRRQ)
        {
            // Each key in the list is followed directly by its value, so when adding a parameter,
            // put the new name and value in together, keeping every key next to its own value.
            DataSet loResult = loLdcommon.Ld_Procedure("CcPledgebreakExport", new string[0],
                "tcZipFileName_2", tcZipFileName_2, "tcValue", tcValue, "tdValue", tdValue,
                "tcExchangeCode", tcExchangeCode, "tcOperationName", tcOperationName,
                "tcGlogin_yn", tcGlogin_yn, "tnGrosslevelRRQ", tnGrosslevelRRQ);
            // DataTable.Copy gives a detached table with the same schema and rows, so the caller
            // can keep or change it without holding on to the DataSet. If the result has no
            // tables, Tables[0] throws IndexOutOfRangeException.
            return loResult.Tables[0].Copy();
        }

        public DataTable ExportShortage(ldclasslibrary loLdcommon, string tcZipFileName, string tcValue,
            DateTime tdValue, string tcOperationName)
        {
            // Only four values are sent. tdValue goes as a DateTime, and the other three go as
            // strings.
            DataSet loResult = loLdcommon.Ld_Procedure("ExportShortage", new string[0],
                "tcZipFileName", tcZipFileName, "tcValue", tcValue, "tdValue", tdValue,
                "tcOperationName", tcOperationName);
            return loResult.Tables[0].Copy();
        }

        public DataTable PledgebreakExport(string tcZipFileName_2, ldclasslibrary loLdcommon, string tcValue,
            DateTime tdValue, int tnValue, string tcExchangeCode, string tcOperationName, string tcGlogin_yn,
            ldclasslibrary loLdcommon2, int tnAngleSelection, string tcLoginComputer, string tcBookType,
            string tcSettlement, string tnAddbacktopoa, string tdRepledgeexecutiondate, string tnEncyrption,
            string tnGrosslevelRRQ, string tnInvokefileformat, string tnTransnetformat,
            string tnCommonfileformat, string tnDirectPayin, string tcPoadpid)
        {
            // Each value keeps the type of its C# parameter: tnValue and tnAngleSelection go as
            // ints, while the other tn flags and tdRepledgeexecutiondate go as strings.
            DataSet loResult = loLdcommon.Ld_Procedure("PledgebreakExport", new string[0],
                "tcZipFileName_2", tcZipFileName_2, "tcValue", tcValue, "tdValue", tdValue,
                "tnValue", tnValue, "tcExchangeCode", tcExchangeCode, "tcOperationName", tcOperationName,
                "tcGlogin_yn", tcGlogin_yn, "tnAngleSelection", tnAngleSelection,
                "tcLoginComputer", tcLoginComputer, "tcBookType", tcBookType, "tcSettlement", tcSettlement,
                "tnAddbacktopoa", tnAddbacktopoa, "tdRepledgeexecutiondate", tdRepledgeexecutiondate,
                "tnEncyrption", tnEncyrption, "tnGrosslevelRRQ", tnGrosslevelRRQ,
                "tnInvokefileformat", tnInvokefileformat, "tnTransnetformat", tnTransnetformat,
                "tnCommonfileformat", tnCommonfileformat, "tnDirectPayin", tnDirectPayin,
                "tcPoadpid", tcPoadpid);
            // The copy is taken for the same reason as in CcPledgebreakExport, and an empty result
            // fails in the same way.
            return loResult.Tables[0].Copy();
        }

        public DataTable Pledgebreakup(int tnAngleSelection, int tnValue, string tcGlogin_yn, string tcValue,
            string tcValue2, string tcExchangeCode, string tcBookType, string tcSettlement,
            string tcNodelFilter, string tcPhysicalFilter, string tcDematFilter, ldclasslibrary loLdcommon,
            string tcSettlementFilter, ldclasslibrary loLdcommon2, DateTime tdValue, DateTime tdValue2,
            string tcMrgnStk, string tcNbfcfirm, string tnUseAgreementnumber, string tnAscendingOrder,
            string tnIncludeNonPoastocks, string tnMarketHoursPayin,
            string tcPoatomarketpayinsettlementfilter, string tlDeductrepledge)
        {
            // The first sixteen pairs match ProbableShortagedeliveries key for key. This call adds
            // tnUseAgreementnumber, tnAscendingOrder and tlDeductrepledge, and has no
            // tdMarketdate, so a change meant for both calls has to be made in both lists.
            DataSet loResult = loLdcommon.Ld_Procedure("Pledgebreakup", new string[0],
                "tnAngleSelection", tnAngleSelection, "tnValue", tnValue, "tcGlogin_yn", tcGlogin_yn,
                "tcValue", tcValue, "tcValue2", tcValue2, "tcExchangeCode", tcExchangeCode,
                "tcBookType", tcBookType, "tcSettlement", tcSettlement, "tcNodelFilter", tcNodelFilter,
                "tcPhysicalFilter", tcPhysicalFilter, "tcDematFilter", tcDematFilter,
                "tcSettlementFilter", tcSettlementFilter, "tdValue", tdValue, "tdValue2", tdValue2,
                "tcMrgnStk", tcMrgnStk, "tcNbfcfirm", tcNbfcfirm,
                "tnUseAgreementnumber", tnUseAgreementnumber, "tnAscendingOrder", tnAscendingOrder,
                "tnIncludeNonPoastocks", tnIncludeNonPoastocks, "tnMarketHoursPayin", tnMarketHoursPayin,
                "tcPoatomarketpayinsettlementfilter", tcPoatomarketpayinsettlementfilter,
                "tlDeductrepledge", tlDeductrepledge);
            return loResult.Tables[0].Copy();
        }

        public string ProbableShortageExport(string tcZipFileName, ldclasslibrary loLdcommon, string tcValue)
        {
            // Only the file name and tcValue are sent, with an empty output-name array like the
            // other calls.
            DataSet loResult = loLdcommon.Ld_Procedure("ProbableShortageExport", new string[0],
                "tcZipFileName", tcZipFileName, "tcValue", tcValue);
            // The whole DataSet goes to Ld_Firstvalue, so this method never indexes Tables[0] and
            // never copies a table.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        public DataTable ProbableShortagedeliveries(int tnAngleSelection, int tnValue, string tcGlogin_yn,
            string tcValue, string tcValue2, string tcExchangeCode, string tcBookType, string tcSettlement,
            string tcNodelFilter, string tcPhysicalFilter, string tcDematFilter, ldclasslibrary loLdcommon,
            string tcSettlementFilter, ldclasslibrary loLdcommon2, DateTime tdValue, DateTime tdValue2,
            string tcMrgnStk, string tcNbfcfirm, string tnIncludeNonPoastocks, string tnMarketHoursPayin,
            string tcPoatomarketpayinsettlementfilter, string tdMarketdate)
        {
            // tdMarketdate is sent as a string, while tdValue and tdValue2 keep their DateTime
            // type.
            DataSet loResult = loLdcommon.Ld_Procedure("ProbableShortagedeliveries", new string[0],
                "tnAngleSelection", tnAngleSelection, "tnValue", tnValue, "tcGlogin_yn", tcGlogin_yn,
                "tcValue", tcValue, "tcValue2", tcValue2, "tcExchangeCode", tcExchangeCode,
                "tcBookType", tcBookType, "tcSettlement", tcSettlement, "tcNodelFilter", tcNodelFilter,
                "tcPhysicalFilter", tcPhysicalFilter, "tcDematFilter", tcDematFilter,
                "tcSettlementFilter", tcSettlementFilter, "tdValue", tdValue, "tdValue2", tdValue2,
                "tcMrgnStk", tcMrgnStk, "tcNbfcfirm", tcNbfcfirm,
                "tnIncludeNonPoastocks", tnIncludeNonPoastocks, "tnMarketHoursPayin", tnMarketHoursPayin,
                "tcPoatomarketpayinsettlementfilter", tcPoatomarketpayinsettlementfilter,
                "tdMarketdate", tdMarketdate);
            return loResult.Tables[0].Copy();
        }
    }
}
