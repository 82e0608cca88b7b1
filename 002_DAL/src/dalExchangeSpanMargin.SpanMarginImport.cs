/*
 * Imports exchange margin files through a business-layer margin object, choosing between its
 * peak-margin and span-margin imports from an option string. The data-access object passed into
 * that import is read afterwards for an error message. The inputs are logged before the call, and
 * the inputs plus the outcome after it. A message that ErrorHelper treats as an error is raised as
 * an exception. The finally block always releases the connection and disposes the business object.
 */
namespace DAL
{
    using System;
    using System.Data;
    using Model;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using System.Data.Common;

    /// <summary>
    /// dalExchangeSpanMargin class allows get the details for Exchangespanmargin form
    /// </summary>
    public partial class dalExchangeSpanMargin : DalDispose
    {
        #region Variables Declaration
        /// <summary>
        /// Store the object of class modUser
        /// </summary>
        private modUser mvarCurrUserObj;

        /// <summary>
        /// Holds the object of class Database
        /// </summary>
        private Database mcDatabase;

        /// <summary>
        /// Store the object of class ldclasslibrary
        /// </summary>

        /// <summary>
        /// Initialize variable used to hold error messages
        /// </summary>
        private string mvarErrormessage = string.Empty;
        #endregion

        #region Constructor
        #endregion


