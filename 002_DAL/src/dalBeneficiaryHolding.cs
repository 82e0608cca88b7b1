/*
 * Pulls beneficiary demat holdings through the external holding and Inspectionofbooksofaccounts
 * libraries and writes them to XML or export files. Each public method makes its library calls
 * with the shared loLdcommon object, then reads loLdcommon.gcErrormessage and throws when
 * ErrorHelper.HasError reports an error. GetBeneficiaryholding and getbenaccount call
 * DBConnection.Kill(loLdcommon) in a finally block, so this runs whether they return or throw.
 * getbenaccount builds one holding table and one zero-balance table per calendar day, and
 * getbenfilexport exports the holding file first and then the zero-balance file.
 */
#region Directives
using System;
using System.Data;
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Inspection;
using dematInstructions;
using System.Data.SqlTypes;
using System.Security.Cryptography.X509Certificates;
using Microsoft.VisualBasic;
#endregion
namespace DAL
{
    public partial class dalBeneficiaryHolding
    {
        #region Globle Variable
        /// <summary>
        /// Holds the text copied from loLdcommon.gcErrormessage after each library call, and is
        /// overwritten on every check, so it only reflects the most recent call.
        /// </summary>
        string lcErrormessage;
        int lnErrorLine;
        Model.modUser oCurrUserObj;
        /// <summary>
        /// GetBeneficiaryholding sets the history method name to the transaction date as yyyy-MM-dd
        /// followed by '#', and sets the comments to a fixed tag.
        /// </summary>
        string lcHistoryMethodName = string.Empty;
        string lcHistoryComments = string.Empty;
        #endregion
        #region Constructor
        #endregion
        #region Properties


        #endregion

        #region ********************** OPERATIONRECORD ************************

        #region getbenholding
        /// <summary>
        /// Returns the holding table for one transaction date. Each filter string is passed with
        /// its matching tnEntire* flag, and the market date is passed last.
        /// </summary>
        public DataTable GetBeneficiaryholding(int tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter,DateTime tdMarketdate)
        {
            DataTable loDatatable = null;
            try
            {
                lcHistoryMethodName = "Transaction Date: " + tdTransactiondate.ToString("yyyy-MM-dd") + "#";
                lcHistoryComments = "Bento.dal";
                lnErrorLine = 334;

                beneficiaryholding.benholding benholdingobj = new beneficiaryholding.benholding();
                // The leading 0 is the first argument of getDematholding. Errors are reported
                // through loLdcommon rather than by a return value, so the check below is
                // required.
                loDatatable = benholdingobj.getDematholding(0, tnEntireexchange, tcExchange, tdTransactiondate, loLdcommon, tcBeneficiaryfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter,tdMarketdate);
                lcErrormessage = loLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    // Only the library's message is carried; the exception type and stack of the
                    // library call are not.
                    throw new Exception(lcErrormessage);
                }
                return loDatatable;
            }
            finally
            {
                DBConnection.Kill(loLdcommon);
            }
        }


        #endregion

