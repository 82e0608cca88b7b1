/*
 * Runs cash-segment settlement queries and stamp-charge reports for one user. Option names, the
 * SQL text and the text tokens come from A.StringTable.Get calls with fixed numbers. The
 * constructor resolves an Enterprise Library Database for the status query and opens a connection
 * on an ldclasslibrary object for the report components. The two report methods pass that object
 * to external components, read its gcErrormessage afterwards and throw when HasError reports an
 * error. They then kill the connection and dispose the components in finally blocks; only the
 * constructor opens the connection, so each instance serves one report call.
 */
#region NameSpaces
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;

#endregion

namespace DAL
{
    public class dalCashSegement : DalDispose
    {
        #region Declarations
        /// <summary>
        /// Used only by getStatusSelection.
        /// </summary>
        private Database database;
        /// <summary>
        /// Holds the last error text read from objLd; as a field it persists after a method
        /// returns.
        /// </summary>
        string gcErrormsg;
        Ldcommon.ldclasslibrary objLd = null;
        Model.modUser CurrUserObj = null;
        #endregion

        #region "constructor"

        public dalCashSegement(modUser currUser)
        {
            objLd = new Ldcommon.ldclasslibrary();
            CurrUserObj = currUser;
            database = DBHelper.GetDatabase(CurrUserObj);
            // Opens the connection that objLd carries into the report components. The returned
            // value stays in a local.
            string cfgauser = DBConnection.Initconnection(currUser, objLd, "");
        }
        #endregion
        public DataSet getStatusSelection()
        {
            DataSet ds = new DataSet();
            DbCommand cmd = null;
            string lcSqlStrmain = string.Empty;
            try
            {
                // Both the SQL text and the cursor parameter name come from A.StringTable.Get. The
                // command is disposed in finally even when execution throws.
                lcSqlStrmain = A.StringTable.Get(3954396);

                cmd = database.GetSqlStringCommand(lcSqlStrmain);
                DBHelper.AddCursor(ref cmd, A.StringTable.Get(360888));

                ds = database.ExecuteDataSet(cmd);
            }
            finally
            {
                // cmd is still null if fetching the text or building the command threw.
                if (cmd != null) { cmd.Dispose(); }
            }
            return ds;
        }