        /// <summary>
        /// Returns an empty string when the import succeeds. The result tables come back through
        /// the out parameters, and any failure arrives as an exception.
        /// </summary>
        public string Importspanexchangemargin(string tcExchangecode, string tcBooktypecode, int tnVallan, string tcExchangeOperation, DateTime tdTransactiondate, string tcExchmarginfile, int tnDatasessionid, double tnExtramargin, int tnApplyreversemargin, int tnScripvarmargin, int tnBenmargincredit, out DataTable tblCollateralused, out DataTable tblSpantobelevied, int tnMcxcurpremium, int tnIncludemtmmargin, string tcExchmarginfile2, string tcSpecialfile, int tnIgnoreSebimtfstock, string tcMainFilename, string tcMainfilename2, string tcMainSpecialfile, int tnNewformat, string tcMg17File, string tcMainMg17Filename, int tnOnlyApprovedScrips, int tnPeakformat, int tnExchangepledgestocks, int tn5050logic, double tnExtramvmmargin, int tnCommonFileformat, string tcoption, out DataTable tblCollateralbreakup, int tnMcxMrgfile, string tcMainASMFilename, string tcASMFile, int tnIncludeownaccount)
        {
            // Created before the try block so the finally block can dispose it on every path,
            // including a failed import.
            spanmargin.exchangemargin mvarbllspanmargin = new spanmargin.exchangemargin();
            try
            {
                bool lPeakmargin = false;
                string tcErrorfilename = string.Empty;
                // Assigned up front because the peak import does not fill this out parameter, and
                // C# requires every out parameter to be set before a normal return. Peak callers
                // therefore get an empty table.
                tblCollateralused = new DataTable();
                // Records the requested operation in the error-table log before any work starts.
                bllBase.FileWrite(SearchKeyWord.INTERRORTABLE, "ExchangeOperation : " + tcExchangeOperation);
                // Written before the import so a run that throws still leaves its inputs in the
                // margin log.
                bllBase.FileWrite(SearchKeyWord.MARGINTABLE, "Importspanexchangemargin : tcExchangecode : " + tcExchangecode + "," + tcBooktypecode + "," + tnVallan + "," + tcExchangeOperation + "," + tdTransactiondate + "," + tcExchmarginfile + "," + tnDatasessionid + "," + tnExtramargin + "," + tnApplyreversemargin + "," + tnScripvarmargin + "," + tnBenmargincredit + "," + tnMcxcurpremium + "," + tnIncludemtmmargin + "," + tcExchmarginfile2 + "," + tcSpecialfile + "," + tnIgnoreSebimtfstock + "," + tcMainFilename + "," + tcMainfilename2 + "," + tcMainSpecialfile + "," + tnNewformat + "," + tcMg17File + "," + tcMainMg17Filename + "," + tnOnlyApprovedScrips + "," + tnPeakformat + "," + tnExchangepledgestocks + "," + tn5050logic + "," + tcASMFile);

                // Exact, case-sensitive match, so "peak" or "Peak" takes the span path. A null
                // option throws here, before either import runs.
                if (tcoption.Equals("PEAK"))
                {
                    // The peak import receives fewer settings. Scrip variance, beneficiary credit,
                    // SEBI MTF, approved scrips, exchange pledge, 50/50 logic, MCX margin file,
                    // ASM and own-account values are not passed on this path.
                    lPeakmargin = mvarbllspanmargin.ImportPeakexchangemargin(dalExchangeSpanMarginObj, tcExchangecode, tcBooktypecode, tnVallan, tcExchangeOperation, tdTransactiondate, tcExchmarginfile, tnDatasessionid, tnExtramargin, tnApplyreversemargin, out tblSpantobelevied, tnMcxcurpremium, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tnIncludemtmmargin, tcExchmarginfile2, tcSpecialfile, tcMainFilename, tcMainfilename2, tcMainSpecialfile, tnNewformat, tcMg17File, tcMainMg17Filename, tnPeakformat, tnExtramvmmargin, tnCommonFileformat, out tblCollateralbreakup);
                }
                else
                {
                    // The span import fills the collateral-used, to-be-levied and
                    // collateral-breakup tables through its out parameters.
                    lPeakmargin = mvarbllspanmargin.Importspanexchangemargin(dalExchangeSpanMarginObj, tcExchangecode, tcBooktypecode, tnVallan, tcExchangeOperation, tdTransactiondate, tcExchmarginfile, tnDatasessionid, tnExtramargin, tnApplyreversemargin, tnScripvarmargin, tnBenmargincredit, out tblCollateralused, out tblSpantobelevied, tnMcxcurpremium, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tnIncludemtmmargin, tcExchmarginfile2, tcSpecialfile, tnIgnoreSebimtfstock, tcMainFilename, tcMainfilename2, tcMainSpecialfile, tnNewformat, tcMg17File, tcMainMg17Filename, tnOnlyApprovedScrips, tnPeakformat, tnExchangepledgestocks, tn5050logic, tnExtramvmmargin, tnCommonFileformat, out tblCollateralbreakup, tnMcxMrgfile, tcMainASMFilename, tcASMFile, tnIncludeownaccount);
                }
                // Success is judged by this message, not by the returned flag, which is only
                // logged.
                mvarErrormessage = dalExchangeSpanMarginObj.gcErrormessage;
                // Repeats the input trace and adds the error message and returned flag, so each
                // run's outcome can be matched to its inputs.
                bllBase.FileWrite(SearchKeyWord.MARGINTABLE, "Importspanexchangemargin : tcExchangecode : " + tcExchangecode + "," + tcBooktypecode + "," + tnVallan + "," + tcExchangeOperation + "," + tdTransactiondate + "," + tcExchmarginfile + "," + tnDatasessionid + "," + tnExtramargin + "," + tnApplyreversemargin + "," + tnScripvarmargin + "," + tnBenmargincredit + "," + tnMcxcurpremium + "," + tnIncludemtmmargin + "," + tcExchmarginfile2 + "," + tcSpecialfile + "," + tnIgnoreSebimtfstock + "," + tcMainFilename + "," + tcMainfilename2 + "," + tcMainSpecialfile + "," + tnNewformat + "," + tcMg17File + "," + tcMainMg17Filename + "," + tnOnlyApprovedScrips + "," + tnPeakformat + "," + tnExchangepledgestocks + "," + tn5050logic + "outmsg : " + mvarErrormessage + "out : " + lPeakmargin + "," + tcASMFile);

                // ErrorHelper decides whether the text counts as an error.
                if (ErrorHelper.HasError(mvarErrormessage))
                {
                    throw (new Exception(mvarErrormessage));
                }
                // tcErrorfilename is never reassigned after its declaration, so this is the empty
                // string.
                return tcErrorfilename;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            finally
            {
                // Runs on success and on failure, so the connection held by the data-access object
                // is released whichever import path ran.
                DBConnection.Kill(dalExchangeSpanMarginObj);
                mvarbllspanmargin.Dispose();
                mvarbllspanmargin = null;
            }
        }





    }
}
