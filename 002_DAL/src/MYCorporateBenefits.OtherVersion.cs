/*
 * Fetches one client's ledger balances for a date range from Oracle and returns them as a
 * DataTable, or null with the reason left in the shared library object's gcErrormessage. That
 * object also carries the open connection, the firm number and the data adapter, so the caller
 * must open gcConn before calling and read gcErrormessage afterwards. A first query finds the
 * firm's settlement rows in the range and the earliest and latest settlement dates among them.
 * Only if it returns rows does a second query, bounded by those dates, join ledger balances to
 * settlement exchange codes.
 */
using System;
using System.Text.RegularExpressions;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Linq;
using DataAccessLayer;
using Ldcommon = CommonLibrary.Ldcommon;
using System.Reflection;
using LD_Constant;
using Vx;

namespace DAL
{
    public class MYCorporateBenefits
    {
        public MYCorporateBenefits()
        {

        }

        /// <summary>
        /// tcClientcode is matched against t_ledgerbal.bankcode. The caller's dates bound the first
        /// query and the ledger rows, while the second query's settlement subquery uses the dates
        /// found by the first query.
        /// </summary>
        public System.Data.DataTable SeptProductwiseledgerbalance(Ldcommon.ldclasslibrary loldclasslibrary, DateTime tdTransactiondate, DateTime tdEndTrandate, string tcClientcode)
        {

            string lccommand = string.Empty;
            DataTable lto = new DataTable();
            DataTable lodsCompanystatus = new DataTable();

            DateTime ldBegindate = new DateTime();
            DateTime ldEnddate = new DateTime();
            try
            {

                #region Check Oracle Connection
                // The connection is not closed on this path, since it is not open.
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = Constants.OracleConnectionMessage;
                    return null;
                    /// After returning the control success message will be checked in calling function to continue execution.
                }
                #endregion

                #region check in bit file
                // A 32-bit process on a 64-bit system is rejected before any query runs. The
                // connection is closed here because this check comes after the open-connection
                // check.
                if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
                {
                    /// If Bit of Dot net component & Oracle.MangagedDataAccess.dll have Same 
                    /// Bit then the following Error occures. 
                    loldclasslibrary.gcErrormessage = Constants.BitExeMessage;
                    /// Let controll come for closing the Oracle Connection return null explicitly further avoid execution.
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                #endregion

                #region code For Getting Records
                // The min and max use an empty OVER (), so every returned row carries the same
                // earliest and latest settdate for the whole result. That is why only row 0 is
                // read below.
                lccommand =  "select  settedcode,exchange,client1.cashaccountcode,client1.cashinstructioncode, currency,'X' as deleted" +
                                ", min(settdate) over () as " + KeyReference.COLUMN_MIN + ", max(settdate) over () as " + KeyReference.COLUMN_MAX +
                                " from sett_mst inner join settexch_det  using(settno,settype,firmno) " +
                                " join client1 on (firmnumber=firmno and cashaccountcode=clicode) " +

                                " where firmnumber=:FirmNo " +
                                " and settdate between :Fromdate and :Todate ";

                #endregion

                #region Execute Query
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lccommand, loldclasslibrary.gcConn);
                // Binding by name lets FirmNo, which appears twice in the second query, take one
                // parameter. It also frees the Add calls from following placeholder order.
                loldclasslibrary.moDataadapter.SelectCommand.BindByName = true;
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("FirmNo", loldclasslibrary.gcFirmnumber);
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("Fromdate", OracleDbType.Date).Value = tdTransactiondate;
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("Todate", OracleDbType.Date).Value = tdEndTrandate;

                loldclasslibrary.moDataadapter.Fill(lodsCompanystatus);
                #endregion


                #region load Dates
                // With no settlement rows, lto stays empty and the method falls through to the "No
                // Records Found." branch.
                if (lodsCompanystatus.Rows.Count > 0)
                {

                    ldBegindate = Convert.ToDateTime(lodsCompanystatus.Rows[0][KeyReference.COLUMN_MIN]);
                    ldEnddate = Convert.ToDateTime(lodsCompanystatus.Rows[0][KeyReference.COLUMN_MAX]);

                    // The innermost join pairs ledger rows with settlement exchange codes whose
                    // characters 15 to 28 equal trdate. It skips settno 'BLKDLY' and blank codes,
                    // and builds settlementcode from characters 8 to 17 plus '06'. Balances are
                    // summed per group, with cashcode padded to 13 characters plus 'X ' and
                    // bankcode to 25. The outer joins then keep groups whose code equals
                    // characters 3 to 5 of settlementcode, and whose settlementcode is itself an
                    // existing settexchangecode.
                    lccommand = @"

  select LEDGERBAL.cashcode,LEDGERBAL.trdate,LEDGERBAL.cashbank,LEDGERBAL.cashaccountcode,LEDGERBAL.code,LEDGERBAL.currency,LEDGERBAL.ledgerbal
 ,LEDGERBAL.settlementcode,settexchangecode from settexch_det inner join

(
  select LEDGERBAL.cashcode,LEDGERBAL.trdate,LEDGERBAL.cashbank,LEDGERBAL.cashaccountcode,LEDGERBAL.code,LEDGERBAL.currency,LEDGERBAL.ledgerbal
 ,LEDGERBAL.settlementcode,settexch_det.settexchangecode from settexch_det  inner join
(
select cashcode,trdate,cashbank,cashaccountcode,code,currency,sum(LEDGERBAL) as ledgerbal
 ,settlementcode from

(select (rpad(cashcode,13,' ')||'X ') as cashcode,trdate,'LEDGER' as cashbank, rpad(bankcode,25,' ') as  cashaccountcode,code,'X' as currency, blamt AS LEDGERBAL
    ,settlementcode
    from (select blamt ,bankcode,code, trdate,firmno from t_ledgerbal where firmnumber=:FirmNo and trdate between :Transactiondate and :TransactionEnddate and bankcode=:Clientcode) t_ledgerbal
    inner join
(
select settexchangecode,substr(settexchangecode,8,10)||'06' as settlementcode from settexch_det WHERE settno <> 'BLKDLY' @@DelvDate and firmnumber=:FirmNo  and settdate between :Fromdate and :Todate 
and trim(settexchangecode) IS NOT NULL
)
DTEXCH

on (trdate=substr(settexchangecode,15,14) ) 

) abctemp group by cashcode,trdate,cashbank,cashaccountcode,code,currency,settlementcode order by cashcode,trdate)LEDGERBAL
on (LEDGERBAL.code=substr(SETTLEMENTCODE,3,3) ) 
)LEDGERBAL on (settlementcode=settexchangecode) order by cashcode,trdate

 ";

                    // The placeholder is removed, so no extra condition is added to the settlement
                    // subquery.
                    lccommand = lccommand.Replace("@@DelvDate", string.Empty);

                    // The final query text is logged before it is executed.
                    loldclasslibrary.WriteToSqlLog(MethodBase.GetCurrentMethod().Name, lccommand, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, KeyReference.CONSTANT_SETUP, lccommand);

                    loldclasslibrary.moDataadapter = new OracleDataAdapter(lccommand, loldclasslibrary.gcConn);
                    loldclasslibrary.moDataadapter.SelectCommand.BindByName = true;
                    loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("FirmNo", loldclasslibrary.gcFirmnumber);
                    loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("Transactiondate", OracleDbType.Date).Value = tdTransactiondate;
                    loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("TransactionEnddate", OracleDbType.Date).Value = tdEndTrandate;
                    loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("Clientcode", tcClientcode);
                    // These bounds are the earliest and latest settlement dates from the first
                    // query, not the caller's dates.
                    loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("Fromdate", OracleDbType.Date).Value = ldBegindate;
                    loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("Todate", OracleDbType.Date).Value = ldEnddate;
                    int intvar = loldclasslibrary.moDataadapter.Fill(lto);
                }

                #endregion

                #region Execute Query

                // An empty result is reported as null, not as an empty table.
                if (lto.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "No Records Found.";

                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    return null;
                }
                else
                {
                    // For example, 12 rows give "Records Found, 12". This message is written to
                    // the error log after the connection closes.
                    loldclasslibrary.gcErrormessage = "Records Found, " + lto.Rows.Count.ToString();
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    ///Write Log in error log
                    loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, "", loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, KeyReference.CONSTANT_SETUP, lccommand);

                    return lto;
                }

                #endregion
            }
            catch (Exception e)
            {
                string strmethodName = string.Empty;
                // The method name is cut from the stack trace only when "at DAL" occurs after its
                // first character. The text starts six characters past the first "DAL", so
                // "DAL.MYCorporateBenefits..." yields "CorporateBenefits...".
                if (Regex.IsMatch(e.StackTrace, "at DAL"))
                {
                    if (Regex.Match(e.StackTrace, "at DAL").Index > 0)
                    {
                        strmethodName = Convert.ToString(e.StackTrace.Substring((e.StackTrace.IndexOf("DAL", 0) + 6)));
                    }
                }
                // The message ends with an opening parenthesis followed by the extracted trace
                // text. It is empty if no match was found.
                loldclasslibrary.gcErrormessage = KeyReference.ERROR_MESSAGE + e.Message + Environment.NewLine + KeyReference.ERROR_METHOD_NAME + MethodBase.GetCurrentMethod().Name + " (" + strmethodName;
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, e.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, KeyReference.CONSTANT_SETUP, lccommand);

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                // Any exception ends in null, with the details in gcErrormessage and the error
                // log.
                return null;
            }

        }



    }


}