        /// <summary>
        /// Builds a charges journal for the period, with OptionName choosing the component. On
        /// either path, tcOutputfile is assigned through that component's out parameter.
        /// </summary>
        public DataTable statestampchargesjv(DateTime tdStartdate, DateTime tdEnddate, int tnDatasessionid, string tcSeriescode, string tcSeriestag,
            int tnEntireexchange, string tcExchcode, string tcExchangeoperation, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3,
            string tcNarrationline4, DateTime tdJournaldate, out string tcOutputfile, int tnAngleselection, int tnBondstampcharges, int tnIncludeauction, string OptionName,
            int lnEntireZone, string lcZone, int lnEntireBranch, string lcBranch, int lnEntireRegion, string lcRegion, int tnFinancePosting)
        {
            DataTable dt = new DataTable();
            GST.gstTax objgstTax = new GST.gstTax();
            brokerage.brokqry objbrockerqry = new brokerage.brokqry();
            Stampcharges.stampcharge _objStampcharges = new Stampcharges.stampcharge();

            try
            {
                // Only the option equal to this A.StringTable.Get value takes the GST route; every
                // other name goes to the stamp-charge component below.
                if (OptionName == A.StringTable.Get(3954626))
                {
                    // GST tax payable for the dates and the zone, region and branch filters is
                    // fetched first. The remaining arguments are fixed constants.
                    DataTable dtexcel = objbrockerqry.Gsttaxpayable(1, "", tdStartdate, tdEnddate, 10, "", "", lnEntireZone, lcZone,
                                                                lnEntireRegion, lcRegion, lnEntireBranch, lcBranch, "", objLd, tnFinancePosting);

                    gcErrormsg = objLd.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormsg)) throw new Exception(gcErrormsg);
                    // The table is written to XML under a generated name. The path passed below is
                    // getDownloadPath() + that name + a suffix from A.StringTable.Get, so both
                    // must resolve to the same file.
                    string FileName1 = bllBase.getFileName();
                    XmlFileWriter.DataTableToXml(dtexcel, FileName1, true);

                    // Receives the path of the XML written above. It reports errors back through
                    // objLd.gcErrormessage, as the GST call does.
                    DataTable loSt = objbrockerqry.stategstchargesjv(tdStartdate, tdEnddate, objLd, tnDatasessionid,
                                                bllBase.getDownloadPath(), tcSeriescode, tcSeriestag,
                                                tcExchcode, tcExchangeoperation, tcNarrationline1,
                                                tcNarrationline2, tcNarrationline3, tcNarrationline4,
                                                tdJournaldate, out tcOutputfile, tnAngleselection,
                                                tnBondstampcharges, tnIncludeauction, bllBase.getDownloadPath() + FileName1 + A.StringTable.Get(344098));

                    gcErrormsg = objLd.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormsg)) throw new Exception(gcErrormsg);

                }
                else
                {
                    // Other options build the journal from the exchange selection without the GST
                    // step. Zone, region, branch and tnFinancePosting are not used here.
                    dt = _objStampcharges.statestampchargesjv(tdStartdate, tdEnddate, objLd, tnDatasessionid,
                                                bllBase.getDownloadPath(), tcSeriescode, tcSeriestag, tnEntireexchange,
                                                tcExchcode, tcExchangeoperation, tcNarrationline1,
                                                tcNarrationline2, tcNarrationline3, tcNarrationline4,
                                                tdJournaldate, out tcOutputfile, tnAngleselection,
                                                tnBondstampcharges, tnIncludeauction);

                    gcErrormsg = objLd.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormsg)) throw new Exception(gcErrormsg);
                }

                return dt;
            }
            finally
            {
                // Runs on every exit: the connection is killed first, then both report components
                // are disposed and their references cleared.
                DBConnection.Kill(objLd);
                objgstTax = null;
                objbrockerqry.Dispose(); objbrockerqry = null;
                _objStampcharges.Dispose(); _objStampcharges = null;
            }
        }
        /// <summary>
        /// Returns stamp charges for the chosen exchanges, states and dates. Five option names are
        /// recognised, and each makes the same Stampcharges call. Any other name skips the call and
        /// returns an empty table, unless gcErrormessage reports an error.
        /// </summary>
        public DataTable stampcharges(int tnEntireExchange, string tcExchange, string tcStateselection, DateTime StartDate, DateTime EndDate, string OptionName, int tnBondstampcharges, int tnIncludeauction, int nAngleSelection)
        {
            DataTable dt = new DataTable();
            Stampcharges.stampcharge objStateStampCharges = new Stampcharges.stampcharge();
            try
            {
                if (OptionName == A.StringTable.Get(3954659))
                {
                    // Every occurrence of one A.StringTable.Get token in tcExchange is replaced by
                    // another before the call. A null tcExchange throws here.
                    if (tcExchange.Contains(A.StringTable.Get(2236))) tcExchange = tcExchange.Replace(A.StringTable.Get(2236), A.StringTable.Get(2468));
                    dt = objStateStampCharges.Stampcharges(nAngleSelection, tnEntireExchange, tcExchange, tcStateselection, StartDate, EndDate, objLd, tnBondstampcharges, tnIncludeauction);
                }
                else if (OptionName == A.StringTable.Get(1415264))
                {
                    // Replaces without the Contains check. Replace leaves the string unchanged
                    // when the token is absent, so the result matches the other branches.
                    string lcExchange = tcExchange.Replace(A.StringTable.Get(2236), A.StringTable.Get(2468));
                    dt = objStateStampCharges.Stampcharges(nAngleSelection, tnEntireExchange, lcExchange, tcStateselection, StartDate, EndDate, objLd, tnBondstampcharges, tnIncludeauction);
                }
                else if (OptionName == A.StringTable.Get(3954690))
                {
                    if (tcExchange.Contains(A.StringTable.Get(2236))) tcExchange = tcExchange.Replace(A.StringTable.Get(2236), A.StringTable.Get(2468));
                    dt = objStateStampCharges.Stampcharges(nAngleSelection, tnEntireExchange, tcExchange, tcStateselection, StartDate, EndDate, objLd, tnBondstampcharges, tnIncludeauction);
                }
                else if (OptionName == A.StringTable.Get(3954723))
                {
                    if (tcExchange.Contains(A.StringTable.Get(2236))) tcExchange = tcExchange.Replace(A.StringTable.Get(2236), A.StringTable.Get(2468));
                    dt = objStateStampCharges.Stampcharges(nAngleSelection, tnEntireExchange, tcExchange, tcStateselection, StartDate, EndDate, objLd, tnBondstampcharges, tnIncludeauction);
                }
                else if (OptionName == A.StringTable.Get(3954756))
                {
                    if (tcExchange.Contains(A.StringTable.Get(2236))) tcExchange = tcExchange.Replace(A.StringTable.Get(2236), A.StringTable.Get(2468));
                    dt = objStateStampCharges.Stampcharges(nAngleSelection, tnEntireExchange, tcExchange, tcStateselection, StartDate, EndDate, objLd, tnBondstampcharges, tnIncludeauction);
                }
                // Checked once, after whichever branch ran or when none matched.
                gcErrormsg = objLd.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormsg)) throw new Exception(gcErrormsg);
                return dt;
            }
            finally
            {
                // Kills the connection and disposes the component on success, on error and on an
                // unmatched option.
                DBConnection.Kill(objLd);
                objStateStampCharges.Dispose(); objStateStampCharges = null;

            }
        }
    }
}
