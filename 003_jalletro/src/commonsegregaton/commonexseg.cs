/*
 * Wraps a set of segregation, allocation and export database procedures. Each public method
 * forwards its arguments as name/value pairs to loLdcommon.Ld_Procedure, under a procedure name
 * equal to the method name, and then shapes the returned DataSet. Three result shapes recur: the
 * whole DataSet, a copied first table, or a single string taken with Ld_Firstvalue. Export-style
 * methods also pass back the table Ld_Table picks at index 1 through a ref argument. Most of them
 * report success by comparing the session's gcErrormessage with gcProcedureDone. Nothing is kept
 * between calls, so each call depends only on the session passed in.
 */
using System;
using System.Data;
using Ldcommon;

namespace commonsegregaton
{
    /// <summary>
    /// The commonexseg jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class commonexseg : IDisposable
    {
        /// <summary>
        /// Releases nothing of its own: it only tells the runtime to skip finalization for this
        /// instance, and it leaves untouched the session objects passed to the methods.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Hands all 22 non-session arguments to the procedure in signature order and returns the
        /// DataSet as received, so the caller chooses which tables to read; the two percentage
        /// arguments travel as double while tnFuturecreditpercentage is an int.
        /// </summary>
        public DataSet BodCommonSegregationallocation(DateTime tdDate, int tnValue, ldclasslibrary loLdcommon,
            int tnIgnoreRemisser, int tnIncludemarginacc, DateTime tdDate2, DateTime tdDate3,
            int tnUseAgreementnumber, int tnAllocationasperCCFile, int tnBodallocation,
            int tnAutoPropFundAloc, double tnAdditionalpercentage, int tnNewFormat, DateTime tdStartsett,
            DateTime tdEndsett, int tnIncludeMtfcashcollateral, double tnEpibenefitpercentage,
            DateTime tdSpan, int tnPickNMaskMargin, int tnValue2, int tnUseBodmargin,
            int tnIncludeunclearcheque, int tnFuturecreditpercentage)
        {
            // After the empty string array the arguments alternate quoted name and value, and the
            // quoted name is what travels with each value: renaming a C# parameter changes
            // nothing, while editing a quoted name changes what the procedure receives.
            DataSet loResult = loLdcommon.Ld_Procedure("BodCommonSegregationallocation", new string[0],
                "tdDate", tdDate, "tnValue", tnValue, "tnIgnoreRemisser", tnIgnoreRemisser,
                "tnIncludemarginacc", tnIncludemarginacc, "tdDate2", tdDate2, "tdDate3", tdDate3,
                "tnUseAgreementnumber", tnUseAgreementnumber,
                "tnAllocationasperCCFile", tnAllocationasperCCFile, "tnBodallocation", tnBodallocation,
                "tnAutoPropFundAloc", tnAutoPropFundAloc, "tnAdditionalpercentage", tnAdditionalpercentage,
                "tnNewFormat", tnNewFormat, "tdStartsett", tdStartsett, "tdEndsett", tdEndsett,
                "tnIncludeMtfcashcollateral", tnIncludeMtfcashcollateral,
                "tnEpibenefitpercentage", tnEpibenefitpercentage, "tdSpan", tdSpan,
                "tnPickNMaskMargin", tnPickNMaskMargin, "tnValue2", tnValue2,
                "tnUseBodmargin", tnUseBodmargin, "tnIncludeunclearcheque", tnIncludeunclearcheque,
                "tnFuturecreditpercentage", tnFuturecreditpercentage);
            return loResult;
        }

        /// <summary>
        /// Forwards the date, both strings and the three int flags, and reports the outcome twice,
        /// as the ref table and as the bool.
        /// </summary>
        public bool Clientfundexport(DateTime tdTransactiondate, ldclasslibrary loLdcommon, string tcValue,
            string tcXmlFileName, ref DataTable toTblData, int tnNewformat, int tnFastmethod,
            DataTable toTblClifundfastexp, int tnTimebasedsegregation)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Clientfundexport", new string[0],
                "tdTransactiondate", tdTransactiondate, "tcValue", tcValue, "tcXmlFileName", tcXmlFileName,
                "tnNewformat", tnNewformat, "tnFastmethod", tnFastmethod,
                "tnTimebasedsegregation", tnTimebasedsegregation);
            // The ref table is replaced outright with what Ld_Table gives for index 1 of the
            // result; it is not merged with the table the caller passed in.
            toTblData = ldclasslibrary.Ld_Table(loResult, 1);
            // True only when the session's gcErrormessage equals gcProcedureDone after the call;
            // the message itself stays on loLdcommon for the caller to show.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        public string Collateralallocationsave(string tcXmlfile, DateTime tdDate, ldclasslibrary loLdcommon,
            int tnValue)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Collateralallocationsave", new string[0],
                "tcXmlfile", tcXmlfile, "tdDate", tdDate, "tnValue", tnValue);
            // Ld_Firstvalue reduces the whole result to one string, so that string is all the
            // caller receives from this procedure.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Same pattern as BodCommonSegregationallocation with a longer list: the shared arguments
        /// keep the same quoted names, tcValue and tcCutofftime go as strings, and the DataSet is
        /// returned untouched.
        /// </summary>
        public DataSet CommonSegregationallocation(DateTime tdDate, int tnValue, ldclasslibrary loLdcommon,
            int tnIgnoreRemisser, int tnIncludemarginacc, DateTime tdDate2, DateTime tdDate3,
            int tnUseAgreementnumber, int tnAllocationasperCCFile, int tnBodallocation,
            int tnAutoPropFundAloc, double tnAdditionalpercentage, int tnNewFormat, DateTime tdStartsett,
            DateTime tdEndsett, int tnIncludeMtfcashcollateral, DateTime tdSpan, int tnEpn80,
            int tnTransfermodeclearance, int tnMTFcashcallalloc, int tnOnlyAllocation, int tnOnlySegregation,
            int tnUseBodmargin, int tnIncludeMTFcashmargin, int tnAutoabsallocate, int tnViewOnlySegregation,
            string tcValue, int tnFastExportMethod, int tnPeakMtfcashcoll, int tnTn5050logic,
            int tnTimebasedsegregation, string tcCutofftime, DateTime tdDate4, int tnLedbalasAllocation,
            DateTime tdVardate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("CommonSegregationallocation", new string[0],
                "tdDate", tdDate, "tnValue", tnValue, "tnIgnoreRemisser", tnIgnoreRemisser,
                "tnIncludemarginacc", tnIncludemarginacc, "tdDate2", tdDate2, "tdDate3", tdDate3,
                "tnUseAgreementnumber", tnUseAgreementnumber,
                "tnAllocationasperCCFile", tnAllocationasperCCFile, "tnBodallocation", tnBodallocation,
                "tnAutoPropFundAloc", tnAutoPropFundAloc, "tnAdditionalpercentage", tnAdditionalpercentage,
                "tnNewFormat", tnNewFormat, "tdStartsett", tdStartsett, "tdEndsett", tdEndsett,
                "tnIncludeMtfcashcollateral", tnIncludeMtfcashcollateral, "tdSpan", tdSpan,
                "tnEpn80", tnEpn80, "tnTransfermodeclearance", tnTransfermodeclearance,
                "tnMTFcashcallalloc", tnMTFcashcallalloc, "tnOnlyAllocation", tnOnlyAllocation,
                "tnOnlySegregation", tnOnlySegregation, "tnUseBodmargin", tnUseBodmargin,
                "tnIncludeMTFcashmargin", tnIncludeMTFcashmargin, "tnAutoabsallocate", tnAutoabsallocate,
                "tnViewOnlySegregation", tnViewOnlySegregation, "tcValue", tcValue,
                "tnFastExportMethod", tnFastExportMethod, "tnPeakMtfcashcoll", tnPeakMtfcashcoll,
                "tnTn5050logic", tnTn5050logic, "tnTimebasedsegregation", tnTimebasedsegregation,
                "tcCutofftime", tcCutofftime, "tdDate4", tdDate4,
                "tnLedbalasAllocation", tnLedbalasAllocation, "tdVardate", tdVardate);
            return loResult;
        }

        public DataTable CommonSegregationshortreporting(DateTime tdStartDate, ldclasslibrary loLdcommon,
            int tnN, string tcP)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("CommonSegregationshortreporting", new string[0],
                "tdStartDate", tdStartDate, "tnN", tnN, "tcP", tcP);
            // DataTable.Copy detaches the first table from the result DataSet, so the caller can
            // add it to another DataSet; the result must hold at least one table, or Tables[0]
            // throws.
            return loResult.Tables[0].Copy();
        }

        public DataTable ExchangeCollateral(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ExchangeCollateral", new string[0],
                "tdTransactiondate", tdTransactiondate);
            // Copies the first table of the result, as CommonSegregationshortreporting does; only
            // the transaction date is sent.
            return loResult.Tables[0].Copy();
        }

        public bool Intraday_Allocationexport(DateTime tdTransactiondate, ldclasslibrary loLdcommon,
            string tcValue, string tcFilename, ref DataTable toDataTable)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Intraday_Allocationexport", new string[0],
                "tdTransactiondate", tdTransactiondate, "tcValue", tcValue, "tcFilename", tcFilename);
            // Replaces the ref table with Ld_Table's index 1 table and, as in Clientfundexport,
            // returns true only when gcErrormessage equals gcProcedureDone.
            toDataTable = ldclasslibrary.Ld_Table(loResult, 1);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        public DataTable Intradayallocation_receipt(DateTime tdDate, ldclasslibrary loLdcommon,
            int tnIgnoreRemisser, int tnIncludemarginacc, DateTime tdDate2)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Intradayallocation_receipt", new string[0],
                "tdDate", tdDate, "tnIgnoreRemisser", tnIgnoreRemisser,
                "tnIncludemarginacc", tnIncludemarginacc, "tdDate2", tdDate2);
            // Sends both dates and the two flags in signature order and returns a detached copy of
            // the first result table.
            return loResult.Tables[0].Copy();
        }

        public string Sa04export(ldclasslibrary loLdcommon, string tcValue, string tcFilename)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Sa04export", new string[0], "tcValue", tcValue,
                "tcFilename", tcFilename);
            // Returns the first value of the result as a string, as Collateralallocationsave does.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Fills the ref table from index 1 but, unlike bod_Segregationexport, returns no status; a
        /// caller that needs to know whether the procedure succeeded must read
        /// loLdcommon.gcErrormessage itself.
        /// </summary>
        public void Segregationexport(DateTime tdTransactiondate, ldclasslibrary loLdcommon, string tcValue,
            string tcTcfinalsegall, ref DataTable toTblSegData)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Segregationexport", new string[0],
                "tdTransactiondate", tdTransactiondate, "tcValue", tcValue, "tcTcfinalsegall", tcTcfinalsegall);
            toTblSegData = ldclasslibrary.Ld_Table(loResult, 1);
        }

        public DataTable VariableNetworth(DateTime tdStartDate, DateTime tdEndDate, ldclasslibrary loLdcommon,
            int tnValue)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("VariableNetworth", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tnValue", tnValue);
            // Returns a detached copy of the first result table; the start and end dates are sent
            // unchecked, so their order is left to the procedure.
            return loResult.Tables[0].Copy();
        }

        public bool bod_Segregationexport(DateTime tdTransactiondate, ldclasslibrary loLdcommon,
            string tcValue, string tcTcfinalsegall, ref DataTable toTblSegData)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("bod_Segregationexport", new string[0],
                "tdTransactiondate", tdTransactiondate, "tcValue", tcValue, "tcTcfinalsegall", tcTcfinalsegall);
            toTblSegData = ldclasslibrary.Ld_Table(loResult, 1);
            // Uses the same success test as the other export methods: gcErrormessage must equal
            // gcProcedureDone.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        public string bodepiexport(ldclasslibrary loLdcommon, string tcValue, string tcValue2)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("bodepiexport", new string[0], "tcValue", tcValue,
                "tcValue2", tcValue2);
            // Both string arguments are forwarded under the names tcValue and tcValue2, and only
            // the first value of the result comes back.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        public string commonsegragationexport(ldclasslibrary loLdcommon, string tcValue, string tcFilename)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("commonsegragationexport", new string[0],
                "tcValue", tcValue, "tcFilename", tcFilename);
            // The quoted procedure name is sent exactly as written, spelling included, so renaming
            // the method does not change which procedure runs.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }
    }
}
