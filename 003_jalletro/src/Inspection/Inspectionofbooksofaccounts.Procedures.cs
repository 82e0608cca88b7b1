/*
 * Runs the inspection-of-books report queries against the database. Each public method passes its
 * arguments to the stored procedure named by its first string, using the ldclasslibrary session
 * the caller supplies. After the procedure name comes an array of output-parameter names, then
 * alternating name and value pairs, so each name string must sit directly before its own value.
 * Most methods return a copy of the first result table, two return the whole DataSet, and
 * getUtilisedbalance and benfileexport also read output values back by name. No method reads or
 * writes a field, so calls can come in any order; each depends only on its arguments and the
 * session.
 */
using System;
using System.Data;
using Ldcommon;

namespace Inspection
{
    /// <summary>
    /// The Inspectionofbooksofaccounts jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Inspectionofbooksofaccounts : IDisposable
    {
        /// <summary>
        /// Nothing of its own is released here; the call only tells the runtime not to finalize
        /// this object, so wrapping the class in a using block costs just that.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The date range goes as the two pairs tdFromDate and tdToDate, with an empty output-name
        /// array. Table 0 is copied so the caller gets a DataTable that belongs to no DataSet and
        /// can be changed or added to another set without touching loResult. If the procedure
        /// yields no table, Tables[0] throws IndexOutOfRangeException, and every method below that
        /// copies table 0 behaves the same way.
        /// </summary>
        public DataTable Brokerageplusdpc(DateTime tdFromDate, DateTime tdToDate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Brokerageplusdpc", new string[0],
                "tdFromDate", tdFromDate, "tdToDate", tdToDate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Nine name/value pairs make eighteen arguments after the empty array. A new parameter
        /// must be added as one more complete pair, name string then value; a lone name or value
        /// would shift every later name onto the wrong value.
        /// </summary>
        public DataTable Feesplusturnpluscharge(DateTime tdDate, DateTime tdDate2, ldclasslibrary loLdcommon,
            int tnIncludebenmarginaccount, string tcReportingexchangecode, int tnAngleselection,
            string tcOtherchargecode, string tcClearingcode, string tcTurnovercode, string tcExchangefilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Feesplusturnpluscharge", new string[0],
                "tdDate", tdDate, "tdDate2", tdDate2, "tnIncludebenmarginaccount", tnIncludebenmarginaccount,
                "tcReportingexchangecode", tcReportingexchangecode, "tnAngleselection", tnAngleselection,
                "tcOtherchargecode", tcOtherchargecode, "tcClearingcode", tcClearingcode,
                "tcTurnovercode", tcTurnovercode, "tcExchangefilter", tcExchangefilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sixteen pairs are sent. tlDigital goes as a bool while flags such as tnPrintonlybounced
        /// and tnIgnoreeconfirm go as ints, so each value keeps the type the signature gives it.
        /// </summary>
        public DataTable Financedigitalclifilter(ldclasslibrary loLdcommon, string tcClientFilter,
            int tnSortorder, DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection,
            string tcClientnamefilter, string tcDigitalprovider, string tcValue, ldclasslibrary loLdcommon2,
            bool tlDigital, int tnPrintonlybounced, int tnPrintonlyFailures, DateTime tdTransactiondate,
            int tnIgnoreeconfirm, int tnIncludeinstitution, int tnImportedfile, string tcValue2)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Financedigitalclifilter", new string[0],
                "tcClientFilter", tcClientFilter, "tnSortorder", tnSortorder, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnAngleselection", tnAngleselection,
                "tcClientnamefilter", tcClientnamefilter, "tcDigitalprovider", tcDigitalprovider,
                "tcValue", tcValue, "tlDigital", tlDigital, "tnPrintonlybounced", tnPrintonlybounced,
                "tnPrintonlyFailures", tnPrintonlyFailures, "tdTransactiondate", tdTransactiondate,
                "tnIgnoreeconfirm", tnIgnoreeconfirm, "tnIncludeinstitution", tnIncludeinstitution,
                "tnImportedfile", tnImportedfile, "tcValue2", tcValue2);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The flag is sent under the exact spelling tnEntrireDate, beside the start and end dates.
        /// The exchange and product strings pass through unchanged, so any list format inside them
        /// is the caller's to build.
        /// </summary>
        public DataTable getBusinessvolume(int tnEntrireDate, DateTime tdStartdate, DateTime tdEnddate,
            string tcExchangeString, string tcProductString, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getBusinessvolume", new string[0],
                "tnEntrireDate", tnEntrireDate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcExchangeString", tcExchangeString, "tcProductString", tcProductString);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnConsiderSet, tnIgnoreInst and tnIgnoreSubBrok are declared string and are sent as
        /// strings despite their prefix; tnValue is the only int among the filters.
        /// </summary>
        public DataTable getClientSettleinformation(DateTime tdStartDate, DateTime tdEndDate,
            ldclasslibrary loLdcommon, int tnValue, string tnConsiderSet, string tnIgnoreInst,
            string tnIgnoreSubBrok)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getClientSettleinformation", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tnValue", tnValue,
                "tnConsiderSet", tnConsiderSet, "tnIgnoreInst", tnIgnoreInst,
                "tnIgnoreSubBrok", tnIgnoreSubBrok);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The creation-date bounds travel as caller-formatted strings, while tdStartDate and
        /// tdEndDate travel as DateTime values in the same call.
        /// </summary>
        public DataTable getClientaccountopeninformation(DateTime tdStartDate, DateTime tdEndDate,
            ldclasslibrary loLdcommon, int tnValue, string tcStartCreationDate, string tcEndCreationDate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getClientaccountopeninformation", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tnValue", tnValue,
                "tcStartCreationDate", tcStartCreationDate, "tcEndCreationDate", tcEndCreationDate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// This is the plain two-date shape shared by getRegdofficedet, getTop25Clients,
        /// getcldetails and the other tdValue/tdValue2 calls: two pairs are sent and a copy of
        /// table 0 comes back.
        /// </summary>
        public DataTable getDVPtradedetails(DateTime tdValue, DateTime tdValue2, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getDVPtradedetails", new string[0],
                "tdValue", tdValue, "tdValue2", tdValue2);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// With a single pair, the call carries just the procedure name, the empty array and two
        /// more arguments: "tcExchangeCode" and its value.
        /// </summary>
        public DataTable getKycannexure(string tcExchangeCode, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getKycannexure", new string[0],
                "tcExchangeCode", tcExchangeCode);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Here the flag is spelled tnEntiredate, unlike getBusinessvolume's tnEntrireDate. Each
        /// name string is sent exactly as written, so a call copied from a neighbour must keep its
        /// own spelling.
        /// </summary>
        public DataTable getMonthlyTradingvolume(int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate,
            string tcExchangefilter, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getMonthlyTradingvolume", new string[0],
                "tnEntiredate", tnEntiredate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcExchangefilter", tcExchangefilter);
            return loResult.Tables[0].Copy();
        }

        public DataTable getRegdofficedet(DateTime tdValue, DateTime tdValue2, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getRegdofficedet", new string[0], "tdValue", tdValue,
                "tdValue2", tdValue2);
            return loResult.Tables[0].Copy();
        }

        public DataTable getRegdoffoceandbranchdet(DateTime tdValue, DateTime tdValue2,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getRegdoffoceandbranchdet", new string[0],
                "tdValue", tdValue, "tdValue2", tdValue2);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Same four pairs as getMonthlyTradingvolume, plus tnIncludePrevYear as a fifth.
        /// </summary>
        public DataTable getSebiTurnTab(int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate,
            string tcExchangefilter, ldclasslibrary loLdcommon, int tnIncludePrevYear)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getSebiTurnTab", new string[0],
                "tnEntiredate", tnEntiredate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcExchangefilter", tcExchangefilter, "tnIncludePrevYear", tnIncludePrevYear);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns the DataSet the session handed back rather than a copy of table 0, so the caller
        /// sees every table the procedure yields and works on that same object.
        /// </summary>
        public DataSet getSegmentwisedet(DateTime tdValue, DateTime tdValue2, ldclasslibrary loLdcommon,
            bool tlValue, bool tlValue2)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getSegmentwisedet", new string[0], "tdValue", tdValue,
                "tdValue2", tdValue2, "tlValue", tlValue, "tlValue2", tlValue2);
            return loResult;
        }

