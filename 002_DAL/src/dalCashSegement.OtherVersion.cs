/*
 * Runs cash-segment settlement queries and stamp-charge reports for one user. The constructor
 * builds an Enterprise Library Database for direct SQL and opens a connection on a class-library
 * object for the report components. getStatusSelection uses only the Database. The other two
 * methods hand objClsLib to external components, read its gcErrormessage afterwards and throw if
 * HasError reports an error. Those two methods kill objClsLib's connection in a finally block, and
 * only the constructor opens it, so each instance covers one such call.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;

namespace DAL
{
    /// <summary>
    /// lcErrorMessage is a field rather than a local, so it keeps the last error text after a
    /// method returns.
    /// </summary>
    public class dalCashSegement
    {
        #region Variables

        /// <summary>
        /// Used only by getStatusSelection, which never touches objClsLib or its connection.
        /// </summary>
        Database ldDB;
        String lcErrorMessage;

        ldclasslibrary objClsLib = null;
        modUser oParamUser = null;
        #endregion

        #region Constructor

        public dalCashSegement(modUser currUser)
        {
            objClsLib = new ldclasslibrary();
            oParamUser = currUser;
            ldDB = DBHelper.GetDatabase(oParamUser);
            String lcerrorMessage = DBConnection.Initconnection(oParamUser, objClsLib, "");

        }
        #endregion

        #region Methods

        #region getStatusSelection
        public DataSet getStatusSelection()
        {

            DataSet loReturnValue = new DataSet();
            DbCommand ldCommand = null;
            string lccommand = String.Empty;
            try
            {
                // The SQL text comes from the query model. AddCursor attaches a cursor parameter
                // under the name given, as written, before the command is executed.
                lccommand = LDDALQueryModel.SettlementModelQuery.SettlementModelQueryLD2001010033();
                ldCommand = ldDB.GetSqlStringCommand(lccommand);
                DBHelper.AddCursor(ref ldCommand, "cursror");
                // Exceptions from execution are not caught here; the finally block only disposes
                // the command.
                loReturnValue = ldDB.ExecuteDataSet(ldCommand);
            }
            finally
            {
                // ldCommand is still null if fetching the query text or building the command
                // threw.
                if (ldCommand != null)
                    ldCommand.Dispose();
            }
            return loReturnValue;
        }
        #endregion

        #region statestampcharges - jv

        /// <summary>
        /// Builds a charges journal for the period and returns it as a table. OptionName picks the
        /// component. On either path, tcOutputfile is assigned through the component's own out
        /// parameter.
        /// </summary>
        public DataTable statestampchargesjv(DateTime tdStartdate, DateTime tdEnddate, int tnDatasessionid, string tcSeriescode,
                                   string tcSeriestag, int tnEntireexchange, string tcExchcode, string tcExchangeoperation,
                                   string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4,
                                         DateTime tdJournaldate, out string tcOutputfile, int tnAngleselection, int tnBondstampcharges, int tnIncludeauction, string OptionName,
                                         int lnEntireZone, string lcZone, int lnEntireBranch, string lcBranch, int lnEntireRegion, string lcRegion, int tnFinancePosting)
        {

            DataTable lds = new DataTable();

            try
            {
                // Every option except "Stampcharges - state wise" takes this GST route; for
                // example, "BSE Stampcharges" lands here.
                if (OptionName != "Stampcharges - state wise")
                {
                    brokerage.brokqry obrokqry;
                    DataTable gstDataTable;
                    String XmlFileName;
                    obrokqry = new brokerage.brokqry();
                    // Fetches GST tax payable for the dates and the zone, region and branch
                    // filters first. The remaining arguments are fixed constants.
                    gstDataTable = obrokqry.Gsttaxpayable(1, "", tdStartdate, tdEnddate, 10, "", "", lnEntireZone, lcZone, lnEntireRegion,
                    lcRegion, lnEntireBranch, lcBranch, "", objClsLib, tnFinancePosting);
                    lcErrorMessage = objClsLib.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorMessage))
                    {
                        throw new Exception(lcErrorMessage);
                    }
                    // The GST table is written to XML under a generated name. The path handed to
                    // stategstchargesjv is getDownloadPath() + name + ".xml", so both must refer
                    // to the same file.
                    XmlFileName = bllBase.getFileName();
                    XmlFileWriter.DataTableToXml(gstDataTable, XmlFileName);
                    lds = obrokqry.stategstchargesjv(tdStartdate, tdEnddate, objClsLib, tnDatasessionid, bllBase.getDownloadPath(), tcSeriescode, tcSeriestag,
                                               tcExchcode, tcExchangeoperation, tcNarrationline1, tcNarrationline2,
                                               tcNarrationline3, tcNarrationline4, tdJournaldate, out tcOutputfile, tnAngleselection,
                                               tnBondstampcharges, tnIncludeauction, bllBase.getDownloadPath() + XmlFileName + ".xml");
                    // Checked again because the journal call reports its errors through the same
                    // gcErrormessage field.
                    lcErrorMessage = objClsLib.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorMessage))
                    {
                        throw new Exception(lcErrorMessage);
                    }

                }
                else
                {
                    // The state-wise option builds the journal directly with the exchange
                    // selection and skips the GST step. Zone, region, branch and tnFinancePosting
                    // are not used on this path.
                    SettlementDetail.SettlementDetailMethod psettlementdetailmethod = new SettlementDetail.SettlementDetailMethod();
                    lds = psettlementdetailmethod.statestampchargesjv(tdStartdate, tdEnddate, objClsLib, tnDatasessionid, bllBase.getDownloadPath(), tcSeriescode, tcSeriestag,
                                              tnEntireexchange, tcExchcode, tcExchangeoperation,
                                               tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tdJournaldate, out tcOutputfile, tnAngleselection, tnBondstampcharges, tnIncludeauction);
                    lcErrorMessage = objClsLib.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorMessage))
                    {
                        throw new Exception(lcErrorMessage);
                    }
                }
                return lds;
            }
            finally
            {

                // Kills the connection whether the journal succeeded or threw; the return inside
                // try still yields lds.
                DBConnection.Kill(objClsLib);
            }

        }
        #endregion

        #region getstatestampcharges
        /// <summary>
        /// Returns stamp charges for the chosen exchanges, states and dates. Each recognised option
        /// makes the same Stampcharges call. An unrecognised OptionName skips the call and returns
        /// the empty table, unless gcErrormessage reports an error.
        /// </summary>
        public DataTable stampcharges(int tnEntireExchange, string tcExchange, string tcStateselection, DateTime StartDate, DateTime EndDate, string OptionName, int tnBondstampcharges, int tnIncludeauction, int nAngleSelection)
        {

            DataTable loReturnValue = new DataTable();

            try
            {
                Stampcharges.stampcharge objstampcharges = new Stampcharges.stampcharge();
                string lcExchcd;
                if (OptionName == "Stampcharges - state wise")
                {
                    // Exchange codes separated by "|" get each bar turned into an apostrophe, e.g.
                    // "NSE|BSE" becomes "NSE'BSE". A null tcExchange throws on Contains.
                    if (tcExchange.Contains("|"))
                        tcExchange = tcExchange.Replace("|", "'");
                    loReturnValue = objstampcharges.Stampcharges(nAngleSelection, tnEntireExchange, tcExchange, tcStateselection, StartDate, EndDate, objClsLib, tnBondstampcharges, tnIncludeauction);
                }
                else if (OptionName == "Stampcharges - state wise")
                {
                    lcExchcd = tcExchange.Replace("|", "'");
                    loReturnValue = objstampcharges.Stampcharges(nAngleSelection, tnEntireExchange, lcExchcd, tcStateselection, StartDate, EndDate, objClsLib, tnBondstampcharges, tnIncludeauction);
                }
                else if (OptionName == "BSE Stampcharges")
                {
                    if (tcExchange.Contains("|"))
                        tcExchange = tcExchange.Replace("|", "'");
                    loReturnValue = objstampcharges.Stampcharges(nAngleSelection, tnEntireExchange, tcExchange, tcStateselection, StartDate, EndDate, objClsLib, tnBondstampcharges, tnIncludeauction);
                }
                else if (OptionName == "NSE Stampcharges")
                {
                    if (tcExchange.Contains("|"))
                        tcExchange = tcExchange.Replace("|", "'");
                    loReturnValue = objstampcharges.Stampcharges(nAngleSelection, tnEntireExchange, tcExchange, tcStateselection, StartDate, EndDate, objClsLib, tnBondstampcharges, tnIncludeauction);
                }
                else if (OptionName == "STAMPCHARGES_OPTION_5")
                {
                    if (tcExchange.Contains("|"))
                        tcExchange = tcExchange.Replace("|", "'");
                    loReturnValue = objstampcharges.Stampcharges(nAngleSelection, tnEntireExchange, tcExchange, tcStateselection, StartDate, EndDate, objClsLib, tnBondstampcharges, tnIncludeauction);
                }
                // Read once, after whichever branch ran or when no branch matched.
                lcErrorMessage = objClsLib.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }
                return loReturnValue;
            }
            finally
            {
                // Kills the connection on every exit, including an unmatched option and a thrown
                // error.
                DBConnection.Kill(objClsLib);
            }
        }
        #endregion

        #endregion
    }
}