        #region getbenaccount
        /// <summary>
        /// Returns one holding table per day from tdStartdate to tdenddate inclusive. As a side
        /// effect it writes three XML files named from lcFileName. The per-day call uses tdenddate,
        /// while tcEndDate is forwarded unchanged to benholding.
        /// </summary>
        public DataSet getbenaccount(DateTime tdStartdate, DateTime tdenddate, int tnPledgetminus1, string tcExchangeOperation, int tnIncludeOwnPoaccount, string lcFileName, int tnNewFormat, string tcExchangecode, DateTime tcEndDate)
        {
            DataSet loDataset = new DataSet();
            DataSet loDataset2 = new DataSet();
            DataTable dt2 = new DataTable();
            DataTable loDatatable = null;
            try
            {
                dalLDClassLibrary ldObj = new dalLDClassLibrary(CurrUserObj);
                //Code for History Maintance
                ldObj.OptionHistory("getbenaccount", "Benholding1", 9999, "", "", "", 0, true);
                Inspectionofbooksofaccounts loInspectionofbooksofaccounts = new Inspectionofbooksofaccounts();
                // TimeSpan.Days counts whole days and truncates, so an end two days after the
                // start gives 2 and the loop runs for i = 0, 1, 2. If the end is earlier than the
                // start, the count is negative, no table is built and empty files are written.
                int totaldates = Convert.ToInt32((tdenddate - tdStartdate).Days);
                for (int i = 0; i <= totaldates; i++)
                {
                    loDatatable = new DataTable();
                    DateTime transdate = tdStartdate.AddDays(i);
                    loDatatable = loInspectionofbooksofaccounts.benholding(loLdcommon, transdate, tnPledgetminus1, tcExchangeOperation, tnIncludeOwnPoaccount, tnNewFormat, tcExchangecode, tcEndDate);
                    lcErrormessage = loLdcommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormessage))
                    {
                        throw new Exception(lcErrormessage);
                    }
                    // Columns.Add with only a name creates string columns, so Serial holds "1",
                    // "2", … per row, and every row is marked "S".
                    DataColumn loDataColumn = loDatatable.Columns.Add("Serial");
                    DataColumn loDataColumn1 = loDatatable.Columns.Add("Operationresult");
                    long lnSerial = 0;
                    foreach (DataRow dr in loDatatable.Rows)
                    {
                        dr["Operationresult"] = "S";
                        dr["Serial"] = Convert.ToString(++lnSerial);
                    }

                    DataTable loDatatablezero = loInspectionofbooksofaccounts.benholdingzero(loLdcommon, transdate, tnPledgetminus1, tcExchangeOperation, tnIncludeOwnPoaccount);
                    lcErrormessage = loLdcommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormessage))
                    {
                        throw new Exception(lcErrormessage);
                    }
                    // The name Date0, Date1, … is reused for the zero table of the same day. This
                    // does not clash because each table goes into a different DataSet.
                    loDatatable.TableName = "Date" + i;

                    loDatatable.Columns.Add("StartDate");
                    // Only the first row carries StartDate. A day with no holdings keeps the
                    // column but no date.
                    if (loDatatable != null && loDatatable.Rows.Count > 0)
                    {
                        loDatatable.Rows[0]["StartDate"] = transdate.ToString("yyyy-MM-dd");
                    }

                    loDataset.Tables.Add(loDatatable);

                    // The zero table gets a Date on every row, unlike the holding table. The
                    // per-row date lets rows from different days stay distinguishable after they
                    // are merged into dt2.
                    loDatatablezero.TableName = "Date" + i;

                    DataColumn DateColumn = loDatatablezero.Columns.Add("Date");
                    loDatatablezero.Columns.Add("Serial");
                    DataColumn PoDataColumn1 = loDatatablezero.Columns.Add("Operationresult");

                    lnSerial = 0;
                    foreach (DataRow dr in loDatatablezero.Rows)
                    {
                        dr["Date"] = transdate.ToString("yyyy-MM-dd");
                        dr["Operationresult"] = "S";
                        dr["Serial"] = Convert.ToString(++lnSerial);
                    }

                    loDataset2.Tables.Add(loDatatablezero);
                    // dt2 gathers the zero-balance rows of all days into one table, which becomes
                    // the Excel1 XML file.
                    dt2.Merge(loDatatablezero);

                }
                // The zero tables are written to lcFileName, the holding tables to "NCD" plus
                // lcFileName, and the merged zero rows to Excel1/lcFileName.
                XmlFileWriter.DataSetToXml(loDataset2, lcFileName);
                XmlFileWriter.DataSetToXml(loDataset, "NCD" + lcFileName);
                XmlFileWriter.DataTableToXml(dt2, "Excel1/" + lcFileName, true);
                return loDataset;
            }
            finally
            {
                DBConnection.Kill(loLdcommon);
            }
        }
        #endregion

        #region getbenfilexport
        /// <summary>
        /// Exporting beneficiary demat export
        /// </summary>
        /// <returns></returns>
        public string getbenfilexport(string tcFilepath, string tcxmlfilename, DateTime dtstartdate, out string tcexporfile, string tcOperation, string tcExchangecode, int tnOldformat, out string tcCmExportFile, string lcZeroFileName, out string tcZeroexporfile)
        {
            string lcReturn = string.Empty;
            Inspectionofbooksofaccounts loInspectionObj;
            // The out values are set to empty before any call, so callers receive empty strings
            // when an export fails before assigning them.
            tcexporfile = tcCmExportFile = tcZeroexporfile = string.Empty;
            try
            {
                dalLDClassLibrary ldObj = new dalLDClassLibrary(CurrUserObj);
                //Code for History Maintance
                ldObj.OptionHistory("getbenfilexport", "Benholding2", 9999, "", "", "", 0, true);
                
                // code for Inspectionofbooksofaccounts function
                loInspectionObj = new Inspectionofbooksofaccounts();
                // A new Ldcommon.ldclasslibrary is passed on each call, so no state from an earlier
                // export is shared through it.
                lcReturn = loInspectionObj.benfileexport(loLdcommon, tcFilepath, tcxmlfilename, dtstartdate, out tcexporfile, tcOperation, tcExchangecode, new Ldcommon.ldclasslibrary(), tnOldformat, out tcCmExportFile);
                lcErrormessage = loLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                //Export Zero Balance Files
                lcReturn = loInspectionObj.benzerofileexport(loLdcommon, tcFilepath, bllBase.getDownloadPath() + "Excel1/" + lcZeroFileName + ".txt", dtstartdate, out tcZeroexporfile, tcOperation, tcExchangecode, new Ldcommon.ldclasslibrary());
                lcErrormessage = loLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                return lcReturn;
            }
            catch (Exception)
            {
                // Any exception is caught, including the ones thrown above. It is rethrown only as
                // the library's message. Otherwise the caught exception is dropped and lcReturn is
                // returned, which is still empty if the first export failed.
                lcErrormessage = loLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                return lcReturn;
            }
        }
        #endregion

        #region ********************  POA TO NBFC TRANSFERS  *****************

 /* GetPoaToNbfcInstruction */



        /// <summary>
        /// Export Function : POA TO NBFC Export
        /// </summary>
        /// <returns></returns>

 /* getPOAtoNBFCExport */

/* BentoclientInstructionadd */
        #endregion
        #endregion
    /* Class BeneficiaryHolding */
    }
    /* Namespace DAL */
}