        public DataTable getTop25Clients(DateTime tdValue, DateTime tdValue2, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getTop25Clients", new string[0], "tdValue", tdValue,
                "tdValue2", tdValue2);
            return loResult.Tables[0].Copy();
        }

        public DataTable getTop25Commodity(DateTime tdValue, DateTime tdValue2, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getTop25Commodity", new string[0], "tdValue", tdValue,
                "tdValue2", tdValue2);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Unlike the tdValue/tdValue2 neighbours, this call names its dates tdFromDate and
        /// tdToDate; the pair names belong to each procedure, not to the date shape.
        /// </summary>
        public DataTable getTop25spanmargin(DateTime tdFromDate, DateTime tdToDate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getTop25spanmargin", new string[0],
                "tdFromDate", tdFromDate, "tdToDate", tdToDate);
            return loResult.Tables[0].Copy();
        }

        public DataTable getTradeinformation(DateTime tdStartDate, DateTime tdEndDate,
            ldclasslibrary loLdcommon, int tnNaccountopencross)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getTradeinformation", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tnNaccountopencross", tnNaccountopencross);
            return loResult.Tables[0].Copy();
        }

        public DataTable getUcccategorywiseclcount(DateTime tdValue, DateTime tdValue2,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getUcccategorywiseclcount", new string[0],
                "tdValue", tdValue, "tdValue2", tdValue2);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnNGroupID is sent as a third pair after the two dates.
        /// </summary>
        public DataTable getUccmodificationinformation(DateTime tdStartDate, DateTime tdEndDate,
            ldclasslibrary loLdcommon, int tnNGroupID)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getUccmodificationinformation", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tnNGroupID", tnNGroupID);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The client range is given twice, once by code and once by name, along with
        /// tcClientFilter. All nine pairs are sent whether or not the strings are empty, so any
        /// choice among them is left to the procedure.
        /// </summary>
        public DataTable getUpfrontmargin(int tnStockTimes, DateTime tdStartdate, DateTime tdEnddate,
            string tcExchangeFilter, ldclasslibrary loLdcommon, string tcClientFilter,
            string tcStartClientCode, string tcEndClientCode, string tcStartClientName, string tcEndClientName)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getUpfrontmargin", new string[0],
                "tnStockTimes", tnStockTimes, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcExchangeFilter", tcExchangeFilter, "tcClientFilter", tcClientFilter,
                "tcStartClientCode", tcStartClientCode, "tcEndClientCode", tcEndClientCode,
                "tcStartClientName", tcStartClientName, "tcEndClientName", tcEndClientName);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnValue6 is the one double among the numeric arguments. Apart from the rows, the method
        /// also returns tcSqlqry through an out parameter.
        /// </summary>
        public DataTable getUtilisedbalance(DateTime tdToDate, string tcValue, int tnValue, int tnValue2,
            int tnValue3, int tnValue4, int tnValue5, double tnValue6, ldclasslibrary loLdcommon,
            int tnVersion, int tnValue7, int tnValue8, out string tcSqlqry, int tnValue9)
        {
            // tcSqlqry appears in the output-name array and again as a pair with null in the value
            // slot, between tnValue8 and tnValue9. That makes thirteen pairs. The name must be
            // spelled identically in the array, in the pair and in the Ld_Output call below.
            DataSet loResult = loLdcommon.Ld_Procedure("getUtilisedbalance", new string[] { "tcSqlqry" },
                "tdToDate", tdToDate, "tcValue", tcValue, "tnValue", tnValue, "tnValue2", tnValue2,
                "tnValue3", tnValue3, "tnValue4", tnValue4, "tnValue5", tnValue5, "tnValue6", tnValue6,
                "tnVersion", tnVersion, "tnValue7", tnValue7, "tnValue8", tnValue8, "tcSqlqry", null,
                "tnValue9", tnValue9);
            // The out value is read from the returned DataSet by name. This happens before the
            // table copy so that tcSqlqry is assigned on every normal return, as C# requires for
            // an out parameter.
            tcSqlqry = ldclasslibrary.Ld_Output<string>(loResult, "tcSqlqry");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Twelve pairs follow the signature order. tcClientCode and tcClientCode1 go as separate
        /// strings alongside tcClientcodefilter.
        /// </summary>
        public DataTable getWeeklyledger(ldclasslibrary loLdcommon, DateTime tdStartDate, DateTime tdEndDate,
            string tcClientCode, string tcClientcodefilter, string tcClientCode1, string tcValue,
            int tnVirtualLedger, int tnEPN80, int tnIncludemarginacc, int tnIncludereverseepi,
            int tnImportedfile, string tcValue2)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getWeeklyledger", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tcClientCode", tcClientCode,
                "tcClientcodefilter", tcClientcodefilter, "tcClientCode1", tcClientCode1, "tcValue", tcValue,
                "tnVirtualLedger", tnVirtualLedger, "tnEPN80", tnEPN80,
                "tnIncludemarginacc", tnIncludemarginacc, "tnIncludereverseepi", tnIncludereverseepi,
                "tnImportedfile", tnImportedfile, "tcValue2", tcValue2);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns the whole DataSet, like getSegmentwisedet. The imported-file choice is sent
        /// twice, as the int tnImportedfile and the string tcImportedfile.
        /// </summary>
        public DataSet getWeeklystock(ldclasslibrary loLdcommon, DateTime tdStartDate, DateTime tdEndDate,
            string tcClientCode, string tcClientcodefilter, string tcClientCode1, string tcValue,
            string tcValue2, string tcValue3, int tnImportedfile, string tcImportedfile)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getWeeklystock", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tcClientCode", tcClientCode,
                "tcClientcodefilter", tcClientcodefilter, "tcClientCode1", tcClientCode1, "tcValue", tcValue,
                "tcValue2", tcValue2, "tcValue3", tcValue3, "tnImportedfile", tnImportedfile,
                "tcImportedfile", tcImportedfile);
            return loResult;
        }

        public DataTable getcategorycountdetails(DateTime tdFromDate, DateTime tdToDate,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getcategorycountdetails", new string[0],
                "tdFromDate", tdFromDate, "tdToDate", tdToDate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// getcldetails and getcldetailswithdpandbank send the same two date pairs and differ only
        /// in the procedure name.
        /// </summary>
        public DataTable getcldetails(DateTime tdValue, DateTime tdValue2, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getcldetails", new string[0], "tdValue", tdValue,
                "tdValue2", tdValue2);
            return loResult.Tables[0].Copy();
        }

        public DataTable getcldetailswithdpandbank(DateTime tdValue, DateTime tdValue2,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getcldetailswithdpandbank", new string[0],
                "tdValue", tdValue, "tdValue2", tdValue2);
            return loResult.Tables[0].Copy();
        }

        public DataTable getturnoverofall(DateTime tdValue, DateTime tdValue2, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getturnoverofall", new string[0], "tdValue", tdValue,
                "tdValue2", tdValue2);
            return loResult.Tables[0].Copy();
        }

        public DataTable getturnoverofcommoditymembers(DateTime tdValue, DateTime tdValue2,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getturnoverofcommoditymembers", new string[0],
                "tdValue", tdValue, "tdValue2", tdValue2);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The register of securities limited to the products of tcProductfilter (every product when tnEntireProduct is 1).</summary>
        public DataTable getregisterofsecurities(ldclasslibrary loLdcommon, DateTime tdStartDate, DateTime tdEndDate, string tcStartclientcode,
            string tcEndclientcode, string tcClientfilter, int tnEntireProduct, string tcProductfilter)
        {
            // Seven pairs are sent. tnEntireProduct goes as an int next to tcProductfilter, and
            // tcProductfilter is always sent, so ignoring it is left to the procedure.
            DataSet loResult = loLdcommon.Ld_Procedure("getregisterofsecurities", new string[0], "tdStartDate", tdStartDate, "tdEndDate", tdEndDate,
                "tcStartclientcode", tcStartclientcode, "tcEndclientcode", tcEndclientcode, "tcClientfilter", tcClientfilter, "tnEntireProduct", tnEntireProduct,
                "tcProductfilter", tcProductfilter);
            return loResult.Tables[0].Copy();
        }
            /// <summary>The holding of one day in the form DAL's beneficiary holding calls it (with the remisier, single-pro and depository choices).</summary>
        public DataTable benholding(ldclasslibrary loLdcommon, DateTime tdTransactiondate, int tnPledgetminus1, string tcExchangeOperation,
            int tnIncludeOwnPoaccount, int tnNewformat, string tcExchangecode, DateTime tdEnddate, int tnIgnoreRemissier,
            int tnSingleproaccount, int tnIncludeCdsl, int tnIncludensdl)
        {
            // Eleven pairs are sent. tdEnddate travels beside tdTransactiondate, and the CDSL and
            // NSDL choices go as two separate int flags.
            DataSet loResult = loLdcommon.Ld_Procedure("benholding", new string[0], "tdTransactiondate", tdTransactiondate,
                "tnPledgetminus1", tnPledgetminus1, "tcExchangeOperation", tcExchangeOperation, "tnIncludeOwnPoaccount", tnIncludeOwnPoaccount,
                "tnNewformat", tnNewformat, "tcExchangecode", tcExchangecode, "tdEnddate", tdEnddate, "tnIgnoreRemissier", tnIgnoreRemissier,
                "tnSingleproaccount", tnSingleproaccount, "tnIncludeCdsl", tnIncludeCdsl, "tnIncludensdl", tnIncludensdl);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The zero holding of one day in the form DAL's beneficiary holding calls it (with the remisier choice).</summary>
        public DataTable benholdingzero(ldclasslibrary loLdcommon, DateTime tdTransactiondate, int tnPledgetminus1, string tcExchangeOperation,
            int tnIncludeOwnPoaccount, int tnIgnoreRemissier)
        {
            // Only five pairs are sent, the first five of benholding's list plus
            // tnIgnoreRemissier, with no end date or depository flags.
            DataSet loResult = loLdcommon.Ld_Procedure("benholdingzero", new string[0], "tdTransactiondate", tdTransactiondate,
                "tnPledgetminus1", tnPledgetminus1, "tcExchangeOperation", tcExchangeOperation, "tnIncludeOwnPoaccount", tnIncludeOwnPoaccount,
                "tnIgnoreRemissier", tnIgnoreRemissier);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The holding file export in the form DAL's beneficiary holding calls it (it also names the clearing export file).</summary>
        public string benfileexport(ldclasslibrary loLdcommon, string tcFilepath, string tcXmlfilename, DateTime tdTransactiondate,
            out string tcExportfile, string tcOperation, string tcExchangecode, ldclasslibrary loAldeRia, int tnOldformat,
            out string tcCmExportFile, out string tcClearExportfile)
        {
            // Three output names are declared, and each is also passed as a pair with null in its
            // value slot, placed among the input pairs in signature order. That gives ten pairs in
            // all.
            DataSet loResult = loLdcommon.Ld_Procedure("benfileexport", new string[] { "tcExportfile", "tcCmExportFile", "tcClearExportfile" },
                "tcFilepath", tcFilepath, "tcXmlfilename", tcXmlfilename, "tdTransactiondate", tdTransactiondate, "tcExportfile", null,
                "tcOperation", tcOperation, "tcExchangecode", tcExchangecode, "tnOldformat", tnOldformat, "tcCmExportFile", null,
                "tcClearExportfile", null);
            // All three out parameters are filled from the result by name before the return. If
            // Ld_Procedure throws, the exception leaves the method and no out value is set.
            tcExportfile = ldclasslibrary.Ld_Output<string>(loResult, "tcExportfile");
            tcCmExportFile = ldclasslibrary.Ld_Output<string>(loResult, "tcCmExportFile");
            tcClearExportfile = ldclasslibrary.Ld_Output<string>(loResult, "tcClearExportfile");
            // The method's string result is whatever Ld_Firstvalue takes from the same DataSet the
            // outputs were read from.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }
    }
}
