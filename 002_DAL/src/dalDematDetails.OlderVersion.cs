/*
 * Runs demat payout and payin uploads: it pushes the chosen file to a server, converts settlement
 * filters and delegates the work to DematInsert, returning its tables. Every method shares one
 * ldclasslibrary object, reads its gcErrormessage after each step to decide whether to throw, and
 * releases its connection with DBConnection.Kill in finally. Payoutupload, and one branch of
 * SavePayoutupload, reopen that connection with DBConnection.Initconnection before using it.
 * Payoutupload also logs its arguments to a text file and runs CallDematDetails before the upload.
 */
using System;
using System.Data;
using System.IO;
using Ldcommon;
using DematInsertion;
using Oracle.ManagedDataAccess.Client;
using Model;

namespace DAL
{
    public partial class dalDematDetails
    {
        /// <summary>
        /// Created once per instance and shared by every method; each method ends by passing it to
        /// DBConnection.Kill.
        /// </summary>
        private Ldcommon.ldclasslibrary gobjCommon = new Ldcommon.ldclasslibrary();
        /// <summary>
        /// Holds the error text read from gobjCommon after the most recent step.
        /// </summary>
        private string gcErrormsg = string.Empty;



        /// <summary>
        /// Steps run in a fixed order: upload the file, check for an error, convert two filters,
        /// call DematInsert, check again. An upload error stops the method before DematInsert runs.
        /// </summary>
        public DataTable DirectPayoutupload(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter,
            string tcDematsettlementfilter, string tcPayinpayoutsettlementfilter, string tcExCashsettlementfilter,
            string tcDematdetails, string tcFilename, string tcFileDirectory, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, string tcDepository, DateTime tdLedgerupto, string tcNodeliverysettlementfilter,
            string tcExchangeOperation, int tnNextSettlement, int tnSettlementtype
            , string tcMainFilename,DateTime tdTransactiondate)
        {
            try
            {
                // The local path is the download path with tcFilename appended, and the same name
                // is used on the server side.
                ftpservertransfer.WebRequestput.Serverfileupload(string.Empty, (bllBase.getDownloadPath() + tcFilename), tcFilename, this.gobjCommon);
                gcErrormsg = gobjCommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormsg))
                {
                    throw new Exception(gcErrormsg);
                }
                else
                {

                    DataTable gdtSource = new DataTable();


                    // The cash and exchange-cash filters are rewritten by bllBase.ClearExchConvert
                    // with different keys, "SEGMENT" and "EXCH_SEGMENT", before DematInsert sees
                    // them; the other filters pass unchanged.
                    tcCashsettlementfilter = bllBase.ClearExchConvert(tcCashsettlementfilter, "SEGMENT");
                    tcExCashsettlementfilter = bllBase.ClearExchConvert(tcExCashsettlementfilter, "EXCH_SEGMENT");

                    DematInsert objPrev = new DematInsert();
                    // gobjCommon carries the error text back, while a fresh ldclasslibrary fills a
                    // second library argument; the download path is passed again as the last
                    // argument.
                    gdtSource = objPrev.DirectPayoutupload(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter,
                        tcDematsettlementfilter, tcPayinpayoutsettlementfilter, tcExCashsettlementfilter, gobjCommon, tcDematdetails,
                        tcFilename, tcFileDirectory, new Ldcommon.ldclasslibrary(), tcExchangecode, tcBooktypecode, tnSettlement,
                        tcDepository, tdLedgerupto, tcNodeliverysettlementfilter, tcExchangeOperation, tnNextSettlement, tnSettlementtype,
                        tcMainFilename,tdTransactiondate, bllBase.getDownloadPath());



                    // DematInsert reports problems through gobjCommon rather than throwing, so the
                    // message is checked again before the table is returned.
                    gcErrormsg = gobjCommon.gcErrormessage;

                    if (ErrorHelper.HasError(gcErrormsg))
                    {
                        throw new Exception(gcErrormsg);
                    }
                    else
                    {
                        return gdtSource;
                    }

                }
            }
            finally
            {
                DBConnection.Kill(gobjCommon);
            }

        }
		/// <summary>
		/// Chooses the DematInsert save routine from tcDematdetails: "Payout" and "Payin" each call
		/// their own routine. Any other value leaves the empty table, which is still returned when
		/// no error is recorded.
		/// </summary>
		public DataTable SavePayoutupload(int tnDatasessionid, string tcSource, string tcFileDirectory, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDepository,
            DateTime tdTransactiondate, string tcPayoutxmlfile, string tcFilepath, int tnHoldalwaysclear, DateTime tdPayoutdate, string tcDematdetails, DateTime tdDeliveryoutdate, bool tlDirectupload)
        {
            try
            {
                DataTable gdtSource = new DataTable();
                DematInsert objPrev = new DematInsert();

                if (tcDematdetails == "Payout")
                {
                    gdtSource = objPrev.SavePayoutupload(tnDatasessionid, tcSource, gobjCommon, tcFileDirectory, tcExchangecode, tcBooktypecode, tnSettlement, tcDepository, tdTransactiondate, tcPayoutxmlfile, tcFilepath, tnHoldalwaysclear, new Ldcommon.ldclasslibrary(), tdPayoutdate,tlDirectupload);


                }
                else if (tcDematdetails == "Payin")
                {
                    // For payin, a tagged control string is built from exchange, book type and
                    // settlement number. For example, exchange X, book type 01 and settlement 5
                    // give "...<XG>SRV=X</XG><XG>GRP=01</XG><XG>CAT=5</XG>".
                    string tcPayoutXmlfile = string.Format(@"<XG>ASP=WIN</XG><XG>ETR=LD_PAYIN_XML</XG><XG>SRV={0}</XG><XG>GRP={1}</XG><XG>CAT={2}</XG>", tcExchangecode, tcBooktypecode, tnSettlement);


                    gdtSource = objPrev.SavePayinupload(tnDatasessionid, tcSource, gobjCommon, tcFileDirectory, tcExchangecode,
                     tcBooktypecode, tnSettlement, tcDepository, tdTransactiondate, tcPayoutxmlfile, tcFilepath, tnHoldalwaysclear,
                     new Ldcommon.ldclasslibrary(), tdPayoutdate, tdDeliveryoutdate, tcPayoutXmlfile);
                }                                

                // Runs only for book type "99", and only when the library message begins with "BL"
                // (a null message counts as empty). The hold-with-slip rows for this transaction
                // date, firm and exchange are then removed from both tables. The connection is
                // reopened on gobjCommon before the command is created from it.
                if (tcBooktypecode == "99" && (gobjCommon.gcErrormessage ?? string.Empty).StartsWith("BL", StringComparison.Ordinal))
                {
                    int retVal = 0;
                    string gcSql = string.Empty;
                    DBConnection.Initconnection(CurrUser, gobjCommon, "");
                    OracleCommand cmd = gobjCommon.gcConn.CreateCommand();
                    // Parameters are bound by name, so their order need not match the order of the
                    // placeholders in the SQL.
                    cmd.BindByName = true;
                    gcSql = "BEGIN";
                    gcSql = gcSql + " DELETE FROM DPSAVEHOLDWITHSLIP WHERE TODATE = TO_DATE(:pc_todate,'dd/mm/yyyy')  AND FIRMCODE = :pc_firmcode AND EXCHANGE = :pc_exchange;";
                    gcSql = gcSql + "END;";
                    cmd.CommandText = gcSql;

                    cmd.Parameters.Clear();
                    // The date goes in as text and TO_DATE converts it inside the statement; the
                    // firm code comes from the library and the exchange from the caller.
                    cmd.Parameters.Add("pc_todate", OracleDbType.Varchar2).Value = tdTransactiondate.ToString("dd/MMM/yyyy");
                    cmd.Parameters.Add("pc_firmcode", OracleDbType.Varchar2).Value = gobjCommon.gcFirmnumber;
                    cmd.Parameters.Add("pc_exchange", OracleDbType.Varchar2).Value = tcExchangecode;

                    cmd.ExecuteNonQuery();
                    // The same command is reused for the payout table, so its parameters are
                    // cleared and added again with the same values.
                    gcSql = "BEGIN";
                    gcSql = gcSql + " DELETE FROM DPSAVEHOLDWITHSLIPPAYOUT WHERE TODATE = TO_DATE(:pc_todate,'dd/mm/yyyy')  AND FIRMCODE = :pc_firmcode AND EXCHANGE = :pc_exchange;";
                    gcSql = gcSql + "END;";
                    cmd.CommandText = gcSql;
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add("pc_todate", OracleDbType.Varchar2).Value = tdTransactiondate.ToString("dd/MMM/yyyy");
                    cmd.Parameters.Add("pc_firmcode", OracleDbType.Varchar2).Value = gobjCommon.gcFirmnumber;
                    cmd.Parameters.Add("pc_exchange", OracleDbType.Varchar2).Value = tcExchangecode;

                    retVal = cmd.ExecuteNonQuery();

                }

                // The message is read after the optional deletes, so a "BL" message that triggered
                // them is still tested by ErrorHelper.HasError before the table is returned.
                gcErrormsg = gobjCommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormsg))
                {
                    throw new Exception(gcErrormsg);
                }
                else
                {

                    return gdtSource;
                }
            }
            finally
            {
                DBConnection.Kill(gobjCommon);
            }

        }
        

        /// <summary>
        /// Steps run in a fixed order: log the arguments, run CallDematDetails, check the book
        /// type, reopen the connection, upload the file, then run the DematInsert payout or payin
        /// routine, with an error check between the steps.
        /// </summary>
        public DataSet Payoutupload(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter,
          string tcDematsettlementfilter, string tcPayinpayoutsettlementfilter, string tcExCashsettlementfilter, string tcSource, string tcDematdetails, string tcFilename,
          string tcFileDirectory, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDepository, DateTime tdLedgerupto, DateTime tdTransactiondate,
          DateTime tdTransactionplus2date, DateTime tdBuyindate, string tcPayoutallocation, string tcNodeliverysettlementfilter, int tnNextsalesdeliveryfirst, int tnTilldateholding,
          DateTime tdHoldingupto, int tnGrossPayin, Boolean DeleteDP89, int tnSettlementtype, string tcIgnorePayinpayoutsettlementfilter, int tnDp57enabled
          , int tnMultidp, string tcOddlotBooktypecode, int tnOddlotSettlement, int tnAdjustPledgeqty, DateTime tdPledgedate
          , string tcMainFilename)
        {

            string Statusmessage = string.Empty;

            try
            {
                DematInsert objPrev = new DematInsert();
                DataTable gdtSource = new DataTable();
                ModSettleExchMast SettleExch = new ModSettleExchMast();
                SettleExch.CEXCHANGE = tcExchangecode;
                SettleExch.CBOOKTYPECODE = tcBooktypecode;
                SettleExch.NSETTLEMENTNO = tnSettlement;
                tcCashsettlementfilter = bllBase.ClearExchConvert(tcCashsettlementfilter, "SEGMENT");
                tcExCashsettlementfilter = bllBase.ClearExchConvert(tcExCashsettlementfilter, "EXCH_SEGMENT");
                DataSet ds = new DataSet();

                // The arguments, including the two library objects, are joined with ", " in their
                // ToString form and appended as one line to the log file. The converted filters
                // are logged rather than the caller's originals, and tnAdjustPledgeqty,
                // tdPledgedate, DeleteDP89 and tcMainFilename are not in the line.
                string lcParameterlog = string.Join(", ", new object[] { tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter,
                    tcDematsettlementfilter, tcPayinpayoutsettlementfilter, tcExCashsettlementfilter, tcSource, gobjCommon, tcDematdetails,
                    tcFilename, tcFileDirectory, new Ldcommon.ldclasslibrary(), tcExchangecode, tcBooktypecode, tnSettlement, tcDepository,
                    tdLedgerupto, tdTransactiondate, tdTransactionplus2date, tdBuyindate, tcPayoutallocation, tcNodeliverysettlementfilter,
                    tnTilldateholding, tdHoldingupto, tnNextsalesdeliveryfirst, tnGrossPayin, tnSettlementtype, tcIgnorePayinpayoutsettlementfilter,
                    tnDp57enabled, tnMultidp, tcOddlotBooktypecode, tnOddlotSettlement });
                file_Put(lcParameterlog);

                // CallDematDetails runs before the file upload and the DematInsert call, and its
                // returned error text stops the method.
                gcErrormsg = CallDematDetails(tcFilename, SettleExch, tcSource, tcDematdetails, DeleteDP89, tcDematsettlementfilter, tcMainFilename, tcFileDirectory);
                if (ErrorHelper.HasError(gcErrormsg))
                {
                    throw new Exception(gcErrormsg);
                }


                // For these twelve book type codes, any source other than HOLDING, OTHRP or
                // PHYSICAL always ends here, after CallDematDetails has already run. For example,
                // book type "02" with source "DEMAT" throws, while "02" with "HOLDING" continues.
                if ((SettleExch.CBOOKTYPECODE == "44" || SettleExch.CBOOKTYPECODE == "49" || SettleExch.CBOOKTYPECODE == "51" || SettleExch.CBOOKTYPECODE == "41" ||
                    SettleExch.CBOOKTYPECODE == "02" || SettleExch.CBOOKTYPECODE == "03" || SettleExch.CBOOKTYPECODE == "04" || SettleExch.CBOOKTYPECODE == "05" ||
                    SettleExch.CBOOKTYPECODE == "06" || SettleExch.CBOOKTYPECODE == "07" || SettleExch.CBOOKTYPECODE == "08" || SettleExch.CBOOKTYPECODE == "46")
                    && tcSource != "HOLDING" && tcSource != "OTHRP" && tcSource != "PHYSICAL")
                {
                    throw new Exception("Details not saved properly. Please check Dp88 for exception already available in session.");
                }
                // The connection is reopened on gobjCommon before the upload; the returned string
                // is not inspected.
                String tcConnstring = DBConnection.Initconnection(CurrUser, this.gobjCommon, "");
                ftpservertransfer.WebRequestput.Serverfileupload(string.Empty, (bllBase.getDownloadPath() + tcFilename), tcFilename, this.gobjCommon);
                
                gcErrormsg = gobjCommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormsg))
                {
                    throw new Exception(gcErrormsg);
                }
                ds = new DataSet();

                // Builds the second physical filter for Payinupload by mapping codes in the cash
                // filter: "200" to "500", "204" to "504" and "207" to "507". For example,
                // "200,207" becomes "500,507"; each Replace acts on every matching substring.
                string tcPhysicalsettlementfilter2 = tcCashsettlementfilter.Replace("200", "500").Replace("204", "504").Replace("207", "507");


                // As in SavePayoutupload, only "Payout" and "Payin" call DematInsert; other values
                // return the empty DataSet when no error is recorded.
                if (tcDematdetails == "Payout")
                {

                    ds = objPrev.Payoutupload(tnDatasessionid, tcCashsettlementfilter,
                        tcPhysicalsettlementfilter, tcDematsettlementfilter, tcPayinpayoutsettlementfilter, tcExCashsettlementfilter, tcSource, gobjCommon, tcDematdetails,
                        tcFilename, tcFileDirectory, new Ldcommon.ldclasslibrary(), tcExchangecode, tcBooktypecode, tnSettlement, tcDepository, tdLedgerupto, tdTransactiondate,
                        tdTransactionplus2date, tdBuyindate, tcPayoutallocation, tcNodeliverysettlementfilter, tnNextsalesdeliveryfirst, tnSettlementtype
                        , tcMainFilename
                        , bllBase.getDownloadPath());
                }
                else if (tcDematdetails == "Payin")
                {
                    // Payin takes more arguments than payout: holding, gross payin, DP57,
                    // multi-DP, odd-lot and pledge settings, plus the mapped physical filter as
                    // the last argument.
                    ds = objPrev.Payinupload(tnDatasessionid, tcCashsettlementfilter,
                        tcPhysicalsettlementfilter, tcDematsettlementfilter, tcPayinpayoutsettlementfilter, tcExCashsettlementfilter, tcSource, gobjCommon, tcDematdetails,
                        tcFilename, tcFileDirectory, new Ldcommon.ldclasslibrary(), tcExchangecode, tcBooktypecode, tnSettlement, tcDepository, tdLedgerupto, tdTransactiondate,
                        tdTransactionplus2date, tdBuyindate, tcPayoutallocation, tcNodeliverysettlementfilter, tnTilldateholding, tdHoldingupto, tnNextsalesdeliveryfirst, tnGrossPayin,
                        tnSettlementtype, tcIgnorePayinpayoutsettlementfilter, tnDp57enabled, tnMultidp, tcOddlotBooktypecode, tnOddlotSettlement, tnAdjustPledgeqty, tdPledgedate, tcMainFilename,
                        bllBase.getDownloadPath(), tcPhysicalsettlementfilter2);
                }


                gcErrormsg = gobjCommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormsg))
                {
                    throw new Exception(gcErrormsg);
                }
                else
                {
                    return ds;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the ones thrown above, reaches callers as a new plain
                // Exception that carries only the original message.
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(gobjCommon);
            }
        }





        /// <summary>
        /// Appends one line to Clearing485.txt in the download path and creates the file when it is
        /// absent; the using block closes the writer after each line.
        /// </summary>
        private void file_Put(string gcLine)
        {
            string fileName = "Clearing485.txt";
            String gcOpFile = bllBase.getDownloadPath() + fileName.ToString().Trim();
            using (StreamWriter w = new StreamWriter(gcOpFile, true))
            {
                w.WriteLine(gcLine);
            }
        }

    }
}
