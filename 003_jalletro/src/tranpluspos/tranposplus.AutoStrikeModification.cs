/*
 * Loads open positions for one book type and settlement, appends the rows of an adjusted position
 * file, and passes one averaged price to a stored procedure that applies the change.
 * AutoStrikemodification reads the database rows into a DataTable, adds one row per line of a
 * 22-field comma-separated file, and works out a per-row average price. It then calls
 * CopyTradeFiletoServer with the last nonzero average. CopyTradeFiletoServer runs
 * Prc_Optionsmodification in its own transaction on the shared connection. Both methods report
 * through gcErrormessage on the shared library object, and both close the shared connection if it
 * is open before any failure return.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;


namespace tranpluspos
{
    public partial class tranposplus
    {
        /// <summary>
        /// Needs loLdcommon.gcConn already open and returns false at once if it is not.
        /// tblFinalexistpos is set only on a true return, so callers get null on every failure. The
        /// connection is closed on success as well, so callers must reopen it before calling again.
        /// </summary>
        public bool AutoStrikemodification(Ldcommon.ldclasslibrary loLdcommon, DateTime tdTransactiondate, string tcAdjustedpositionfile, Ldcommon.ldclasslibrary loAldeRia,string tcSymbol, string tcExchangecode, string tcBooktypecode, int tnSettlement,out DataTable tblFinalexistpos)
        {

                
            string lcSql = string.Empty;
            OracleTransaction lotransaction = null;
            StreamReader loStreamreader = null;

            tblFinalexistpos = null;
            DataTable loDt;
            DataRow mrowNew;

            string[] lcData;
            double lnAvgbuyprice;

            int lnOuter;
            bool lSRes;
            string lcMethodname;


            try
            {
                //Connection Open check
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection Not Open";

                    return false;
                }                // Check whether the Server is 64-bit or not
                if (System.Environment.Is64BitOperatingSystem)
                {
                    // Check whether our application is running in 64-bit mode
                    if (!System.Environment.Is64BitProcess)
                    {

                        loLdcommon.gcErrormessage = "Server System is 64-bit, But Host Application is in 32-bit, Kindly Rebuild the Host Application in 64-bit";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return false;
                    }

                }



                if (String.IsNullOrEmpty(tcAdjustedpositionfile))
                {
                    loLdcommon.gcErrormessage = "Kindly Set the " + tcAdjustedpositionfile.Trim() + " Properly in  Value Level";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }


                //check whether the path exist

                if (!File.Exists(tcAdjustedpositionfile))
                {
                    loLdcommon.gcErrormessage = "Kindly Set the " + tcAdjustedpositionfile.Trim() + " Properly in  Value Level";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                // Create a Open Position Table

                loDt = new DataTable();
                lcSql = string.Empty;

                // Only rows that match both the book type and the settlement number are loaded.
                // Both values go in as bind variables rather than being joined into the text.
                lcSql = "SELECT LD_TRADEDATE,";
                lcSql = lcSql + "LN_ACCOUNTNO,";
                lcSql = lcSql + "LC_EXCHANGECODE,";
                lcSql = lcSql + "LN_SCRIPTTOKEN,";
                lcSql = lcSql + "LC_SYMBOL,";
                lcSql = lcSql + "LN_STRIKEPRICE,";
                lcSql = lcSql + "LC_OPTIONTYPE,";
                lcSql = lcSql + "LC_BUYSELL,";
                lcSql = lcSql + "LK_CLIENTREFNO,";
                lcSql = lcSql + "LN_TRADEQUANTITY,";
                lcSql = lcSql + "LN_BUYQTY,";
                lcSql = lcSql + "LN_BUYPRICE,";
                lcSql = lcSql + "LN_SELLQTY,";
                lcSql = lcSql + "LN_SELLPRICE,";
                lcSql = lcSql + "LN_SETTLEMENTQTY,";
                lcSql = lcSql + "LN_SETTLEMENTPRICE,";
                lcSql = lcSql + "LN_PREVSETTLEMENT,";
                lcSql = lcSql + "LN_MTM,";
                lcSql = lcSql + "Ln_Settlementprice,";
                lcSql = lcSql + "Lk_Firmnumber,";
                lcSql = lcSql + "Lc_Booktype,";
                lcSql = lcSql + "Ln_Settlement,";
                lcSql = lcSql + "Ln_Entitlement,";
                lcSql = lcSql + "Ln_Indexvalue ";
                lcSql = lcSql + "FROM TRANSOPENPOSITION ";
                lcSql = lcSql + "WHERE lc_booktype=:lcBooktypecode ";
                lcSql = lcSql + "AND ln_settlement=:lnSettlement ";

                OracleDataAdapter loAdapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loAdapter.SelectCommand.Parameters.Add("lcBooktypecode", OracleDbType.Char).Value = tcBooktypecode;
                loAdapter.SelectCommand.Parameters.Add("lnSettlement", OracleDbType.Int32).Value = tnSettlement;
                loLdcommon.moDataadapter = loAdapter;

                // The four extra columns are added after Fill, so database rows and file rows both
                // have them. File rows set the three Hst columns to 0 while database rows keep
                // DBNull there, which tells the two sources apart in the returned table.
                int lnCount = loLdcommon.moDataadapter.Fill(loDt);
                loDt.Columns.Add("Ln_HstSettlementprice", typeof(double));
                loDt.Columns.Add("Ln_HstPrevsettlement", typeof(double));
                loDt.Columns.Add("Ln_HstIndexvalue", typeof(double));
                // The 0.0 default keeps Ln_Avgbuyprice numeric on rows where no branch below
                // assigns a price, so the nonzero check after the two blocks can convert it.
                loDt.Columns.Add(new DataColumn("Ln_Avgbuyprice", typeof(double)) { DefaultValue = 0.0 });


                mrowNew = null;
                loStreamreader = File.OpenText(tcAdjustedpositionfile);



                // Each line becomes one new row until end of file. A blank line splits into a
                // single field and fails the 22-field check, rejecting the whole file.
                while (loStreamreader.Peek() != -1)
                {
                    string lcLine = loStreamreader.ReadLine();
                    lcData = lcLine.Split(',');
                    // Exactly 22 fields are required, one for each assignment below. A field that
                    // itself contains a comma shifts the count and rejects the file. The reader is
                    // closed here because the catch-block cleanup does not run on a normal return.
                    if (lcData.Length!=22)
                    {
                        loStreamreader.Close();
                        loLdcommon.gcErrormessage = "File Format Mismatch for the Exchange Code :" + tcExchangecode.Trim() + ", Kindly Verify the File Before Running";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return false;
                        
                    }

                    mrowNew = loDt.NewRow();

                    // The first field must equal tdTransactiondate exactly, time of day included,
                    // and one mismatched line rejects the file. A field that does not parse as a
                    // date throws into the catch block.
                    if (Convert.ToDateTime(lcData[0]) != tdTransactiondate)
                    {
                        loStreamreader.Close();
                        loLdcommon.gcErrormessage = "Transaction Date Mismatch for the Exchange Code :" + tcExchangecode.Trim() + ", which is " + tdTransactiondate.ToString();
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return false;
                        
                    }
                    // Each string is converted to its column's type on assignment, and a value
                    // that cannot convert throws into the catch block. Column lookup ignores case
                    // when there is no exact match, so Ld_Tradedate finds LD_TRADEDATE.
                    // Ln_Indexvalue gets no field and stays DBNull on file rows.
                    mrowNew["Ld_Tradedate"] = lcData[0];
                    mrowNew["Ln_AccountNo"] = lcData[1];
                    mrowNew["Lc_Exchangecode"] = lcData[2];
                    mrowNew["Ln_ScriptToken"] = lcData[3];
                    mrowNew["Lc_Symbol"] = lcData[4];
                    mrowNew["Ln_StrikePrice"] = lcData[5];
                    mrowNew["Lc_optiontype"] = lcData[6];
                    mrowNew["Lc_Buysell"] = lcData[7];
                    mrowNew["Lk_ClientRefNo"] = lcData[8];
                    mrowNew["Ln_TradeQuantity"] = lcData[9];
                    mrowNew["Ln_Buyqty"] = lcData[10];
                    mrowNew["Ln_buyprice"] = lcData[11];
                    mrowNew["Ln_sellqty"] = lcData[12];
                    mrowNew["Ln_SellPrice"] = lcData[13];
                    mrowNew["Ln_Settlementqty"] = lcData[14];
                    mrowNew["Ln_Settlementprice"] = lcData[15];
                    mrowNew["Ln_Prevsettlement"] = lcData[16];
                    mrowNew["Ln_Mtm"] = lcData[17];
                    mrowNew["Lk_FirmNumber"] = lcData[18];
                    mrowNew["Lc_Booktype"] = lcData[19];
                    mrowNew["Ln_Settlement"] = lcData[20];
                    mrowNew["Ln_Entitlement"] = lcData[21];
                    

                    // Set the flags that it is added from our host
                    mrowNew["Ln_HstSettlementprice"] = 0;  
                    mrowNew["Ln_HstPrevsettlement"] = 0;
                    mrowNew["Ln_HstIndexvalue"] = 0;
                    
                    
                    loDt.Rows.Add(mrowNew);


                }
                // This handles the normal end of the file; each early error exit in the loop
                // closes the reader itself.
                if (loStreamreader != null)
                {
                    loStreamreader.Close();
                }

                // lnAvgbuyprice carries across rows. It ends as the average from the last row
                // whose value is nonzero, and stays 0 if no row produces one.
                lnAvgbuyprice = 0;
                // Every division checks its divisor for zero first, and results are rounded to 4
                // places. In the buy block, a row whose Ln_Buyqty differs from the trade quantity
                // uses Ln_buyprice/Ln_Buyqty. If Ln_Buyqty is 0 it falls back to
                // Ln_Settlementprice/Ln_Sellqty, and a row whose Ln_Buyqty equals the trade
                // quantity uses that same fallback.
                for (lnOuter = 0; lnOuter <= loDt.Rows.Count - 1; lnOuter++)
                {
                    // calculate the Trade average price 
                    // Buy modification
                    if (Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Buyqty"]) != Convert.ToDouble(loDt.Rows[lnOuter]["LN_TRADEQUANTITY"]))
                    {
                        if (Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Buyqty"]) != 0)
                        {
                            loDt.Rows[lnOuter]["Ln_Avgbuyprice"] = Math.Round(Convert.ToDouble(loDt.Rows[lnOuter]["Ln_buyprice"]) / Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Buyqty"]), 4);
                        }
                        else
                        {
                            if (Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Sellqty"]) != 0)
                            {
                                loDt.Rows[lnOuter]["Ln_Avgbuyprice"] = Math.Round(Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Settlementprice"]) / Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Sellqty"]), 4);
                            }
                        }
                    }
                    else
                    {
                        if (Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Sellqty"]) != 0)
                        {
                            loDt.Rows[lnOuter]["Ln_Avgbuyprice"] = Math.Round(Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Settlementprice"]) / Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Sellqty"]), 4);
                        }
                    }

                    // Sell Modification
                    if (Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Sellqty"]) != Convert.ToDouble(loDt.Rows[lnOuter]["LN_TRADEQUANTITY"]))
                    {
                        if (Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Sellqty"]) != 0)
                        {
                            loDt.Rows[lnOuter]["Ln_Avgbuyprice"] = Math.Round(Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Sellprice"]) / Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Sellqty"]), 4);
                        }
                        else
                        {
                            if (Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Buyqty"]) != 0)
                            {
                                loDt.Rows[lnOuter]["Ln_Avgbuyprice"] = Math.Round(Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Settlementprice"]) / Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Buyqty"]), 4);
                            }
                        }
                    }
                    else
                    {
                        if (Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Buyqty"]) != 0)
                        {
                            loDt.Rows[lnOuter]["Ln_Avgbuyprice"] = Math.Round(Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Settlementprice"]) / Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Buyqty"]), 4);
                        }
                    }
                    if (Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Avgbuyprice"]) != 0)
                    {
                        lnAvgbuyprice = Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Avgbuyprice"]);
                    }

                    if (Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Entitlement"]) != 0)
                    {
                        Double lnvalu = Convert.ToDouble(loDt.Rows[lnOuter]["Ln_Entitlement"]);
                    }
                }


                //********************************************
                lSRes = CopyTradeFiletoServer(tcSymbol,loLdcommon, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, lnAvgbuyprice);
                // On failure CopyTradeFiletoServer has already rolled back its own transaction and
                // closed the connection, so the state check keeps the connection from being closed
                // twice.
                if (lSRes == false)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open && lotransaction != null)
                    {
                        lotransaction.Rollback();
                    }
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                //********************************************


                tblFinalexistpos = loDt;
                // This replaces the success text set by CopyTradeFiletoServer with the row count,
                // which covers database rows and file rows together.
                loLdcommon.gcErrormessage = "Records Found : " + loDt.Rows.Count;
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return true;


            }
            catch (Exception ex)
            {
                lcMethodname = string.Empty;
                // The lookahead matches the position just before a non-word character that starts
                // a name ending in .cs, which appears when the stack trace carries source file
                // paths. In that case the trace text from a few characters past its first line
                // break is appended, adding the frames below the top one to the message.
                if (Regex.IsMatch(ex.StackTrace, @"(?=\W([A-Za-z])\w+\.cs)"))
                {

                    if (Regex.Match(ex.StackTrace, @"(?=\W([A-Za-z])\w+\.cs)").Index > 0)
                    {

                        lcMethodname = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(Environment.NewLine, 0) + 6));
                    }

                }
                loLdcommon.gcErrormessage = "Error: " + ex.Message + Environment.NewLine + "Method: " + MethodBase.GetCurrentMethod().Name + ", " + lcMethodname;

                // The last argument is the SQL text most recently built, so a failed query can be
                // traced in the log together with the firm, the user and the login address.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSql);

                // The reader can still be open here when a date or field conversion inside the
                // loop throws.
                if (loStreamreader != null)
                {
                    loStreamreader.Close();
                }
                // Rollback must be placed before connection close since it may close the connection
                if (lotransaction != null)
                {
                    lotransaction.Rollback();
                }

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return false;
            }
        }


        /// <summary>
        /// Sends tnVallan as the settlement number and tnAdjustFactor as the adjust factor. It
        /// needs gcConn open on entry because BeginTransaction is called on it. On success it
        /// commits and leaves the connection open for the caller to close. On failure it rolls
        /// back, closes the connection, logs and returns false.
        /// </summary>
        public bool CopyTradeFiletoServer(string tcSymbol,Ldcommon.ldclasslibrary loldclasslibrary, string tcExchangecode, string tcBooktypecode, int tnVallan, DateTime tdTransactiondate, double tnAdjustFactor)
        {
            OracleTransaction lotransaction;
            OracleCommand cmd1;
            lotransaction = null;
            string lcOraerrormessage;
            try
            {


                cmd1 = new OracleCommand();
                cmd1.CommandText = "Prc_Optionsmodification";
                cmd1.CommandType = CommandType.StoredProcedure;
                cmd1.Connection = loldclasslibrary.gcConn;

                // Attaching the transaction to the command lets Commit or Rollback cover
                // everything the procedure writes in this call.
                lotransaction = loldclasslibrary.gcConn.BeginTransaction();
                cmd1.Transaction = lotransaction;

                // ODP.NET binds parameters by position unless BindByName is set, so the order of
                // these Add calls must follow the procedure's parameter list; the names alone do
                // not match them. The char sizes are 10 for firm, 9 for financial year, 4 for
                // exchange, 2 for book type and 10 for symbol.
                OracleParameter lc1 = new OracleParameter("Lc_FirmNumber", OracleDbType.Char, 10);
                lc1.Value = loldclasslibrary.gcFirmnumber;
                cmd1.Parameters.Add(lc1);


                OracleParameter lc2 = new OracleParameter("Lc_Financialyear", OracleDbType.Char, 9);
                lc2.Value = loldclasslibrary.gcFinancialyear;
                cmd1.Parameters.Add(lc2);

                OracleParameter lc3 = new OracleParameter("Lc_ExchangeCode", OracleDbType.Char, 4);
                lc3.Value = tcExchangecode;
                cmd1.Parameters.Add(lc3);

                OracleParameter lc5 = new OracleParameter("Lc_BOOKTYPECODE", OracleDbType.Char, 2);
                lc5.Value = tcBooktypecode;
                cmd1.Parameters.Add(lc5);

                OracleParameter lc6 = new OracleParameter("Ln_Settlementno", OracleDbType.Int32, 4);
                lc6.Value = tnVallan;
                cmd1.Parameters.Add(lc6);

                OracleParameter lc8 = new OracleParameter("Lc_Symbol", OracleDbType.Char, 10);
                lc8.Value = tcSymbol;
                cmd1.Parameters.Add(lc8);

                OracleParameter lc9 = new OracleParameter("Ld_Date", OracleDbType.Date, 15);
                lc9.Value =Convert.ToDateTime(tdTransactiondate);

                cmd1.Parameters.Add(lc9);

                OracleParameter lc10 = new OracleParameter("Ln_AdjustFactor", OracleDbType.Double);
                lc10.Value = tnAdjustFactor;
                cmd1.Parameters.Add(lc10);

                int lnRes = cmd1.ExecuteNonQuery();
                // Commit is reached only when the procedure raised no error; any error goes to one
                // of the catch blocks, which roll back.
                lotransaction.Commit();

                    loldclasslibrary.gcErrormessage = "Successfully Position changed " ;


                return true;
            }

            catch (OracleException oraex)
            {


                // The Oracle error code and text are kept separately and passed as the log's last
                // argument, since gcErrormessage may be replaced by the error trap.
                lcOraerrormessage = "Oracle ErrorCode: " + oraex.ErrorCode + ", " + oraex.Message;

                if (lotransaction != null)
                {
                    lotransaction.Rollback();
                }

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                // The error trap runs before logging, so the log records whatever gcErrormessage
                // holds after the trap.
                OracleErrortrap.oraerror.Oraclegenericerror(oraex.Message, loldclasslibrary);

                loldclasslibrary.WriteToErrorLog("CopyTradeFiletoServer", oraex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, lcOraerrormessage);

                return false;

            }



            catch (Exception ex)
            {
                string lcMethodname;
                lcMethodname = string.Empty;
                // This uses the same stack-trace parsing as AutoStrikemodification. Here the log
                // gets an empty string in place of SQL text, because the command is a stored
                // procedure call.
                if (Regex.IsMatch(ex.StackTrace, @"(?=\W([A-Za-z])\w+\.cs)"))
                {

                    if (Regex.Match(ex.StackTrace, @"(?=\W([A-Za-z])\w+\.cs)").Index > 0)
                    {

                        lcMethodname = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(Environment.NewLine, 0) + 6));
                    }

                }
                loldclasslibrary.gcErrormessage = "Error: " + ex.Message + Environment.NewLine + "Method: " + MethodBase.GetCurrentMethod().Name + ", " + lcMethodname;

                if (lotransaction != null)
                {
                    lotransaction.Rollback();
                }

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                loldclasslibrary.WriteToErrorLog("CopyTradeFiletoServer", ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, "");

                return false;

            }

        }


    }
}
