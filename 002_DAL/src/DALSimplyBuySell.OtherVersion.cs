/*
 * Loads SimplyBuySell trade data for one user and recomputes trade prices that it writes back to
 * the lottransaction table in Oracle. The constructor resolves the database and connects a shared
 * ldclasslibrary instance. getBuySell branches on Option to a merge, an upload that also saves its
 * result through an XML file, or a date-range download, and turns any error the library reports in
 * gcErrormessage into an exception. updatelottransaction builds client filters from the library's
 * branch settings and reads candidate trades. It computes an expected rate per row and array-binds
 * updates for rows whose rate differs, separately for buy and sell sides, committing every 50000
 * rows and once more at the end.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Model;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using DBManager;
using Microsoft.Practices.EnterpriseLibrary.Common;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;
using Modal;
using System.Text.RegularExpressions;
using LinkBranch;
using Ldcommon;

namespace DAL
{
    /// <summary>
    /// Holds one user's database handle and one ldclasslibrary instance for its lifetime, so every
    /// call on an instance shares that library's connection, settings and error text.
    /// </summary>
    public class DALSimplyBuySell
    {
        Database database;
        /// <summary>
        /// User passed to DBHelper, DBConnection and dalLDClassLibrary for connection setup and
        /// history logging.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Reset to null at the start of getBuySell and disposed in its finally block when set.
        /// </summary>
        DbCommand cmd = null;
       /// <summary>
       /// Shared state carrier: it holds the Oracle connection, branch and user settings, and
       /// gcErrormessage, which the called routines use to report failure and which getBuySell
       /// reads after each step.
       /// </summary>
       private Ldcommon.ldclasslibrary  obldclasslibrary = null;
       

        /// <summary>
        /// The library is created before Initconnection so that the call can set up its connection
        /// for this user.
        /// </summary>
        public DALSimplyBuySell(Model.modUser currUser)
        {
            this.CurrUserObj = currUser;
            database = DBHelper.GetDatabase(CurrUserObj);
            obldclasslibrary = new Ldcommon.ldclasslibrary();

            //Connection String
            string tcErrorMessaage = DBConnection.Initconnection(CurrUserObj, obldclasslibrary, "");
        }

        /// <summary>
        /// Dispatches on Option: "MERGE" and "UPLOAD" run the lot-transaction update, and any other
        /// value, including null, downloads trades for the date range. Each branch first records
        /// the action with OptionHistory. The table from the chosen branch is returned. If
        /// ErrorHelper.HasError flags the library's gcErrormessage afterwards, an exception is
        /// thrown instead.
        /// </summary>
        public DataTable getBuySell(DateTime tdStartdate , DateTime tdEnddate, DateTime tdLedgerdate, string Option)
        { 
            // Cleared so the finally block only disposes a command created during this call.
            cmd = null;
            DataTable dt = new DataTable();
            string errormassage = string.Empty;
            string strHolder = string.Empty;
            try
            {
                if (Option == "MERGE")
                {
                    // MERGE runs tranposplus.updatelottransaction with the shared library and
                    // hands its table back as is; no file is written.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("S", "Merge SimplyBuySell Trade Data", 32804, "C", "", "", 0, true);
                    tranpluspos.tranposplus otranposplus;
                    otranposplus = new tranpluspos.tranposplus();
                    dt =otranposplus.updatelottransaction(1, obldclasslibrary);

                }
                else if (Option == "UPLOAD")
                {
                    // UPLOAD runs the same update as MERGE, writes the table to an XML file and
                    // passes that file to savelottransaction. The error check after the update
                    // stops the branch before any file is written.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("S", "Upload Open SimplyBuySell Trade Data", 32804, "C", "", "", 0, true);
                    tranpluspos.tranposplus otranposplus;
                    otranposplus = new tranpluspos.tranposplus();
                    dt =otranposplus.updatelottransaction(1, obldclasslibrary);
                    errormassage = obldclasslibrary.gcErrormessage;
                    if (ErrorHelper.HasError(errormassage))
                        throw new Exception(errormassage);

                    // The same base name goes to DataTableToXml and, prefixed with getDownloadPath
                    // and suffixed with .xml, to savelottransaction.
                    string tcFilename = bllBase.getFileName();
                    XmlFileWriter.DataTableToXml(dt, tcFilename, true);
                    //Connection String
                    DBConnection.Initconnection(CurrUserObj, obldclasslibrary, "");

                    // dt1 holds the save result, but getBuySell still returns dt, the table
                    // produced by the update step.
                    DataTable dt1 = otranposplus.savelottransaction(1, obldclasslibrary, bllBase.getDownloadPath() + tcFilename + ".xml");
                    errormassage = obldclasslibrary.gcErrormessage;
                    if (ErrorHelper.HasError(errormassage))
                        throw new Exception(errormassage);
                }
                else
                {
                    // Any other Option logs the requested range, with each date formatted as month
                    // abbreviation, day and year.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("S", "Download SimplyBuySell Trade Data Starts From " + tdStartdate.ToString("MMM dd, yyyy") + " To " + tdEnddate.ToString("MMM dd, yyyy"), 1360, "V", "", "", 0, true);

                    genericfunctions.genfunction ogenfunctions;
                    ogenfunctions = new genericfunctions.genfunction();
                    // strHolder is always empty here; the download is driven by the three dates
                    // and the shared library.
                    dt = ogenfunctions.Simplybuysell(tdStartdate, tdEnddate, tdLedgerdate, obldclasslibrary, strHolder);


                }
                // Final check shared by all three branches; for UPLOAD it repeats the check
                // already made after savelottransaction.
                errormassage = obldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(errormassage))
                {
                    throw new Exception(errormassage);
                }
            }
            finally
            {
                if (cmd != null) cmd.Dispose();

            }
            return dt;

        }

        /// <summary>
        /// For update DataTabl into lottransaction 
        /// Used in Class
        /// </summary>
        /// <param name="tnAngleselection"></param>
        /// <param name="loLdcommon"></param>
        /// <returns></returns>
        public DataTable updatelottransaction(Int32 tnAngleselection, Ldcommon.ldclasslibrary loLdcommon)
        {
            // The method works directly on loLdcommon.gcConn and returns the rows whose computed
            // rate differs from amount after updating lottransaction, or null with gcErrormessage
            // set. lcSQL always holds the last statement built, so the catch block can log the one
            // that was running.
            string lcSQL = string.Empty;
            OracleTransaction loTrans = null;
            // One command object is reused for both sides and every batch; only its text, array
            // size and parameters change between executions.
            OracleCommand oraCmd = loLdcommon.gcConn.CreateCommand();
            // The first flush commits this transaction. Later flushes open a new one only after
            // loTrans has been set to null following a commit.
            loTrans = loLdcommon.gcConn.BeginTransaction();
            try
            {

                // Returns null and appends, rather than replaces, a connection message on
                // gcErrormessage.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage += "Failed to Connect Database";
                    return null;
                }

                // Refuses to run in a 32-bit process on a 64-bit OS: it sets gcErrormessage to a
                // fixed text, closes the connection and returns null.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "✓✓2.Success: This is a 64-bit operating system, but you're running as a 32-bit process. Reconfigure some target setting or solution, or change Options|Project and Solution|Build and Run";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();

                    }
                    return null;


                }


                DataTable dt = new DataTable();
                // All three filters stay empty unless the branch rule below applies, which leaves
                // the query with no client restriction.
                string lcFamilyFilter = "";
                string lcFamilyFilter1 = "";
                string lcSubFamilyFilter = "";
                
                // Filters apply only to branch ids that start with S, other than SHO0.
                // Substring(0,1) throws on an empty or null gcBranchid, which the catch block
                // turns into a null result.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "S" && loLdcommon.gcBranchid != "SHO0")
                {
                    // With gnSubho == 1 the filters come from the sub-branch lists; otherwise they
                    // match the single code gcBranchcode.
                    if (loLdcommon.gnSubho == 1)
                    {
                        Int32 i;
                        // A list of up to 75 entries, or one of any length for an individual
                        // login, becomes an OR of account-code equalities. A longer list falls
                        // back to a firm-number and user-id filter.
                        if (loLdcommon.gaSubbranchho.Length <= 75 || loLdcommon.gnIndividuallogin == 1)
                        {
                            lcFamilyFilter = " and (  ";
                            lcFamilyFilter1 = " and (  ";
                            // The group closes either at the last element or just before the first
                            // blank entry, and entries after a blank are ignored. Example:
                            // {"A1","B2",""} gives " and ( lmstclient.Accountcode='A1' or
                            // lmstclient.Accountcode='B2' ) ".
                            for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                            {
                                lcFamilyFilter += " lmstclient.Accountcode='" + SqlSafe(loLdcommon.gaSubbranchho[i]) + "'";
                                lcFamilyFilter1 += " lmstaccountclients.clientcode='" + SqlSafe(loLdcommon.gaSubbranchho[i]) + "'";
                                if (i + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[i + 1].Trim() != "")
                                    {
                                        lcFamilyFilter += " or ";
                                        lcFamilyFilter1 += " or ";
                                    }
                                    else
                                    {
                                        lcFamilyFilter += " ) ";
                                        lcFamilyFilter1 += " ) ";
                                        break;
                                    }
                                }
                                else
                                {
                                    lcFamilyFilter += " ) ";
                                    lcFamilyFilter1 += " ) ";
                                }
                            }
                        }
                        else
                        {
                            // Fallback for long lists: restricts to clients whose firm number and
                            // login id match the current user and that have createdwith=1. Clients
                            // whose createduser matches the fixed prefix pattern must also pass an
                            // extra date condition.
                            lcFamilyFilter = "and (  (  lmstclient.Telrevexfirmnos='" + SqlSafe(loLdcommon.gcFirmnumber) + "' and lmstclient.Loginid='" + SqlSafe(loLdcommon.gcUserid) + "' )";
                            lcFamilyFilter += " and ((lmstclient.createdwith=1  and lmstclient.createduser not like '2DEMOUSR%') or (lmstclient.createdwith=1  and lmstclient.createduser like '2DEMOUSR%' and txtclmto.txttbscm_dt>to_date('09/30/2011','MM/DD/YYYY') )) )";
                            lcFamilyFilter1 = "And (  (  lmstclient.Telrevexfirmnos='" + SqlSafe(loLdcommon.gcFirmnumber) + "' and lmstclient.Loginid='" + SqlSafe(loLdcommon.gcUserid) + "' )";
                            lcFamilyFilter1 += " and ((lmstclient.createdwith=1  and lmstclient.createduser not like '2DEMOUSR%') or (lmstclient.createdwith=1  and lmstclient.createduser like '2DEMOUSR%' and txtclmto.txttbscm_dt>to_date('09/30/2011','MM/DD/YYYY') )) )";
                        }

                        // Any of the eight role flags switches on a second OR-group over
                        // gaSubbranchcode. The column matched comes from the first flag that is
                        // set in the if-chain below, whose order differs from the order in this
                        // condition.
                        if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1)
                        {
                            lcSubFamilyFilter += " and (  ";
                            // Uses the same end rule as the account-code list: the group closes at
                            // the first blank entry or at the last element.
                            for (i = 0; i <= loLdcommon.gaSubbranchcode.Length - 1; i++)
                            {
                                // gnRelationshipfilter has no branch of its own, so with only that
                                // flag set, codes are matched against Branchcode. The cross-dealer
                                // case adds two ORed equalities per code, so a code matches either
                                // createduser or Introducersubbroker.
                                if (loLdcommon.gnFamilyfilter == 1)
                                    lcSubFamilyFilter += " lmstclient.Introducersubbroker='" + SqlSafe(loLdcommon.gaSubbranchcode[i]) + "'";
                                else if (loLdcommon.gnSubFamilyfilter == 1)
                                    lcSubFamilyFilter += " lmstclient.subbroker='" + SqlSafe(loLdcommon.gaSubbranchcode[i]) + "'";
                                else if (loLdcommon.gnDealerfilter == 1)
                                    lcSubFamilyFilter += " lmstclient.createduser='" + SqlSafe(loLdcommon.gaSubbranchcode[i]) + "'";
                                else if (loLdcommon.gnCurDealerfilter == 1)
                                    lcSubFamilyFilter += " lmstclient.curdealer='" + SqlSafe(loLdcommon.gaSubbranchcode[i]) + "'";
                                else if (loLdcommon.gnCrossdealerfilter == 1)
                                    lcSubFamilyFilter += " lmstclient.createduser='" + SqlSafe(loLdcommon.gaSubbranchcode[i]) + "' or lmstclient.Introducersubbroker='" + SqlSafe(loLdcommon.gaSubbranchcode[i]) + "'";
                                else if (loLdcommon.gnTeamleaderfilter == 1)
                                    lcSubFamilyFilter += " lmstclient.subbroker1='" + SqlSafe(loLdcommon.gaSubbranchcode[i]) + "'";
                                else if (loLdcommon.gnIntroducerfilter == 1)
                                    lcSubFamilyFilter += " lmstclient.introducer='" + SqlSafe(loLdcommon.gaSubbranchcode[i]) + "'";
                                else
                                    lcSubFamilyFilter += " lmstclient.Branchcode='" + SqlSafe(loLdcommon.gaSubbranchcode[i]) + "'";

                                if (i + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchcode[i + 1].Trim() != "")
                                    {
                                        lcSubFamilyFilter += " or ";
                                    }
                                    else
                                    {
                                        lcSubFamilyFilter += " ) ";
                                        break;
                                    }
                                }
                                else
                                {
                                    lcSubFamilyFilter += " ) ";
                                }
                            }


                        }

                    }
                    else
                    {
                        // Not a sub-head-office user: both filters match the single account code
                        // gcBranchcode.
                        lcFamilyFilter = " and lmstclient.Accountcode='" + SqlSafe(loLdcommon.gcBranchcode) + "'";
                        lcFamilyFilter1 = " and lmstaccountclients.clientcode='" + SqlSafe(loLdcommon.gcBranchcode) + "'";
                    }

                }

                // Reads trades whose settlevalue is not 'P' and whose BandQuote is nonzero, for
                // instrument rows with market code 'S', joined to clients by Sharetrader, or by
                // Intraderno when Sharetrader is null. amount is proposedprice when the strike
                // price is zero or null. Otherwise index and stock options with Spotprice 2 use
                // proposedprice*Lotsize/100, and currency and future options with Spotprice 1 use
                // proposedprice*Lotsize*TICKVALUE. Example: OPTIDX, proposedprice 200, Lotsize 50
                // gives 100.
                lcSQL = " Select  Distinct ltrim(rtrim(Tradercode)),Dealid  ,Territory ,Lmstclient.Clienttype   ,Op_code   ,Pani_number  "
                        + " , LmstClient.Createduser Dealerid ,sls.BandQuote  ,At.sidenso "
                        + " , case when nvl(lseginstrumentstream.STRIKEPRICE,0) = 0  then (sls.proposedprice) "
                        + " else  (  case when lseginstrumentstream.Instrument in ('OPTIDX','OPTSTK')   and LMSTINSTRUMENT.Spotprice = 2 then  ( sls.proposedprice * lseginstrumentstream.Lotsize/ 100)  "
                        + " when lseginstrumentstream.Instrument in ('OPTCUR','OPTFUT') and LMSTINSTRUMENT.Spotprice = 1 then  (sls.proposedprice * lseginstrumentstream.Lotsize) *  lseginstrumentstream.TICKVALUE else sls.proposedprice end ) end amount, Sls.Intproorderno  Orderno  "
                        + " ,  At.Instrumentid ,  At.Contractnointrument Contractno ,  At.Lotqtyshared Quantity "
                        + "  ,At.Sideindi Trantype ,  At.Tsndate Tranfrom ,  Lmstaccountclients.Clientcode Accountcode "
                        + " From  Tcommontable Tt   Inner Join Tcommontable Tl On Tt.Tfrom = Tl.Tfrom  Inner Join Accdiscnt  At On Tt.Tfrom = At.Settno  And Tt.Tsno = At.Sno  Inner Join Accsplitlist Sls  On At.Settno = Sls.Settno  And At.Sno = Sls.Tsno  "
                        + " Inner Join lseginstrumentstream On At.Instrumentid = LSEGINSTRUMENTSTREAM.INSTRUMENT || SEGMENTCODE || Exchangecode || Marketcode  And lseginstrumentstream.Marketcode = 'S'  "
                        + " Inner Join LMSTINSTRUMENT On Lmstinstrument.Loadexchange = Lseginstrumentstream.Instrument || Lseginstrumentstream.Exchangecode || Lseginstrumentstream.Segmentcode "
                        + " Inner Join Lmstclient On Nvl(Sls.Sharetrader,Sls.Intraderno) = Lmstclient.Tradercode  Left Outer Join Lmstaccountclients On Lmstclient.Accountcode = Lmstaccountclients.Clientcode "
                        + " And Lmstaccountclients.Clienttype='A'  Where    sls.settlevalue <>'P' and sls.BandQuote  <>0 " 
                        + lcFamilyFilter
                        + lcSubFamilyFilter
                        + " Order by 1,2,3,4,5 ";



                // Fill runs the query on the library's connection and loads every matching row
                // into dt.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSQL, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(dt);
                // Two sets of parallel lists, one per side: the plain lists collect Trantype 0
                // rows and the lists ending in 1 collect all others. Index k in each set describes
                // the same row.
                List<Int64> TRAN_NO = new List<Int64>();
                List<Int64> SAUDA_NO = new List<Int64>();
                List<Double> TRADE_PRICE = new List<Double>();

                List<Int64> TRAN_NO1 = new List<Int64>();
                List<Int64> SAUDA_NO1 = new List<Int64>();
                List<Double> TRADE_PRICE1 = new List<Double>();



                // The three parameter objects are reused for every batch, and only their Value
                // arrays change. With BindByName set, they bind to the :p placeholders by name,
                // not by the order in which they are added.
                OracleParameter orTRAN_NO = new OracleParameter("pTRAN_NO", OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter orSAUDA_NO = new OracleParameter("pSAUDA_NO", OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter orTRADE_PRICE = new OracleParameter("pTRADE_PRICE", OracleDbType.NChar, ParameterDirection.Input);

                // Counts rows queued on both sides since the last flush; at 50000 both sides are
                // flushed together.
                int i1 = 0;
                // After Fill the rows are Unchanged, so Delete below only marks a row.
                // AcceptChanges later removes the marked rows, leaving dt with just the rows
                // queued for update.
                for (Int32 i = dt.Rows.Count - 1; i >= 0; i--)
                {
                    double orderrate = 0;

                    // Instrument ids not listed below get orderrate 0, so they are queued unless
                    // amount is also 0.
                    switch (System.Convert.ToString(dt.Rows[i]["Instrumentid"]).Trim())
                    {
                        case "CURFUTINR":
                        case "CURFUTUSD":
                        case "CURFUTEUR":
                        case "CURFUTGBP":
                        case "CURFUTJPY":
                        case "OPTCURUSD":
                        case "OPTCUREUR":
                        case "OPTCURGBP":
                            // Currency futures and options delegate to Qtytounitconversion,
                            // passing the row's two units of measure and its conversion factor.
                            orderrate = loLdcommon.Qtytounitconversion(Convert.ToDouble(dt.Rows[i]["rate"]), Convert.ToString(dt.Rows[i]["UNIT_OF_MEASURE_1"]).Trim(), Convert.ToString(dt.Rows[i]["UNIT_OF_MEASURE_2"]).Trim(), Convert.ToDouble(dt.Rows[i]["CONVERTION_FACTOR"]), Convert.ToString(dt.Rows[i]["Instrumentid"]));
                            break;
                        case "FUTCOM":
                        case "FUTIDX":
                        case "FUTSTK":
                        case "OPTSTK":
                        case "OPTIDX":
                            // The multiplier is applied squared in the divisor. Example: rate
                            // 2000, lotsize 100, multiplier 10 gives 2000*100/(10*10) = 2000.
                            orderrate = Convert.ToDouble(dt.Rows[i]["rate"]) * Convert.ToDouble(dt.Rows[i]["lotsize"]) / (Convert.ToDouble(dt.Rows[i]["multiplier"]) * Convert.ToDouble(dt.Rows[i]["multiplier"]));

                            break;
                        case "OPTFUTCOM":
                            // Reduces to rate*lotsize/(multiplier*tickvalue). Example: rate 50,
                            // lotsize 10, multiplier 5, tickvalue 2 gives 2500/50 = 50.
                            orderrate = Convert.ToDouble(dt.Rows[i]["rate"]) * Convert.ToDouble(dt.Rows[i]["lotsize"]) * Convert.ToDouble(dt.Rows[i]["multiplier"]) / (Convert.ToDouble(dt.Rows[i]["multiplier"]) * Convert.ToDouble(dt.Rows[i]["multiplier"])
                                * Convert.ToDouble(dt.Rows[i]["tickvalue"]));
                            break;
                        default:
                            orderrate = 0;
                            break;
                    }

                    // Compares doubles exactly, so any difference, however small, queues the row;
                    // rows that match are marked deleted and drop out of the returned table.
                    if (!(orderrate == Convert.ToDouble(dt.Rows[i]["amount"])))
                    {
                        // Trantype 0 feeds the BUY_SELL=0 update, and every other value feeds the
                        // BUY_SELL=1 update.
                        if (Convert.ToInt16(dt.Rows[i]["Trantype"]) == 0)
                        {
                            TRAN_NO.Add(Convert.ToInt64(dt.Rows[i]["Contractno"]));
                            SAUDA_NO.Add(Convert.ToInt64(dt.Rows[i]["Orderno"]));
                            TRADE_PRICE.Add(orderrate);
                        }
                        else
                        {
                            TRAN_NO1.Add(Convert.ToInt64(dt.Rows[i]["Contractno"]));
                            SAUDA_NO1.Add(Convert.ToInt64(dt.Rows[i]["Orderno"]));
                            TRADE_PRICE1.Add(orderrate);
                        }
                        i1++;
                        // Flush point: once 50000 rows are queued, each non-empty side runs as one
                        // array-bound update in its own transaction, then the counter and lists
                        // reset.
                        if (i1 >= 50000)
                        {
                            if (TRAN_NO.Count > 0)
                            {
                                // Reuses the transaction opened at the top of the method until the
                                // first commit clears it, and opens a fresh one after that.
                                if (loTrans == null)
                                    loTrans = loLdcommon.gcConn.BeginTransaction();
                                lcSQL = "";
                                // Touches only this firm's open rows (status null or 0) on the buy
                                // side whose price actually differs, and skips Transactiontype L
                                // and E, so rows already at the new price stay untouched.
                                lcSQL += "Update lottransaction set TRADE_PRICE=:pTRADE_PRICE ";
                                lcSQL += "  where SAUDA_NO=:pSAUDA_NO and TRAN_NO=:pTRAN_NO ";
                                lcSQL += "  and branchid='" + SqlSafe(loLdcommon.gcFirmnumber) + "'";
                                lcSQL += "  and BUY_SELL=0 ";
                                lcSQL += "  and nvl(status,0) = 0 ";
                                lcSQL += "  and (nvl(TRADE_PRICE,0) <> :pTRADE_PRICE)";
                                lcSQL += "  and nvl(Transactiontype, ' ') not in ('L','E')";
                                oraCmd.CommandText = lcSQL;
                                oraCmd.CommandType = CommandType.Text;
                                oraCmd.BindByName = true;
                                // ArrayBindCount makes one ExecuteNonQuery run the statement once
                                // per array element, so all three arrays must have exactly
                                // TRAN_NO.Count entries.
                                oraCmd.ArrayBindCount = Convert.ToInt32(TRAN_NO.Count);
                                orTRAN_NO.Value = TRAN_NO.ToArray();
                                orSAUDA_NO.Value = SAUDA_NO.ToArray();
                                orTRADE_PRICE.Value = TRADE_PRICE.ToArray();
                                // Cleared so that each execution carries the three parameters
                                // exactly once.
                                oraCmd.Parameters.Clear();
                                oraCmd.Parameters.Add(orTRADE_PRICE);
                                oraCmd.Parameters.Add(orTRAN_NO);
                                OracleParameter orSAUDA_NOTEM = oraCmd.Parameters.Add(orSAUDA_NO);
                                oraCmd.ExecuteNonQuery();
                                // Commits the batch and clears loTrans, so the next flush starts a
                                // new transaction and a later failure cannot roll this batch back.
                                loTrans.Commit();
                                loTrans = null;

                            }
                            if (TRAN_NO1.Count > 0)
                            {
                                if (loTrans == null)
                                    loTrans = loLdcommon.gcConn.BeginTransaction();
                                lcSQL = "";
                                // Sell-side twin of the buy update above, differing only in
                                // BUY_SELL=1 and the arrays it binds.
                                lcSQL += "Update lottransaction set TRADE_PRICE=:pTRADE_PRICE ";
                                lcSQL += "  where SAUDA_NO=:pSAUDA_NO and TRAN_NO=:pTRAN_NO ";
                                lcSQL += "  and branchid='" + SqlSafe(loLdcommon.gcFirmnumber) + "'";
                                lcSQL += "  and BUY_SELL=1 ";
                                lcSQL += "  and nvl(status,0) = 0 ";
                                lcSQL += "  and (nvl(TRADE_PRICE,0) <> :pTRADE_PRICE)";
                                lcSQL += "  and nvl(Transactiontype, ' ') not in ('L','E')";
                                oraCmd.CommandText = lcSQL;
                                oraCmd.CommandType = CommandType.Text;
                                oraCmd.BindByName = true;
                                oraCmd.ArrayBindCount = Convert.ToInt32(TRAN_NO1.Count);
                                orTRAN_NO.Value = TRAN_NO1.ToArray();
                                orSAUDA_NO.Value = SAUDA_NO1.ToArray();
                                orTRADE_PRICE.Value = TRADE_PRICE1.ToArray();
                                oraCmd.Parameters.Clear();
                                OracleParameter orTRADE_PRICETEM = oraCmd.Parameters.Add(orTRADE_PRICE);
                                OracleParameter orTRAN_NOTEM = oraCmd.Parameters.Add(orTRAN_NO);
                                OracleParameter orSAUDA_NONTEM = oraCmd.Parameters.Add(orSAUDA_NO);

                                Int32 liRowAffected = oraCmd.ExecuteNonQuery();
                                loTrans.Commit();
                                loTrans = null;

                            }

                            // Resets the counter and all six lists together so the next batch
                            // starts empty on both sides.
                            i1 = 0;
                            TRAN_NO.Clear();
                            SAUDA_NO.Clear();
                            TRADE_PRICE.Clear();
                            TRAN_NO1.Clear();
                            SAUDA_NO1.Clear();
                            TRADE_PRICE1.Clear();


                        }
                    }
                    else
                    {
                        dt.Rows[i].Delete();
                    }

                }
                // Drops the rows marked deleted, leaving only the rows sent for update.
                dt.AcceptChanges();

                // Flushes the buy rows left after the loop, fewer than 50000, with the same
                // statement as the in-loop buy flush; skipped when none are left.
                if (TRAN_NO.Count > 0)
                {
                    if (loTrans == null)
                        loTrans = loLdcommon.gcConn.BeginTransaction();
                    lcSQL = "";
                    lcSQL += "Update lottransaction set TRADE_PRICE=:pTRADE_PRICE ";
                    lcSQL += "  where SAUDA_NO=:pSAUDA_NO and TRAN_NO=:pTRAN_NO ";
                    lcSQL += "  and branchid='" + SqlSafe(loLdcommon.gcFirmnumber) + "'";
                    lcSQL += "  and BUY_SELL=0 ";
                    lcSQL += "  and nvl(status,0) = 0 ";
                    lcSQL += "  and (nvl(TRADE_PRICE,0) <> :pTRADE_PRICE)";
                    lcSQL += "  and nvl(Transactiontype, ' ') not in ('L','E')";
                    oraCmd.CommandText = lcSQL;
                    oraCmd.CommandType = CommandType.Text;
                    oraCmd.BindByName = true;
                    oraCmd.ArrayBindCount = Convert.ToInt32(TRAN_NO.Count);
                    orTRAN_NO.Value = TRAN_NO.ToArray();
                    orSAUDA_NO.Value = SAUDA_NO.ToArray();
                    orTRADE_PRICE.Value = TRADE_PRICE.ToArray();
                    oraCmd.Parameters.Clear();
                    OracleParameter orTRADE_PRICETEMP = oraCmd.Parameters.Add(orTRADE_PRICE);
                    OracleParameter orTRAN_NOTEM = oraCmd.Parameters.Add(orTRAN_NO);
                    OracleParameter orSAUDA_NONTEM = oraCmd.Parameters.Add(orSAUDA_NO);

                    Int32 liRowAffected = oraCmd.ExecuteNonQuery();
                    loTrans.Commit();
                    loTrans = null;

                }
                // Flushes the remaining sell-side rows in the same way as the in-loop sell flush.
                if (TRAN_NO1.Count > 0)
                {
                    if (loTrans == null)
                        loTrans = loLdcommon.gcConn.BeginTransaction();
                    lcSQL = "";
                    lcSQL += "Update lottransaction set TRADE_PRICE=:pTRADE_PRICE ";
                    lcSQL += "  where SAUDA_NO=:pSAUDA_NO and TRAN_NO=:pTRAN_NO ";
                    lcSQL += "  and branchid='" + SqlSafe(loLdcommon.gcFirmnumber) + "'";
                    lcSQL += "  and BUY_SELL=1 ";
                    lcSQL += "  and nvl(status,0) = 0 ";
                    lcSQL += "  and (nvl(TRADE_PRICE,0) <> :pTRADE_PRICE)";
                    lcSQL += "  and nvl(Transactiontype, ' ') not in ('L','E')";
                    oraCmd.CommandText = lcSQL;
                    oraCmd.CommandType = CommandType.Text;
                    oraCmd.BindByName = true;
                    oraCmd.ArrayBindCount = Convert.ToInt32(TRAN_NO1.Count);
                    orTRAN_NO.Value = TRAN_NO1.ToArray();
                    orSAUDA_NO.Value = SAUDA_NO1.ToArray();
                    orTRADE_PRICE.Value = TRADE_PRICE1.ToArray();
                    oraCmd.Parameters.Clear();
                    OracleParameter orTRADE_PRICETEMP = oraCmd.Parameters.Add(orTRADE_PRICE);
                    OracleParameter orTRAN_NOTEM = oraCmd.Parameters.Add(orTRAN_NO);
                    OracleParameter orSAUDA_NONTEM = oraCmd.Parameters.Add(orSAUDA_NO);

                    Int32 liRowAffected = oraCmd.ExecuteNonQuery();
                    loTrans.Commit();
                    loTrans = null;

                }
                // Returns only the rows whose computed rate differed from amount.
                return dt;
            }

            catch (Exception ex)
            {
                // Takes the number from the first "line N" in the stack trace, which only appears
                // when debug symbols are available. A match at position 0, or no match at all,
                // leaves 0.
                Int32 intlinenumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @"line \d+"))
                {
                    if (Regex.Match(ex.StackTrace, @"line \d+").Index > 0)
                    {
                        intlinenumber = Convert.ToInt32(Regex.Match(ex.StackTrace, @"line (\d+)").Groups[1].Value);
                    }
                }

                // Replaces gcErrormessage with this exception's text, the class name and this
                // method's name from reflection.
                loLdcommon.gcErrormessage = "Error: " + ex.Message + Environment.NewLine + "Class: DALSimplyBuySell [ Method: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + "Line : " + intlinenumber.ToString();
                // Rolls back only the transaction still open; batches already committed stay in
                // the table.
                if (loTrans != null)
                {
                    loTrans.Rollback();
                }
                // Closes the shared connection on failure, so later work on the same library finds
                // it closed unless it is initialised again.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();

                }
                // Logs the stack trace, the message, the firm number, the user id joined to the
                // login IP address, and the last SQL built.
                loLdcommon.WriteToErrorLog("dalLDClassLibrary: updatelottransaction", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSQL);

                // A null result signals failure; the reason is in gcErrormessage.
                return null;
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal: AB'C becomes
        /// AB''C. A null input returns null, and concatenating it gives an empty literal ''.
        /// </summary>
        private static string SqlSafe(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }

    }
}
