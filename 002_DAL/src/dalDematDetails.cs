/*
 * Wraps DematInsert and direct Oracle calls to read client master and client list data, and to run
 * demat uploads for an exchange, book type and settlement, with "PO" and "PI" choosing the payout
 * or payin routines. Every entry point shares the loLdcommon object. It carries the Oracle
 * connection opened in the constructor and the gcErrormessage that the called routines set instead
 * of throwing. Each method reads that message after a call and turns it into an exception. Every
 * public method ends with DBConnection.Kill in a finally block, so a method that needs the
 * database after another one has run must call DBConnection.Initconnection again, as Payoutupload
 * does after CallDematDetails. Progress and argument lines are appended to text files in the
 * download path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using Model;
using Ldcommon;
using genericfunctions;
using DAL;
using DematInsertion;
namespace DAL
{
    /// <summary>
    /// \class dalDematDetails 
    /// \ingroup Broking Common Demat
    /// \brief Fetches Client Master details correspondig to Demat Master,
    /// includes funcitions relating receivigand processing demat payout, payin uploads.
    /// </summary>
    public partial class dalDematDetails:DalDispose
    {
            #region "Private Variable"
         
           /// <summary>
           /// Signed-in user given to the constructor; supplies the firm number and financial year
           /// sent to the stored procedures, and is reused whenever the connection is set up again.
           /// </summary>
           private Model.modUser CurrUser;
           /// <summary>
           /// Shared connection and error holder for every method here: gcConn is the connection
           /// the routines run on, and they report failure by setting gcErrormessage rather than
           /// throwing.
           /// </summary>
           Ldcommon.ldclasslibrary loLdcommon = new Ldcommon.ldclasslibrary();
           private string cMachinename = string.Empty;
        
            #endregion
            #region "Constructor"
            /// <summary>
            /// Opens the shared connection as soon as the object is built; the returned message is
            /// not checked, so a failed connection only shows up later through loLdcommon.
            /// </summary>
            public dalDematDetails(Model.modUser User)
            {
                CurrUser = User;
                string lcErrorMessage = DBConnection.Initconnection(CurrUser, loLdcommon, "");

            }
        

            #endregion
            #region "Function"

            /// <summary>
            /// Delegates to DematInsert.getClientmasterdetails on the shared connection, then
            /// throws if that call left an error in gcErrormessage; the finally kills the
            /// connection on every exit, including the throw.
            /// </summary>
            public DataTable getClientmasterdetails(string tcExchangecode,
                        string tcClientcode, int tnProductcode, string tcDepository, DateTime tdLedgerupto, string tcInternalcode)
            {
                try
                {
                    DematInsert objDematInsert = new DematInsert();
                   DataTable loClientmaster= objDematInsert.getClientmasterdetails(tcExchangecode,tcClientcode,tnProductcode,loLdcommon,tcDepository,tdLedgerupto,tcInternalcode);
            
                    string lcErrorMessage = loLdcommon.gcErrormessage;
                   
                   if (ErrorHelper.HasError(lcErrorMessage))
                   {
                        throw new System.Exception(lcErrorMessage);
                   
                   }
                   return loClientmaster;
                }
                finally
                {
                    //DBConnection Disconnection
                    DBConnection.Kill(loLdcommon);
                }
                
            }
            public DataTable DirectPayoutupload(Int32 tnDatasessionid, string tcCashsettlementfilter, 
                 string tcPhysicalsettlementfilter,
                 string tcDematsettlementfilter, 
                 string tcPayinpayoutsettlementfilter,
                 string tcExCashsettlementfilter,
                 string tcDematdetails, 
                     string tcFilename,
                     string tcFileDirectory,
                     string tcExchangecode, string tcBooktypecode,
                 Int32 tnSettlement, string tcDepository, 
                 DateTime tdLedgerupto,
                 string tcNodeliverysettlementfilter,
                  string tcExchangeOperation,
                  Int32 tnNextSettlement, Int32 tnSettlementtype,
                  string tcMainFilename, DateTime tdTransactiondate,Int32 tnCommonFileformat,
                  Int32 tnAsbadetails)
            {
                try
                {
                    // The file is first sent from the download path to the server; if that sets
                    // gcErrormessage the method throws here and the payout routine below never
                    // runs.
                    ftpservertransfer.WebRequestput.Serverfileupload("", bllBase.getDownloadPath() + tcFilename, tcFilename, loLdcommon);

                    string lcErrorMessage = loLdcommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorMessage))
                    {
                        throw new System.Exception(lcErrorMessage);
                    }
              
                    DataTable loPayoutupload = new DataTable();

                    // Both cash settlement filters are rewritten by ClearExchConvert with their
                    // column names before being passed on; Payoutupload applies the same two
                    // conversions.
                    tcCashsettlementfilter = bllBase.ClearExchConvert(tcCashsettlementfilter, "Settlementno");
                    tcExCashsettlementfilter = bllBase.ClearExchConvert(tcExCashsettlementfilter, "Exchsettlementno");

                    DematInsert objDematInsert = new DematInsert();
                    // A fresh ldclasslibrary is passed alongside the shared one, together with the
                    // download path the file was uploaded from.
                    loPayoutupload = objDematInsert.DirectPayoutupload(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter,
                        tcDematsettlementfilter, tcPayinpayoutsettlementfilter, tcExCashsettlementfilter,
                        loLdcommon, tcDematdetails, tcFilename, tcFileDirectory, new Ldcommon.ldclasslibrary(),
                        tcExchangecode, tcBooktypecode,
                        tnSettlement, tcDepository, tdLedgerupto,
                        tcNodeliverysettlementfilter,
                        tcExchangeOperation,
                        tnNextSettlement, tnSettlementtype,
                        tcMainFilename,tdTransactiondate, bllBase.getDownloadPath(),tnCommonFileformat,tnAsbadetails);

                    lcErrorMessage = loLdcommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorMessage))
                    {
                        throw new System.Exception(lcErrorMessage);
                    }
                    return loPayoutupload;
                }
                finally
                {
                    //DBConnection Disconnection
                    DBConnection.Kill(loLdcommon);
                }
            }
            /// <summary>
            /// Returns an empty table in every case; the real outcome is the database state and
            /// gcErrormessage, which becomes an exception at the end. Only the "BSEVAL" source, the
            /// "PO" and "PI" detail values and the "CU" book type change what runs.
            /// </summary>
            public DataTable SavePayoutupload(Int32 tnDatasessionid, string tcSource,
            string tcFileDirectory,
             string tcExchangecode, string tcBooktypecode,
            Int32 tnSettlement, string tcDepository, DateTime tdTransactiondate,
            string tcPayoutxmlfile, string tcFilepath, Int32 tnHoldalwaysclear,
            DateTime tdPayoutdate,
              string tcDematdetails, DateTime tdDeliveryoutdate, bool tlDirectupload,int tnBlockrecord)
            {
                try
                {
                    DataTable loSub = new DataTable();
                    bllBase.FileWrite("ChecksumDematasitypodata.txt", "DATA SAVE DOWNLOAD PROCEDURE SP DemSaveDematdownload Queryexecution Started------" + DateTime.Now);
                    // The BSEVAL source skips the demat save entirely: it loads the valuation XML
                    // through genfunction.UpdateValuationRange and returns early, so none of the
                    // PO, PI or CU steps below run for it.
                    if (tcSource == "BSEVAL")
                    {
                      genericfunctions.genfunction  Glb = new genericfunctions.genfunction();
                      string File = Glb.UpdateValuationRange(tcPayoutxmlfile, loLdcommon, tcExchangecode);
                      string lcValuationError = loLdcommon.gcErrormessage;
                      if (ErrorHelper.HasError(lcValuationError))
                      {
                          throw new System.Exception(lcValuationError);
                      }
                      return loSub;
                    }
                        
                  
                    
                        DematInsert objDematInsert = new DematInsert();
                        string lcErrorMessage;
                        // Any tcDematdetails other than "PO" or "PI" saves nothing, yet still
                        // reaches the CU step and the error check below. The results of both save
                        // calls are discarded; only gcErrormessage reports their outcome.
                        if (tcDematdetails == "PO")
                        {
                            DataTable fu = objDematInsert.SavePayoutupload(tnDatasessionid, tcSource, loLdcommon,
                        tcFileDirectory,
                        tcExchangecode, tcBooktypecode,
                        tnSettlement, tcDepository, tdTransactiondate,
                        tcPayoutxmlfile, tcFilepath, tnHoldalwaysclear,
                        new Ldcommon.ldclasslibrary(),
                        tdPayoutdate, tlDirectupload);
                        }
                        else if (tcDematdetails == "PI")
                        {
                            // Filter passed to the payin save. Exchange "X", book type "AB" and
                            // settlement 123 give CEXCHANGE ='X' AND CBOOKTYPECODE ='AB' AND
                            // NSETTLEMENTNO ='123'.
                            string lcSettlementnofilter = String.Format("CEXCHANGE ='{0}' AND CBOOKTYPECODE ='{1}' AND " +
                                  "NSETTLEMENTNO ='{2}'", tcExchangecode, tcBooktypecode, tnSettlement);
                            bool fu = objDematInsert.SavePayinupload(tnDatasessionid, tcSource, loLdcommon,
                        tcFileDirectory,
                        tcExchangecode, tcBooktypecode,
                        tnSettlement, tcDepository, tdTransactiondate,
                        tcPayoutxmlfile, tcFilepath, tnHoldalwaysclear,
                        new Ldcommon.ldclasslibrary(), tdPayoutdate, tdDeliveryoutdate, lcSettlementnofilter, 
                        tnBlockrecord);
                        }

                        bllBase.FileWrite("ChecksumDematasitypodata.txt", "SAVEMASTERUPLOADBROKERPAYOUT QUERYEXECUTION ENDED------" + DateTime.Now);


                    // For book type "CU" the client payout range columns are recalculated, but
                    // only when the save left a gcErrormessage beginning with "04"; a null message
                    // skips the block because of the null check.
                    if (tcBooktypecode == "CU" && loLdcommon.gcErrormessage != null && loLdcommon.gcErrormessage.StartsWith("04"))
                    {
                        Int32 lnOraErrCount = 0;
                        string lcOraSql = string.Empty;
                        // The connection is set up again before gcConn is used directly in this
                        // block.
                        string lcConnectMessage = DBConnection.Initconnection(CurrUser, loLdcommon, "");

                        OracleCommand loOracleCommand = loLdcommon.gcConn.CreateCommand();
                        // The first statement clears NBROKPAYOUT_START and NBROKPAYOUT_END for the
                        // matching clients, so clients with no qualifying upload rows end up null
                        // instead of keeping earlier values.
                        lcOraSql = "UPDATE COMMONDB.CLIENT_MASTER C SET NBROKPAYOUT_START = null, NBROKPAYOUT_END = null	WHERE ";

                        // The cut-off date is inlined as text using the current culture's short
                        // date pattern ("d") and parsed as DD/MM/yyyy, so the two must agree. The
                        // company and exchange are bound by name.
                        lcOraSql = lcOraSql + "  C.CFILEDATE <= TO_DATE('" + (tdTransactiondate.ToString("d")) + "','" + "DD/MM/yyyy" + "') ";
                        lcOraSql = lcOraSql + " AND C.CCOMPANYCODE = :P_COMPANYCODE" + " AND C.CROLE  IN ('01','05','33')	";
                        lcOraSql = lcOraSql + " AND C.CEXCHANGECODE = :P_EXCHANGECODE";

                        loOracleCommand.CommandText = lcOraSql;
                        // With ArrayBindCount 1 and single-element arrays, each bound parameter
                        // carries one value and the statement runs once.
                        loOracleCommand.ArrayBindCount = 1;
                        loOracleCommand.BindByName = true;

                        loOracleCommand.Parameters.Clear();
                        loOracleCommand.Parameters.Add("P_COMPANYCODE", OracleDbType.Varchar2, new string[] { Convert.ToString(loLdcommon.gcFirmnumber) }, ParameterDirection.Input);
                        loOracleCommand.Parameters.Add("P_EXCHANGECODE", OracleDbType.Varchar2, new string[] { tcExchangecode }, ParameterDirection.Input);
                        int loUpdateDataaccess = loOracleCommand.ExecuteNonQuery();

                        // The second statement fills the range from MASTERIDB.BROKPAYOUTUPLOAD for
                        // each client. It takes the smallest and largest NQUANTITY, counting nulls
                        // as 0, over rows of the same company and client with cdp_id 'NSDL' and a
                        // reason code outside the excluded list. For example, quantities 10, null
                        // and 40 give START 0 and END 40.
                        lcOraSql = "UPDATE COMMONDB.CLIENT_MASTER C SET C.NBROKPAYOUT_START=( select MIN(NVL(NQUANTITY,0)) from "
                        + "MASTERIDB.BROKPAYOUTUPLOAD where CCOMPANYCODE = C.CCOMPANYCODE and cclientcode=c.cclientcode and cdp_id='NSDL'and CREASONCODE NOT IN ('DI','FA','FB')"
                        + "),C.NBROKPAYOUT_END =(select MAX(NVL(NQUANTITY,0)) from "
                        + "MASTERIDB.BROKPAYOUTUPLOAD where CCOMPANYCODE = C.CCOMPANYCODE and cclientcode=c.cclientcode and cdp_id='NSDL'and CREASONCODE NOT IN ('DI','FA','FB'))"
                        + " WHERE C.CFILEDATE <= TO_DATE('" + (tdTransactiondate.ToString("d")) + "','" + "DD/MM/yyyy" + "') ";
                        lcOraSql = lcOraSql + " AND C.CCOMPANYCODE = :P_COMPANYCODE" + " AND C.CROLE  IN ('01','05','33')	";
                        lcOraSql = lcOraSql + " AND C.CEXCHANGECODE = :P_EXCHANGECODE";

                        loOracleCommand.CommandText = lcOraSql;
                        loOracleCommand.ArrayBindCount = 1;
                        loOracleCommand.BindByName = true;
                        // Parameters are cleared and bound again because the command object is
                        // reused from the first update.
                        loOracleCommand.Parameters.Clear();
                        loOracleCommand.Parameters.Add("P_COMPANYCODE", OracleDbType.Varchar2, new string[] { Convert.ToString(loLdcommon.gcFirmnumber) }, ParameterDirection.Input);
                        loOracleCommand.Parameters.Add("P_EXCHANGECODE", OracleDbType.Varchar2, new string[] { tcExchangecode }, ParameterDirection.Input);
                        int loUpdateDataaccess2 = loOracleCommand.ExecuteNonQuery();
                    }


                    // The message is read after the CU block, so an error from the save call is
                    // reported here whether or not the recalculation ran.
                    lcErrorMessage = loLdcommon.gcErrormessage;
                  
                    if (ErrorHelper.HasError(lcErrorMessage))
                    {
                        throw new System.Exception(lcErrorMessage);
                    }
                    return loSub;
                }
                finally
                {
                    //DBConnection Disconnection
                    DBConnection.Kill(loLdcommon);
                }
                
            }
            /// <summary>
            /// Reads the client list through DematInsert with nMultidptype fixed at 1 and the
            /// caller's filter, throwing if gcErrormessage was set.
            /// </summary>
            public DataTable getClientlisttable(string tcMainfilter)
            {
                try
                {
                    int nMultidptype = 1;
                    DematInsert objDemat = new DematInsert();
                    DataTable loClientlisttable = objDemat.getClientlisttable(nMultidptype, 0, "", loLdcommon, tcMainfilter);
                    string lcErrorMessage = loLdcommon.gcErrormessage;

                    if (ErrorHelper.HasError(lcErrorMessage))
                    {
                        throw new System.Exception(lcErrorMessage);

                    }
                    return loClientlisttable;
                }
                finally
                {
                    //DBConnection Disconnection
                    DBConnection.Kill(loLdcommon);
                }

            }
            /// <summary>
            /// Runs an upload in three stages: the mismatch or cleanup step in CallDematDetails,
            /// the server file upload, then DematInsert.Payoutupload for "PO" or Payinupload for
            /// "PI". Any other tcDematdetails returns an empty DataSet. Each stage throws if it
            /// reports an error.
            /// </summary>
            public DataSet Payoutupload(Int32 tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter,
            string tcDematsettlementfilter, string tcPayinpayoutsettlementfilter, string tcExCashsettlementfilter,
            string tcSource, string tcDematdetails, string tcFilename, string tcFileDirectory,
             string tcExchangecode, string tcBooktypecode,
            Int32 tnSettlement, string tcDepository, DateTime tdLedgerupto,
            DateTime tdTransactiondate, DateTime tdTransactionplus2date, DateTime tdBuyindate,
            string tcPayoutallocation, string tcNodeliverysettlementfilter, Int32 tnNextsalesdeliveryfirst,
            Int32 tnTilldateholding, DateTime tdHoldingupto, Int32 tnGrossPayin,
            bool DeleteDP89, Int32 tnSettlementtype, string tcIgnorePayinpayoutsettlementfilter,
            Int32 tnDp57enabled, Int32 tnMultidp, string tcOddlotBooktypecode,
            Int32 tnOddlotSettlement, Int32 tnAdjustPledgeqty, DateTime tdPledgedate,
            string tcMainFilename,Int32 tnCommonFileformat)
            {
                string lcErrorMessage = String.Empty;
                try
                {
                    DematInsert objDemat = new DematInsert();
                    DataTable DTNEW = new DataTable();

                    // Settlement identity handed to CallDematDetails, which may overwrite its
                    // COPERATION and CBOOKTYPE from the exchange settlement rule table.
                    Model.ModSettleExchMast mSettleExchmast = new Model.ModSettleExchMast();
                    mSettleExchmast.CEXCHANGE = tcExchangecode;
                    mSettleExchmast.CBOOKTYPECODE = tcBooktypecode;
                    mSettleExchmast.NSETTLEMENTNO = Convert.ToInt32(tnSettlement);

                    tcCashsettlementfilter = bllBase.ClearExchConvert(tcCashsettlementfilter, "Settlementno");
                    tcExCashsettlementfilter = bllBase.ClearExchConvert(tcExCashsettlementfilter, "Exchsettlementno");

                    // Every argument is appended as one pipe-separated line to Checksumlogfile.txt
                    // before any database work, so the call is recorded even if a later stage
                    // fails.
                    logFile(tnDatasessionid.ToString() + "|" + tcCashsettlementfilter + "|" + tcPhysicalsettlementfilter + "|"
                        + tcDematsettlementfilter + "|" + tcPayinpayoutsettlementfilter + "|" + tcExCashsettlementfilter + "|"
                        + tcSource + "|" + loLdcommon?.ToString() + "|" + tcDematdetails + "|" + tcFilename + "|"
                        + tcFileDirectory + "|" + new Ldcommon.ldclasslibrary().ToString() + "|" + tcExchangecode + "|"
                        + tcBooktypecode + "|" + tnSettlement.ToString() + "|" + tcDepository + "|"
                        + tdLedgerupto.ToString() + "|" + tdTransactiondate.ToString() + "|" + tdTransactionplus2date.ToString() + "|"
                        + tdBuyindate.ToString() + "|" + tcPayoutallocation + "|" + tcNodeliverysettlementfilter + "|"
                        + tnTilldateholding.ToString() + "|" + tdHoldingupto.ToString() + "|" + tnNextsalesdeliveryfirst.ToString() + "|"
                        + tnGrossPayin.ToString() + "|" + tnSettlementtype.ToString() + "|" + tcIgnorePayinpayoutsettlementfilter + "|"
                        + tnDp57enabled.ToString() + "|" + tnMultidp.ToString() + "|" + tcOddlotBooktypecode + "|"
                        + tnOddlotSettlement.ToString());

                    DataSet loData = new DataSet();
                   
                    bllBase.FileWrite("ChecksumDematasitypodata.txt", "1.) MISMATCH QUERY EXECUTION START------" + DateTime.Now);
                    // CallDematDetails returns "OK!" or a completion text rather than an error
                    // unless it throws, and its finally kills the shared connection.
                    lcErrorMessage = CallDematDetails(tcFilename, mSettleExchmast, tcSource, tcDematdetails, DeleteDP89, tcDematsettlementfilter, tcMainFilename, tcFileDirectory);
                    if (ErrorHelper.HasError(lcErrorMessage)) throw new System.Exception(lcErrorMessage);
                    bllBase.FileWrite("ChecksumDematasitypodata.txt", "2.) MISMATCH QUERY EXECUTION END------" + DateTime.Now);
                    // This check runs after CallDematDetails, so for these book types with any
                    // source other than NSDL, NSDLF or TAMIL, the mismatch procedure has already
                    // executed when the exception is thrown. T0 is in CallDematDetails' list but
                    // not in this one, so a T0 upload carries on to the insert stage.
                    if ((mSettleExchmast.CBOOKTYPECODE == "MT" || mSettleExchmast.CBOOKTYPECODE == "MC"
                        || mSettleExchmast.CBOOKTYPECODE == "NK" || mSettleExchmast.CBOOKTYPECODE == "NM"
                        || mSettleExchmast.CBOOKTYPECODE == "NN" || mSettleExchmast.CBOOKTYPECODE == "ND"
                        || mSettleExchmast.CBOOKTYPECODE == "NO" || mSettleExchmast.CBOOKTYPECODE == "NQ"
                        || mSettleExchmast.CBOOKTYPECODE == "NR" || mSettleExchmast.CBOOKTYPECODE == "NS"
                        || mSettleExchmast.CBOOKTYPECODE == "NT" || mSettleExchmast.CBOOKTYPECODE == "NU")
                        && tcSource != "NSDL" && tcSource != "NSDLF" && tcSource != "TAMIL")
                        throw new System.Exception("NSCCL BookTypecodes are EXPECTED to be DELETED only from CDSLF which is Not Yet SUPPORTED");
                    // Needed because CallDematDetails killed the connection in its finally block;
                    // the file upload and the inserts below use the reopened connection.
                    string lcConnectMessage = DBConnection.Initconnection(CurrUser, loLdcommon, "");
                    ftpservertransfer.WebRequestput.Serverfileupload("", bllBase.getDownloadPath() + tcFilename, tcFilename, loLdcommon);
                    lcErrorMessage = loLdcommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorMessage)) throw new System.Exception(lcErrorMessage);

                    bllBase.FileWrite("ChecksumDematasitypodata.txt", "INSERT QUERY EXECUTION START------" + DateTime.Now);
                    // Derives a second filter form used only by Payinupload. "WHERE NSETTLEMENTNO
                    // = 12 AND EXCHSETTLEMENTNO_FILTER" becomes " Settlementno = 12 AND
                    // Exchsettlementno_FILTER". The replacements are case-sensitive, and
                    // "NSETTLEMENTNO " matches only with its trailing space.
                    string lcXmlFilter = tcCashsettlementfilter.Replace("NSETTLEMENTNO ", "Settlementno ").Replace("EXCHSETTLEMENTNO_FILTER", "Exchsettlementno_FILTER").Replace("WHERE", "");
                    
                    // The two paths take different argument lists: tnTilldateholding,
                    // tdHoldingupto, tnGrossPayin, tnDp57enabled, tnMultidp, the odd-lot values,
                    // the pledge values and lcXmlFilter reach only Payinupload.
                    if (tcDematdetails == "PO")
                        loData = objDemat.Payoutupload(tnDatasessionid, tcCashsettlementfilter,
                             tcPhysicalsettlementfilter,
                            tcDematsettlementfilter, tcPayinpayoutsettlementfilter, tcExCashsettlementfilter,
                            tcSource, loLdcommon, tcDematdetails, tcFilename, tcFileDirectory,
                            new Ldcommon.ldclasslibrary(), tcExchangecode, tcBooktypecode,
                            tnSettlement, tcDepository, tdLedgerupto,
                            tdTransactiondate, tdTransactionplus2date, tdBuyindate,
                            tcPayoutallocation, tcNodeliverysettlementfilter,
                            tnNextsalesdeliveryfirst, tnSettlementtype,
                            tcMainFilename, bllBase.getDownloadPath(), tnCommonFileformat);

                    else if (tcDematdetails == "PI")
                        loData = objDemat.Payinupload(tnDatasessionid, tcCashsettlementfilter,
                             tcPhysicalsettlementfilter,
                            tcDematsettlementfilter, tcPayinpayoutsettlementfilter, tcExCashsettlementfilter,
                            tcSource, loLdcommon, tcDematdetails, tcFilename, tcFileDirectory,
                            new Ldcommon.ldclasslibrary(), tcExchangecode, tcBooktypecode,
                            tnSettlement, tcDepository, tdLedgerupto,
                            tdTransactiondate, tdTransactionplus2date, tdBuyindate,
                            tcPayoutallocation, tcNodeliverysettlementfilter,
                            tnTilldateholding, tdHoldingupto, tnNextsalesdeliveryfirst,
                            tnGrossPayin,
                            tnSettlementtype, tcIgnorePayinpayoutsettlementfilter,
                            tnDp57enabled, tnMultidp, tcOddlotBooktypecode,
                            tnOddlotSettlement, tnAdjustPledgeqty, tdPledgedate,
                            tcMainFilename, bllBase.getDownloadPath(), lcXmlFilter, tnCommonFileformat);
                       
                    // The error is read before the END line is written, and only checked
                    // afterwards, so the END entry is logged even for a failed insert.
                    lcErrorMessage = loLdcommon.gcErrormessage;
                    bllBase.FileWrite("ChecksumDematasitypodata.txt", "3.) INSERT QUERY EXECUTION END------" + DateTime.Now);
                   
                    if (ErrorHelper.HasError(lcErrorMessage)) throw new System.Exception(lcErrorMessage);
                    return loData;
                }
                catch (Exception e)
                {
                    // Rethrows with only the message text, so callers receive a plain Exception
                    // without the inner exception or its stack; the finally still kills the
                    // connection.
                    throw new System.Exception(e.Message);
                }
                 finally
                {
                     //DBConnection Disconnection
                     DBConnection.Kill(loLdcommon);
                }
            }
       
        /// <summary>
        /// Runs the pre-upload mismatch or delete step on the shared connection inside one
        /// transaction, choosing the branch from book type, source, instruction and DeleteDP89.
        /// Returns "OK!" unless the mismatch procedure ran. It always kills the connection on exit,
        /// so callers must reconnect before further database work.
        /// </summary>
        public string CallDematDetails(string tcFilename, Model.ModSettleExchMast Settle, string ccboSource,
                string ccboInstruction, bool DeleteDP89,
               string tcDematsettlementfilter, string tcmainfilename, string tcOutputlocation)
        {
            string ccretun = "OK!";
            OracleTransaction lcTransaction = null;
            try
            {
                // Starts as 1 for "PO" and 0 otherwise, and is sent as p_CGATHEREDTBL to the SW
                // procedure; the delete branches reuse the same variable for their CSETTLEMENT
                // value.
                int tcDeleteSource = ccboInstruction == "PO" ? 1 : 0;
                int Instatus = 0;
                int delStatus = 0;
                string selectQuery;
                string PassedProgram = "";
                string Operproduct = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Package\Mismatchhandling.exe";
                DataTable DTable = new DataTable();
                int Val1;
                int Val2;

                // All statements in this method run on this connection after the transaction
                // begins; the delete branches commit it once their statement has run.
                lcTransaction = loLdcommon.gcConn.BeginTransaction();
                OracleCommand loOraCommand = new OracleCommand();
                loOraCommand.Parameters.Clear();
                loOraCommand.CommandType = CommandType.StoredProcedure;
                loOraCommand.Connection = loLdcommon.gcConn;
                loOraCommand.Transaction = lcTransaction;
                string commandText = string.Empty;

                // Mismatch branch: taken only for the listed book types when the source is not
                // NSDL, NSDLF or TAMIL. The instruction decides only which procedure is called,
                // not whether this branch runs.
                if ((Settle.CBOOKTYPECODE == "MT" || Settle.CBOOKTYPECODE == "MC"
                    || Settle.CBOOKTYPECODE == "NK" || Settle.CBOOKTYPECODE == "NM"
                    || Settle.CBOOKTYPECODE == "T0"
                    || Settle.CBOOKTYPECODE == "NN" || Settle.CBOOKTYPECODE == "ND"
                    || Settle.CBOOKTYPECODE == "NO" || Settle.CBOOKTYPECODE == "NQ"
                    || Settle.CBOOKTYPECODE == "NR" || Settle.CBOOKTYPECODE == "NS"
                    || Settle.CBOOKTYPECODE == "NT" || Settle.CBOOKTYPECODE == "NU")
                    && ccboSource != "NSDL" && ccboSource != "NSDLF" && ccboSource != "TAMIL")
                {
                    ftpservertransfer.WebRequestput.Serverfileupload("", bllBase.getDownloadPath() + tcFilename, tcFilename, loLdcommon);
                    string lcErrorMessage = loLdcommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorMessage)) throw new System.Exception(lcErrorMessage);

                    // NCHILD and NPARENT from the first matching EXCHANGESETTLEMENTRULE row
                    // replace COPERATION and CBOOKTYPE on the passed Settle object, so the caller
                    // sees the changed values. With no row, whatever Settle already held is used.
                    DataTable loDemDup = new dalLDClassLibrary(CurrUser).LD_DataTable("SELECT NCHILD,NPARENT FROM COMMONDB.EXCHANGESETTLEMENTRULE Where Cexchange='" + Settle.CEXCHANGE + "' and CBOOKTYPECODE ='" + Settle.CBOOKTYPECODE + "'", true);
                    if (loDemDup != null && loDemDup.Rows.Count > 0)
                    {
                        Settle.COPERATION = loDemDup.Rows[0][0].ToString().Trim();
                        Settle.CBOOKTYPE = loDemDup.Rows[0][1].ToString().Trim();
                    }
                   // COPERATION "SW" takes priority over the instruction; otherwise "PO" calls
                   // Mismatchuploadbhavcopydemat and every other instruction calls
                   // Mismatchstockuploadbhavcopydem.
                   if (Settle.COPERATION.Trim() == "SW")
                        commandText = "Mismatchstockuploadbhavcopydematsw";
                    else if (ccboInstruction == "PO")
                        commandText = "Mismatchuploadbhavcopydemat";
                    else
                        commandText = "Mismatchstockuploadbhavcopydem";

                    loOraCommand.CommandText = commandText;

                    // BindByName is left at its default for this command, so the parameters are
                    // matched by position and the order of the Add calls matters. The Char sizes
                    // set the declared size of each value sent.
                    OracleParameter computerName = new OracleParameter("p_CFIRMNUMBER", OracleDbType.Char, 10);
                    computerName.Value = CurrUser.FirmNumber; loOraCommand.Parameters.Add(computerName);

                    OracleParameter userId = new OracleParameter("p_FINANCIALYEAR", OracleDbType.Char, 10);
                    userId.Value = CurrUser.FinancialYear; loOraCommand.Parameters.Add(userId);

                    OracleParameter lcExchangeCode = new OracleParameter("p_CEXCHANGE", OracleDbType.Char, 4);
                    lcExchangeCode.Value = Settle.CEXCHANGE; loOraCommand.Parameters.Add(lcExchangeCode);

                    OracleParameter lcBooktype = new OracleParameter("p_CBOOKTYPE", OracleDbType.Char, 30);
                    lcBooktype.Value = Settle.CBOOKTYPE; loOraCommand.Parameters.Add(lcBooktype);

                    OracleParameter lcBooktypecode = new OracleParameter("p_CBOOKTYPECODE", OracleDbType.Char, 2);
                    lcBooktypecode.Value = Settle.CBOOKTYPECODE; loOraCommand.Parameters.Add(lcBooktypecode);

                    OracleParameter lnSettlementNo = new OracleParameter("p_NSETTLEMENTNO", OracleDbType.Int32);
                    lnSettlementNo.Value = Settle.NSETTLEMENTNO; loOraCommand.Parameters.Add(lnSettlementNo);
                   
                       OracleParameter lcFilename = new OracleParameter("p_UPLOADFILENAME", OracleDbType.Char, 100);

                        lcFilename.Value = tcFilename; loOraCommand.Parameters.Add(lcFilename);
                    
                    OracleParameter lcmainfilename = new OracleParameter("p_MAINFILENAME", OracleDbType.Char, 500);
                    lcmainfilename.Value = tcmainfilename; loOraCommand.Parameters.Add(lcmainfilename);
                    OracleParameter locFilename = new OracleParameter("p_OUTPUTLOCATION", OracleDbType.Char, 100);
                    locFilename.Value = tcOutputlocation; loOraCommand.Parameters.Add(locFilename);

                    // Only the SW procedure takes the extra p_CGATHEREDTBL argument, carrying 1
                    // for "PO" and 0 otherwise.
                    if (commandText == "Mismatchstockuploadbhavcopydematsw")
                    {
                        OracleParameter outCurValue = new OracleParameter("p_CGATHEREDTBL", OracleDbType.Int16);
                        outCurValue.Value = tcDeleteSource; loOraCommand.Parameters.Add(outCurValue);
                    }

                    int lnStatus = loOraCommand.ExecuteNonQuery();
                   
                    // Both instructions set the same completion text, which replaces the default
                    // "OK!".
                    if (ccboInstruction == "PO")
                        ccretun = "Transfer ID Mismatch query(Bhav Copy Download) completed";
                    else
                        ccretun = "Transfer ID Mismatch query(Bhav Copy Download) completed";
                }
                else if ((ccboInstruction == "PI" && ccboSource == "NSDL") & DeleteDP89)
                {

                    // NSDL payin with DeleteDP89 set. It deletes the firm's DEMTRACOMPANY rows
                    // within the caller's settlement filter that have NSTATUSCODE 5 and
                    // CSETTLEMENT -5, then commits. tcDematsettlementfilter is spliced in as raw
                    // SQL text, so it must be a bare condition.
                    delStatus = 5;
                    tcDeleteSource = -5;

                    selectQuery = "DELETE FROM COMMONDB.DEMTRACOMPANY WHERE CCOMPANYCODE = '" + CurrUser.FirmNumber + "' AND ";
                    selectQuery = selectQuery + tcDematsettlementfilter + " AND NSTATUSCODE =" + delStatus.ToString() + " AND CSETTLEMENT = " + tcDeleteSource.ToString() + " AND " + "NDPID= 1POSTR(:P_BENDPID)) AND NCLTACCNO= TO_NUMBER(:P_BENACCNO))";
                    selectQuery = selectQuery + "";
                    OracleDataAdapter oda = new OracleDataAdapter(selectQuery, loLdcommon.gcConn);

                    DTable = new DataTable();
                    // Fill is what executes the DELETE; it returns no rows, so DTable stays empty.
                    oda.Fill(DTable);
                    lcTransaction.Commit();

                }
                else if (ccboInstruction == "PI" && (ccboSource == "NSDLF" || ccboSource == "ETAMIL" || ccboSource == "TAMIL"))
                {
                    // Payin from NSDLF, ETAMIL or TAMIL deletes the firm's rows within the
                    // settlement filter that have CSETTLEMENT -11, whatever DeleteDP89 holds, then
                    // commits.
                    Val1 = -11;
                    selectQuery = "DELETE FROM COMMONDB.DEMTRACOMPANY WHERE CCOMPANYCODE = '" + CurrUser.FirmNumber + "' AND ";
                    selectQuery = selectQuery + tcDematsettlementfilter + " AND CSETTLEMENT = " + Val1.ToString() + " ";
                    selectQuery = selectQuery + "";
                    OracleDataAdapter oda = new OracleDataAdapter(selectQuery, loLdcommon.gcConn);

                    DTable = new DataTable();
                    Val2 = oda.Fill(DTable);
                    lcTransaction.Commit();
                }
                // This test stands apart from the chain above. A MAIL source with DeleteDP89 set
                // therefore runs it even after the mismatch branch, when its book type is listed.
                // It deletes rows with NSTATUSCODE 18 and CSETTLEMENT -18. The & operator
                // evaluates both sides, which gives the same result here since neither side has
                // side effects.
                if (ccboSource == "MAIL" & DeleteDP89)
                {
                   delStatus = 18;
                    tcDeleteSource = -18;
                    selectQuery = "DELETE FROM COMMONDB.DEMTRACOMPANY WHERE CCOMPANYCODE = '" + CurrUser.FirmNumber +
                                  "' AND ";
                    selectQuery = selectQuery + tcDematsettlementfilter + " AND NSTATUSCODE =" +
                                  delStatus.ToString() + " AND CSETTLEMENT = " + tcDeleteSource.ToString() + " AND " +
                                  "NDPID= 1POSTR(:P_BENDPID)) AND NCLTACCNO= TO_NUMBER(:P_BENACCNO))";
                    selectQuery = selectQuery + "";
                    OracleDataAdapter oda = new OracleDataAdapter(selectQuery, loLdcommon.gcConn);

                    DTable = new DataTable();
                    int Val = oda.Fill(DTable);
                    lcTransaction.Commit();
                }
                return ccretun;
            }
            finally
            {
                //DBConnection Disconnection
                DBConnection.Kill(loLdcommon);
            }
        }
        /// <summary>
        /// Appends one line to Checksumlogfile.txt, creating the file if needed. The name is joined
        /// directly onto getDownloadPath, so that path must already end with a separator.
        /// </summary>
        private void logFile(string ls)
        {
            string Path = bllBase.getDownloadPath();
            string file2 = "Checksumlogfile.txt";
            string path2 = Path + file2.ToString().Trim();
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(path2, true))

            {
                sw.WriteLine(ls);

            }
        }
        /// <summary>
        /// Loads a valuation XML file into LDDBLINK.MASTERVALU for the firm in loLdcommon, using
        /// the connection passed in rather than the class field. Returns "OK!" on success. A failed
        /// check or an exception returns null with the reason in gcErrormessage, and any state
        /// other than "CO" or "VA" returns "Invalid User State". The finally disposes the passed
        /// connection and sets it to null, so the caller needs a new connection before reuse.
        /// </summary>
        public string UpdateValuationRange(string tcXmlFile ,Ldcommon.ldclasslibrary loLdcommon, string cUserState)
        {

           string lcSql = string.Empty;
            OracleCommand loOraCommand = loLdcommon.gcConn.CreateCommand();
            OracleTransaction lcTransaction = null;

            try
            {
                // Checks run in order, and each stops with null and a message: closed connection,
                // 32-bit process on a 64-bit OS, empty path, then missing file. The last three
                // close the connection first.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection Is Not Open";
                    return null;

                }
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "This Is Not Supported In 32 Bit.....";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }
                if (String.IsNullOrEmpty(tcXmlFile))
                {
                    loLdcommon.gcErrormessage = "Duplicate File Path Empty";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }
                if (!File.Exists(tcXmlFile))
                {
                    loLdcommon.gcErrormessage = "File Path Doesn't Exist: " + tcXmlFile.Trim() + ".";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }
                // Only "CO" first clears the firm's existing rows with file type 'C', in its own
                // committed transaction; "VA" adds rows on top of what is already there.
                if (cUserState == "CO")
                {
                   
                
                lcTransaction = loLdcommon.gcConn.BeginTransaction();
                loOraCommand.Transaction = lcTransaction;
                lcSql = "DELETE FROM LDDBLINK.MASTERVALU WHERE CFIRMNO='SCM' AND CORRTABLENAME='MSTRVALU'";
                lcSql = lcSql + "AND CFILETYPE='C' AND CCOMPANYCODE = '" + loLdcommon.gcFirmnumber + "' "; 
                loOraCommand.CommandText = lcSql;
                loOraCommand.ArrayBindCount = Convert.ToInt32(1);
                int loUpdateVal = loOraCommand.ExecuteNonQuery();
                lcTransaction.Commit();
                loOraCommand.Dispose();
                loOraCommand = null;
                lcTransaction = null;
                }
                if (cUserState == "CO" || cUserState == "VA")
                {
                    DataTable loXml = new DataTable();
                    XmlReadMode loMode = loXml.ReadXml(tcXmlFile);


                    List<double> nClosePrice = new List<double>();
                    List<double> nPrevClosePrice = new List<double>();
                    List<double> nCnvRate = new List<double>();

                    // Recreated because the CO branch disposed the command and set it to null.
                    if (loOraCommand == null)
                        loOraCommand = loLdcommon.gcConn.CreateCommand();
                    lcTransaction = loLdcommon.gcConn.BeginTransaction();
                    loOraCommand.Transaction = lcTransaction;
                    for (int lnLoop = 0; lnLoop < loXml.Rows.Count; lnLoop++)
                    {
                        nClosePrice.Add(Convert.ToDouble(loXml.Rows[lnLoop]["TODAYCLO"]));
                        nPrevClosePrice.Add(Convert.ToDouble(loXml.Rows[lnLoop]["PREVCLOSE"]));
                        nCnvRate.Add(Convert.ToDouble(loXml.Rows[lnLoop]["CONVRATE"]));

                    }

                    lcSql = "INSERT INTO LDDBLINK.MASTERVALU ";


                    lcSql = lcSql + "(CFIRMNO, CORRTABLENAME, CCOMPANYCODE  ";
                    lcSql = lcSql + ",ISINNO, ";   
                    lcSql = lcSql + "DTTRANSACTIONDATE, "; 
                    lcSql = lcSql + "NFACEVALUE, "; 
                    lcSql = lcSql + "NEQUALIZE, "; 
                    lcSql = lcSql + "CSHORDESCRIPTION, "; 
                    lcSql = lcSql + "NCLOSEPRICE, "; 
                    lcSql = lcSql + "NPREVCLOSEPRICE, "; 
                    lcSql = lcSql + "NCNVRATE, "; 
                    lcSql = lcSql + "NLISTINGDATE,CFILETYPE) SELECT "; 
                    lcSql = lcSql + "'SCM','MSTRVALU','" + loLdcommon.gcFirmnumber + "'  ";
                    // The ISIN is the trimmed text starting two characters after the first '-'
                    // found from position 2: for "AB - XY12" the dash is at 4, so the value starts
                    // at 6 and gives "XY12".
                    lcSql = lcSql + ",REPLACE(TRIM(SUBSTR(CISIN,INSTR(CISIN,'-',2)+2)),'\','/'), ";
                    lcSql = lcSql + "TO_DATE(COMPLDATE,'DD/MM/YYYY'), ";
                    lcSql = lcSql + "FACEVAL, ";
                    lcSql = lcSql + "EQUALIZATION, ";
                    lcSql = lcSql + "SHORTNAME, ";
                    lcSql = lcSql + " NVL(TODAYCLO,0), ";
                    lcSql = lcSql + " NVL(PREVCLOSE,0), ";
                    lcSql = lcSql + "CASE WHEN CONVRATE=' ' OR CONVRATE IS NULL THEN 0 ELSE TO_NUMBER(CONVRATE) END NCNVRATE,";
                    lcSql = lcSql + "TO_DATE(TODAYLDATE, 'DD/MM/YYYY') NLISTINGDATE,'C' CFILETYPE ";
                    lcSql = lcSql + "FROM ";
                    // ROW_NUMBER per CISIN ordered by PREVCLOSE with OLIST=1 keeps one row per
                    // ISIN, the one with the lowest PREVCLOSE, so duplicate ISINs in the file
                    // yield a single insert. Rows with a null or blank PREVCLOSE are dropped
                    // first.
                    lcSql = lcSql + "(SELECT X.*,ROW_NUMBER()OVER(PARTITION BY X.CISIN ORDER BY X.PREVCLOSE) OLIST		";
                    lcSql = lcSql + "FROM ";
                    lcSql = lcSql + "( select TABLE1.* from  table(cast(:PREVCLOSE as TableTypeNumber))  PREVCLOSE, ";
                    lcSql = lcSql + " table(cast(:TODAYCLO as TableTypeNumber)) TODAYCLO, ";
                    lcSql = lcSql + "table(cast(:CONVRATE as TableTypeNumber)) CONVRATE, ";
                    lcSql = lcSql + "XMLTable('Table1'";
                    // The database reads the XML itself from tcXmlFile through DBMS_XDBRESOURCE,
                    // so that path must be reachable as a resource from the database side and not
                    // only from this process.
                    lcSql = lcSql + "PASSING XMLTYPE(xdb.DBMS_XDBRESOURCE.GETCONTENTBLOB('" + tcXmlFile + "'))";
                    lcSql = lcSql + "columns CISIN VARCHAR2(30) PATH 'DNLDBSENW'";
                    lcSql = lcSql + ", TODAYLDATE VARCHAR2(30) PATH 'V5'";
                    lcSql = lcSql + ", COMPLDATE VARCHAR2(30) PATH 'COMPLDATE'";
                    lcSql = lcSql + " , FACEVAL VARCHAR2(30) PATH 'V4'";
                    lcSql = lcSql + ", EQUALIZATION VARCHAR2(30) PATH 'V10'";
                    lcSql = lcSql + ", SHORTNAME VARCHAR2(30) PATH 'V3'";
                    lcSql = lcSql + ", ROW_NUM";
                    lcSql = lcSql + " FOR ORDINALITY ) TABLE1 )X			";
                    lcSql = lcSql + "  WHERE   X.PREVCLOSE IS NOT NULL AND TRIM(X.PREVCLOSE) <> ' '											";
                    lcSql = lcSql + " ) WHERE OLIST=1";

                    loOraCommand.Parameters.Clear();
                    loOraCommand.CommandType = CommandType.Text;
                    loOraCommand.CommandText = lcSql;
                    // ArrayBindCount equals the number of XML rows, and each of the three
                    // parameters is bound to an array of that length. For 3 rows, each array holds
                    // 3 values and the statement is executed for each of the 3 entries.
                    loOraCommand.ArrayBindCount = nClosePrice.Count();

                    loOraCommand.BindByName = true;

                    OracleParameter nClosePriceValue = loOraCommand.Parameters.Add("TODAYCLO", nClosePrice.ToArray());
                    OracleParameter nPrevClosePriceValue = loOraCommand.Parameters.Add("PREVCLOSE", nPrevClosePrice.ToArray());
                    OracleParameter nCnvRateValue = loOraCommand.Parameters.Add("CONVRATE", nCnvRate.ToArray());

                    int loUpdateVal = loOraCommand.ExecuteNonQuery();

                    lcTransaction.Commit();

                    loOraCommand.Dispose();
                    loOraCommand = null;
                    lcTransaction = null;

                    return "OK!";
                }
                // Reached only when the state is neither "CO" nor "VA", since both of those return
                // inside the branch above; both arms return the same text.
                if(cUserState == "CO" || cUserState == "VA") return "Invalid User State";
                else return "Invalid User State"; 
            }
            catch(Exception e)
            {
                int lnLineNo = 0;
                // Rolls back only when a transaction is open; after the CO delete commits,
                // lcTransaction is null until the insert transaction begins.
                if (lcTransaction is null)
                { }
                else
                lcTransaction.Rollback();

                if (Regex.IsMatch(e.StackTrace, "at DAL.dalDematDetails.UpdateValuationRange(.*)"))
                {
                    if (Regex.Match(e.StackTrace, "at DAL.dalDematDetails.UpdateValuationRange(.*)").Index > 0)
                    {
                        int.TryParse(Regex.Match(e.StackTrace, @"UpdateValuationRange.*?:line (\d+)").Groups[1].Value, out lnLineNo);
                    }
                }
                // The error text records e.Message, the method name and that line number; the same
                // text goes to the error log with the firm number and user id.
                loLdcommon.gcErrormessage = "Error: " + e.Message + Environment.NewLine + "In Line No:" + System.Reflection.MethodBase.GetCurrentMethod().Name + " LineNo.:" + lnLineNo.ToString();

                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
                //DBConnection Disconnection
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                return null;

            }
            finally
            {
                
                // Runs on every exit, including the early returns, so the passed connection and
                // data adapter are always disposed and nulled.
                loLdcommon.moDataadapter?.Dispose();
                loLdcommon.moDataadapter = null;
                loLdcommon.gcConn.Dispose();
                loLdcommon.gcConn = null;

            }

        }

    }   
            #endregion
}
