/*
 * Reconciles a bank statement against system ledger rows for one bank and firm, then writes the
 * cleared status to the database. Both inputs arrive as XML files that are loaded into DataTables.
 * A check phase compares overall totals, cheque totals and the rows that match in each direction,
 * and any mismatch stops the run before the database is touched. An update phase runs two
 * array-bound UPDATE statements inside one transaction, then a SUM query decides whether to roll
 * back or commit. The shared ldclasslibrary object supplies the open connection, firm number and
 * financial year, and gets the error message; most failure exits close that connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using System.Data;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;

namespace Bankreco
{
    public partial class bkreco
    {
        /// <summary>
        /// Returns false with loLdcommon.gcErrormessage set, or true once the update phase
        /// completes. A nonzero tnIgnorecheck bypasses several mismatch checks but not the
        /// debit/credit direction check or the check for a flagged row that has no flagged system
        /// match. tcBankcode is written to tcolgeneral and used in the post-update SUM.
        /// </summary>
        public bool Autobankrecosave(string tcBankrecoxmlfile, string tcBankstmtxmlfile, Ldcommon.ldclasslibrary loLdcommon, string tcBankcode, int tnIgnorecheck)
        {

            string lcSqlcommand = string.Empty;
            // The command is created on the shared connection before its state is checked, and it
            // is reused for both UPDATE statements.
            OracleCommand loOraclecmd = loLdcommon.gcConn.CreateCommand();
            // Stays null until BeginTransaction, so the catch block can tell whether there is
            // anything to roll back.
            OracleTransaction loOracletran = default(OracleTransaction); ;
            DataTable loBankrecodata;
            double lnSystotal = 0.00;
            int lnI;
            double lnBanktotal = 0.00;
            DataTable loBankstmtdata;
            int lnJ;
            int lnM;
            DataRow[] loArr;
            double lnTotal = 0.00;
            int lnN;
            int lnO;
            int lnP;
            DataRow[] loArrsystem;
            double lnTotalmatcheddate = 0;
            double lnTotalmatched = 0;
            bool llupdate;
            List<string> loFirmnumber;
            List<string> loVoucher;
            List<string> loTcolpayvoucher;
            List<string> loBankcode;
            List<Int64> loTranseqno;
            List<int> loSyscleared;
            int lnZ;
            OracleParameter paramfirmnumber;
            OracleParameter paramvoucher;
            OracleParameter paramsyscleared;
            OracleParameter paramtmptcolpayvoucher;
            OracleParameter parambankcode;
            OracleParameter paramtranseqno;
            List<int> loTmpsyscleared;
            List<Int64> loTmpTranseqno;
            List<string> loTmpFirmnumber;
            List<string> loTmpVoucher;
            List<string> loTmpBankcode;
            int lnAA;
            OracleParameter paramtmpsyscleared;
            OracleParameter paramtmptranseqno;
            OracleParameter paramtmpfirmnumber;
            OracleParameter paramtmpvoucher;
            OracleParameter paramtmpbankcleared;
            DataTable loDatatable;
            double lnBankreconqty;
            int lnCC;
            bool llResult;
            try
            {

                // The method never opens the connection itself. Because failure exits close it,
                // the caller must reopen it before calling again.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "301 : Connection not Open. Connection State : Closed";
                    return false;
                }

                // Rejects only a 32-bit process on a 64-bit OS; on a 32-bit OS this test passes.
                if ((Environment.Is64BitOperatingSystem && Environment.Is64BitProcess == false))
                {
                    loLdcommon.gcErrormessage = "206 : Please Run on 64 bit mode.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return false;
                }

                #region Check both Transaction Total comparision
                loBankrecodata = new DataTable();
                // DataTable.ReadXml needs a schema, either in the file or already on the table, so
                // each XML file must carry an inline schema or the call throws into the catch
                // block.
                loBankrecodata.ReadXml(tcBankrecoxmlfile);

                //Calculating System Balance
                lnSystotal = 0.00;
                for (lnI = 0; lnI <= loBankrecodata.Rows.Count - 1; lnI++)
                {
                    // Only rows flagged in syscleared count. Each amount is formatted to two
                    // decimals and parsed back, so every row is rounded before it is added: credit
                    // 250.00 and debit 75.50 add a net of 174.50.
                    if (Convert.ToDouble(loBankrecodata.Rows[lnI]["syscleared"]) != 0)
                    {
                        lnSystotal += Convert.ToDouble(string.Format("{0:0.00}", Convert.ToDouble(loBankrecodata.Rows[lnI]["creditamt"]))) - Convert.ToDouble(string.Format("{0:0.00}", Convert.ToDouble(loBankrecodata.Rows[lnI]["debitamt"])));

                    }
                }

                //Calculating Bank Balance
                lnBanktotal = 0.00;

                loBankstmtdata = new DataTable();
                // The bank statement uses the column names credit_amt and debit_amt, while the
                // system rows use creditamt and debitamt.
                loBankstmtdata.ReadXml(tcBankstmtxmlfile);

                for (lnI = 0; lnI <= loBankstmtdata.Rows.Count - 1; lnI++)
                {
                    if (Convert.ToDouble(loBankstmtdata.Rows[lnI]["syscleared"]) != 0)
                    {
                        lnBanktotal += Convert.ToDouble(string.Format("{0:0.00}", Convert.ToDouble(loBankstmtdata.Rows[lnI]["credit_amt"]))) - Convert.ToDouble(string.Format("{0:0.00}", Convert.ToDouble(loBankstmtdata.Rows[lnI]["debit_amt"])));
                    }
                }

                //Checking Both Sys & Bank Balance
                if (Math.Round(lnBanktotal, 2) != Math.Round(lnSystotal, 2))
                {
                    loLdcommon.gcErrormessage = "Bank Balance [ " + lnBanktotal + " ] <> System Balance [ " + lnSystotal;

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                //Calculating System Cheque Balance
                lnSystotal = 0.00;
                // Repeats the balance check using the syschqcleared flag instead of syscleared.
                // Both checks must pass before any row-level matching begins.
                for (lnI = 0; lnI <= loBankrecodata.Rows.Count - 1; lnI++)
                {
                    if (Convert.ToDouble(loBankrecodata.Rows[lnI]["syschqcleared"]) != 0)
                    {
                        lnSystotal += Convert.ToDouble(string.Format("{0:0.00}", Convert.ToDouble(loBankrecodata.Rows[lnI]["creditamt"]))) - Convert.ToDouble(string.Format("{0:0.00}", Convert.ToDouble(loBankrecodata.Rows[lnI]["debitamt"])));

                    }
                }

                //Calculating Bank Cheque Balance
                lnBanktotal = 0.00;

                for (lnI = 0; lnI <= loBankstmtdata.Rows.Count - 1; lnI++)
                {
                    if (Convert.ToDouble(loBankstmtdata.Rows[lnI]["syschqcleared"]) != 0)
                    {
                        lnBanktotal += Convert.ToDouble(string.Format("{0:0.00}", Convert.ToDouble(loBankstmtdata.Rows[lnI]["credit_amt"]))) - Convert.ToDouble(string.Format("{0:0.00}", Convert.ToDouble(loBankstmtdata.Rows[lnI]["debit_amt"])));
                    }
                }

                //Checking Both Sys & Bank Cheque Balance
                if (Math.Round(lnBanktotal, 2) != Math.Round(lnSystotal, 2))
                {
                    loLdcommon.gcErrormessage = "Bank Balance [ " + lnBanktotal + " ] <> System Balance [ " + lnSystotal;

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }



                // For each bank row, DataTable.Select finds the system rows cleared on that date.
                // Because AND binds tighter than OR, the filter reads icleareddate = D OR
                // (icleareddate = -1 AND voucherdate = D), where D is the bank row's
                // bankclearedate.
                for (lnI = 0; lnI <= loBankstmtdata.Rows.Count - 1; lnI++)
                {
                    loArr = loBankrecodata.Select("icleareddate="
                     + Convert.ToInt64(loBankstmtdata.Rows[lnI]["bankclearedate"]) + " or icleareddate=-1 and voucherdate= "
                     + Convert.ToInt64(loBankstmtdata.Rows[lnI]["bankclearedate"]));

                    if (loArr.Length > 0)
                    {
                        lnTotal = 0.00;
                        lnN = 0;
                        for (lnO = 0; lnO <= loArr.Length - 1; lnO++)
                        {

                            // A matched system row on the opposite side of the bank row, such as a
                            // debit against a bank credit, always aborts.
                            if ((Convert.ToDouble(loArr[lnO]["debitamt"]) != 0 && Convert.ToDouble(loBankstmtdata.Rows[lnI]["credit_amt"]) != 0) || (Convert.ToDouble(loArr[lnO]["creditamt"]) != 0 && Convert.ToDouble(loBankstmtdata.Rows[lnI]["debit_amt"]) != 0))
                            {
                                loLdcommon.gcErrormessage = "SysCleared Date : " + Convert.ToString(loBankstmtdata.Rows[lnI]["bankclearedate"]) + " Amount does not match. Cannot continue.";

                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                return false;
                            }


                            // A matched row that has a cleared date but no bank cleared date fails
                            // only when it is the sole match, checks are not ignored, and the bank
                            // row is flagged or carries a reference number.
                            if (Convert.ToInt64(loArr[lnO]["icleareddate"]) != 0)
                            {
                                if (Convert.ToInt64(loArr[lnO]["bankclearedate"]) == 0)
                                {
                                    if ((Convert.ToInt32(loBankstmtdata.Rows[lnI]["syscleared"]) != 0 || !string.IsNullOrEmpty(Convert.ToString(loBankstmtdata.Rows[lnI]["bankrefno"]))))
                                    {
                                        if (loArr.Length == 1 && tnIgnorecheck == 0)
                                        {
                                            loLdcommon.gcErrormessage = "SysCleared Date : " + Convert.ToString(loBankstmtdata.Rows[lnI]["bankclearedate"]) + " is not visible in XML file. Cannot continue.";

                                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                                            {
                                                loLdcommon.gcConn.Close();
                                            }
                                            return false;
                                        }
                                    }
                                }
                            }

                            // A flagged bank row may not match a system row carrying neither flag.
                            // This holds even when tnIgnorecheck is set.
                            if (Convert.ToInt32(loBankstmtdata.Rows[lnI]["syscleared"]) != 0)
                            {
                                if (Convert.ToInt32(loArr[lnO]["syscleared"]) == 0)
                                {
                                    if (Convert.ToInt32(loArr[lnO]["syschqcleared"]) == 0)
                                    {
                                        loLdcommon.gcErrormessage = "SysCleared Date : " + Convert.ToString(loBankstmtdata.Rows[lnI]["bankclearedate"]) + " is not visible in XML file. Cannot continue.";

                                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                                        {
                                            loLdcommon.gcConn.Close();
                                        }
                                        return false;
                                    }
                                }
                            }

                            // Only system rows that have a bank cleared date contribute, and the
                            // side summed follows the bank row's side. For a bank credit of 500
                            // matched by rows crediting 200 and 300, lnTotal is 500 and lnN is 2.
                            if (Convert.ToInt64(loArr[lnO]["bankclearedate"]) != 0)
                            {
                                lnTotal += Convert.ToDouble(loBankstmtdata.Rows[lnI]["credit_amt"]) != 0 ? Convert.ToDouble(loArr[lnO]["creditamt"]) : Convert.ToDouble(loArr[lnO]["debitamt"]);
                                lnN += 1;
                            }
                        }

                        // Compares as decimal, so 500 against 499.99 is a mismatch. It fails only
                        // for flagged bank rows when checks are not ignored. A bank row with both
                        // amounts zero never fails here.
                        if ((Convert.ToDouble(loBankstmtdata.Rows[lnI]["credit_amt"]) > 0 && Convert.ToDecimal(lnTotal) != Convert.ToDecimal(loBankstmtdata.Rows[lnI]["credit_amt"])) || (Convert.ToDouble(loBankstmtdata.Rows[lnI]["debit_amt"]) > 0 && Convert.ToDecimal(lnTotal) != Convert.ToDecimal(loBankstmtdata.Rows[lnI]["debit_amt"])))
                        {
                            if (tnIgnorecheck == 0)
                            {
                                if (Convert.ToInt32(loBankstmtdata.Rows[lnI]["syscleared"]) != 0)
                                {
                                    if (Convert.ToDecimal(loBankstmtdata.Rows[lnI]["credit_amt"]) != 0m)
                                    {
                                        loLdcommon.gcErrormessage = "Bank Amount [ " + Convert.ToString(loBankstmtdata.Rows[lnI]["bankclearedate"]) + " ] " + " XML Value [ "
                                        + Convert.ToString(Convert.ToDecimal(loBankstmtdata.Rows[lnI]["credit_amt"])) + " ] "
                                        + " Local Value [ " + Convert.ToString(Convert.ToDecimal(Math.Round(lnTotal, 2)));
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Bank Amount [ " + Convert.ToString(loBankstmtdata.Rows[lnI]["bankclearedate"]) + " ] " + " XML Value [ "
                                        + Convert.ToString(Convert.ToDecimal(loBankstmtdata.Rows[lnI]["debit_amt"])) + " ] "
                                        + " Local Value [ " + Convert.ToString(Convert.ToDecimal(Math.Round(lnTotal, 2)));
                                    }

                                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                                    {
                                        loLdcommon.gcConn.Close();
                                    }
                                    return false;
                                }
                            }
                        }

                        // A bank entry covered by several system rows gets its bankrefno replaced
                        // with asterisks. That value later becomes colpayvoucher in the
                        // tcolgeneral update, because the reference list is built from bankrefno.
                        if (lnN != 1 && lnN != 0)
                        {
                            loBankstmtdata.Rows[lnI]["bankrefno"] = "**********";
                        }
                    }
                    else
                    {
                        //To block certain items from posting which is not visible in accounts
                        if (Convert.ToInt64(loBankstmtdata.Rows[lnI]["bankclearedate"]) != 0)
                        {
                            if (Convert.ToInt32(loBankstmtdata.Rows[lnI]["syscleared"]) != 0)
                            {
                                if (tnIgnorecheck == 0)
                                {
                                    loLdcommon.gcErrormessage = "Bank Amount [ " + Convert.ToString(loBankstmtdata.Rows[lnI]["bankclearedate"]) + " ] " + "  Cheque Date not matching with System cheque date. Check XML. Cannot continue";

                                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                                    {
                                        loLdcommon.gcConn.Close();
                                    }
                                    return false;
                                }
                            }
                        }
                    }
                }
                // Reverse pass over system rows, skipping those with icleareddate -1. The filter
                // reads icleareddate and bankrefno on the bank table, so the bank XML must define
                // both; an unknown column makes Select throw into the catch block.
                for (lnJ = 0; lnJ <= loBankrecodata.Rows.Count - 1; lnJ++)
                {
                    if (Convert.ToInt64(loBankrecodata.Rows[lnJ]["icleareddate"]) != -1)
                    {
                        // bankrefno is compared with the row's syscleared value as a number, while
                        // the date key is the row's bankclearedate.
                        loArrsystem = loBankstmtdata.Select("icleareddate=" + Convert.ToInt64(loBankrecodata.Rows[lnJ]["bankclearedate"]) + " and bankrefno= " + Convert.ToInt32(loBankrecodata.Rows[lnJ]["syscleared"]));

                        if (loArrsystem.Length > 0)
                        {
                            lnTotalmatcheddate = 0;
                            for (lnM = 0; lnM <= loArrsystem.Length - 1; lnM++)
                            {
                                // Net bank amount (credit minus debit) over the bank rows found
                                // for this date and reference.
                                lnTotalmatcheddate += Convert.ToDouble(loArrsystem[lnM]["credit_amt"]) - Convert.ToDouble(loArrsystem[lnM]["debit_amt"]);
                            }

                            lnTotalmatched = 0;
                            // Net system amount over every system row sharing the same cleared
                            // date. This total is compared with the bank net as a decimal.
                            loArrsystem = loBankrecodata.Select("icleareddate=" + Convert.ToInt64(loBankrecodata.Rows[lnJ]["bankclearedate"]));
                            if (loArrsystem.Length > 0)
                            {
                                for (lnP = 0; lnP <= loArrsystem.Length - 1; lnP++)
                                {
                                    lnTotalmatched += Convert.ToDouble(loArrsystem[lnP]["creditamt"]) - Convert.ToDouble(loArrsystem[lnP]["debitamt"]);
                                }
                            }

                            // For example, a bank net of 500 against a system net of 450 fails
                            // unless checks are ignored. The message labels each sum as it is
                            // built here.
                            if (Convert.ToDecimal(lnTotalmatcheddate) != Convert.ToDecimal(lnTotalmatched) && tnIgnorecheck == 0)
                            {
                                loLdcommon.gcErrormessage = "Bank Amount [ " + Convert.ToString(loBankrecodata.Rows[lnJ]["bankclearedate"]) + " DocumentNo : " + Convert.ToString(loBankrecodata.Rows[lnJ]["bankrefno"]) + " Amount does not match. " + "  <> System Amount [ " + Convert.ToString(lnTotalmatcheddate) + " ] " + "  <> Bank Amount [ " + Convert.ToString(lnTotalmatched);

                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                return false;
                            }
                        }
                        else
                        {
                            // A system row with no bank counterpart fails if it has a cleared date
                            // or a flag. When both are zero, or checks are ignored, it passes
                            // silently.
                            if ((Convert.ToInt64(loBankrecodata.Rows[lnJ]["bankclearedate"]) != 0 || Convert.ToInt32(loBankrecodata.Rows[lnJ]["syscleared"]) != 0) && tnIgnorecheck == 0)
                            {
                                loLdcommon.gcErrormessage = "Bank Amount [ " + Convert.ToString(loBankrecodata.Rows[lnJ]["bankclearedate"]) + " DocumentNo : " + Convert.ToString(loBankrecodata.Rows[lnJ]["bankrefno"]) + " is not visible in XML file. Cannot continue.";

                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                return false;
                            }
                        }
                    }
                }
                #endregion

                #region Updation Code Start

                // Every validation has passed at this point. Both UPDATE statements share this
                // transaction, which is finished later by Rollback or Commit.
                llupdate = false;
                loOraclecmd.CommandType = CommandType.Text;
                loOracletran = loLdcommon.gcConn.BeginTransaction();
                loOraclecmd.Transaction = loOracletran;
                loFirmnumber = new List<string>();
                loVoucher = new List<string>();
                loTcolpayvoucher = new List<string>();
                loBankcode = new List<string>();
                loTranseqno = new List<Int64>();
                loSyscleared = new List<int>();

                // Builds one array element per bank row. All lists must stay the same length
                // because array binding executes the statement once per index.
                for (lnZ = 0; lnZ <= loBankstmtdata.Rows.Count - 1; lnZ++)
                {
                    llupdate = true;

                    loFirmnumber.Add(loLdcommon.gcFirmnumber);
                    // An empty voucher becomes a single space, and an empty reference becomes 14
                    // spaces, so no element is null.
                    loVoucher.Add(string.IsNullOrEmpty(Convert.ToString(loBankstmtdata.Rows[lnZ]["dvoucher"])) ? " " : Convert.ToString(loBankstmtdata.Rows[lnZ]["dvoucher"]));
                    loTcolpayvoucher.Add(string.IsNullOrEmpty(Convert.ToString(loBankstmtdata.Rows[lnZ]["bankrefno"])) ? " ".PadLeft(14, ' ') : Convert.ToString(loBankstmtdata.Rows[lnZ]["bankrefno"]));
                    loBankcode.Add(tcBankcode);
                    // The transeqno key for tcolgeneral is taken from the bank row's
                    // bankclearedate.
                    loTranseqno.Add(Convert.ToInt64(loBankstmtdata.Rows[lnZ]["bankclearedate"]));
                    loSyscleared.Add(Convert.ToInt32(loBankstmtdata.Rows[lnZ]["syscleared"]));
                }

                if (llupdate == true)
                {
                    // Marks matching tcolgeneral rows as bank-cleared ('BC') and stores the
                    // reference, cleared flag and bank code.
                    loOraclecmd.CommandText = " update tcolgeneral set colpayvoucher = :tmptcolpayvoucher,bankflag='BC',bankcleared=:tmpsyscleared,bankcode=:tmpbankcode";
                    loOraclecmd.CommandText += " where voucher= :tmpvoucher and firmnumber= :tmpfirmnumber and frommodule <> 'CR' and isnull(bankflag,'')<> 'C' and transeqno= :tmptranseqno";
                    // When syscleared is 0 or -1, the CASE yields bankcleared itself, and
                    // isnull(bankcleared,0) <> bankcleared is never true, so those rows are not
                    // updated. Other values update a row only if its bankcleared differs.
                    loOraclecmd.CommandText += " and " + "isnull(bankcleared,0) <> case when :tmpsyscleared <> -1 and :tmpsyscleared <> 0 then :tmpsyscleared else bankcleared end ";
                    // The financial year value is concatenated into the IN list instead of being
                    // bound as a parameter.
                    loOraclecmd.CommandText = loOraclecmd.CommandText + " and [dbo].chartoint([dbo].strright(yearmonth,'2')) in (" + loLdcommon.gnFinancialyear + ")";
                    loOraclecmd.CommandType = CommandType.Text;

                    // BindByName lets the three uses of :tmpsyscleared map to one parameter.
                    // ArrayBindCount makes the single ExecuteNonQuery run once for each list
                    // element.
                    loOraclecmd.BindByName = true;
                    loOraclecmd.ArrayBindCount = Convert.ToInt32(loVoucher.Count());

                    paramtmptcolpayvoucher = new OracleParameter(":tmptcolpayvoucher", OracleDbType.Char, 10);
                    paramvoucher = new OracleParameter(":tmpvoucher", OracleDbType.Char, 10);
                    paramsyscleared = new OracleParameter(":tmpsyscleared", OracleDbType.Int32);
                    paramfirmnumber = new OracleParameter(":tmpfirmnumber", OracleDbType.Char, 10);
                    parambankcode = new OracleParameter(":tmpbankcode", OracleDbType.Char, 10);
                    paramtranseqno = new OracleParameter(":tmptranseqno", OracleDbType.Int64);

                    // Each parameter value is an array whose length equals ArrayBindCount; a
                    // different length makes execution fail.
                    paramtmptcolpayvoucher.Value = loTcolpayvoucher.ToArray();
                    paramvoucher.Value = loVoucher.ToArray();
                    paramsyscleared.Value = loSyscleared.ToArray();
                    paramfirmnumber.Value = loFirmnumber.ToArray();
                    parambankcode.Value = loBankcode.ToArray();
                    paramtranseqno.Value = loTranseqno.ToArray();

                    // The command object is reused, so parameters from an earlier execution must
                    // be cleared before binding.
                    loOraclecmd.Parameters.Clear();
                    loOraclecmd.Parameters.Add(paramtmptcolpayvoucher);
                    loOraclecmd.Parameters.Add(paramvoucher);
                    loOraclecmd.Parameters.Add(paramsyscleared);
                    loOraclecmd.Parameters.Add(paramfirmnumber);
                    loOraclecmd.Parameters.Add(parambankcode);
                    loOraclecmd.Parameters.Add(paramtranseqno);
                    loOraclecmd.ExecuteNonQuery();
                }

                loTmpsyscleared = new List<int>();
                loTmpTranseqno = new List<Int64>();
                loTmpFirmnumber = new List<string>();
                loTmpVoucher = new List<string>();
                loTmpBankcode = new List<string>();
                // Second array from the system rows, keyed by their bankclearedate as transeqno.
                // The bank code from each row is the value bound to :tmpbankchqdate.
                for (lnAA = 0; lnAA <= loBankrecodata.Rows.Count - 1; lnAA++)
                {
                    llupdate = true;
                    loTmpsyscleared.Add(Convert.ToInt32(loBankrecodata.Rows[lnAA]["syscleared"]));
                    loTmpTranseqno.Add(Convert.ToInt64(loBankrecodata.Rows[lnAA]["bankclearedate"]));
                    loTmpFirmnumber.Add(loLdcommon.gcFirmnumber);
                    loTmpVoucher.Add(Convert.ToString(loBankrecodata.Rows[lnAA]["bankrefno"]));
                    loTmpBankcode.Add(Convert.ToString(loBankrecodata.Rows[lnAA]["bankcode"]));
                }

                // The count is nonzero exactly when the system XML had rows.
                if (loTmpFirmnumber.Count != 0)
                {

                    // Sets syscleared, marks the row as coming from a bank file, and stores the
                    // bound value in bankchqdate, limited to the firm and financial year.
                    loOraclecmd.CommandText = " update tcoltmp set syscleared = :tmpsyscleared,bankfile='Y',bankchqdate=:tmpbankchqdate";
                    loOraclecmd.CommandText = loOraclecmd.CommandText + " where transeqno= :tmptranseqno and firmnumber= :tmpfirmnumber and [dbo].chartoint([dbo].strright(yearmonth,'2')) in (" + loLdcommon.gnFinancialyear + ")";
                    loOraclecmd.CommandType = CommandType.Text;
                    loOraclecmd.BindByName = true;
                    loOraclecmd.ArrayBindCount = Convert.ToInt16(loTmpFirmnumber.Count());

                    paramtmpsyscleared = new OracleParameter(":tmpsyscleared", OracleDbType.Int32);
                    paramtmptranseqno = new OracleParameter(":tmptranseqno", OracleDbType.Int64);
                    paramtmpfirmnumber = new OracleParameter(":tmpfirmnumber", OracleDbType.Char, 10);
                    paramtmpvoucher = new OracleParameter(":tmpvoucher", OracleDbType.Char, 10);
                    paramtmpbankcleared = new OracleParameter(":tmpbankchqdate", OracleDbType.Char, 1);

                    paramtmpsyscleared.Value = loTmpsyscleared.ToArray();
                    paramtmptranseqno.Value = loTmpTranseqno.ToArray();
                    paramtmpfirmnumber.Value = loTmpFirmnumber.ToArray();
                    paramtmpvoucher.Value = loTmpVoucher.ToArray();
                    paramtmpbankcleared.Value = loTmpBankcode.ToArray();

                    loOraclecmd.Parameters.Clear();
                    loOraclecmd.Parameters.Add(paramtmpsyscleared);
                    loOraclecmd.Parameters.Add(paramtmptranseqno);
                    loOraclecmd.Parameters.Add(paramtmpfirmnumber);
                    loOraclecmd.Parameters.Add(paramtmpvoucher);
                    loOraclecmd.Parameters.Add(paramtmpbankcleared);
                    int t = loOraclecmd.ExecuteNonQuery();
                }

                // Post-update check that sums adjamount over tcolgeneral plus tcolgeneralrecon for
                // bankflag C or BC. A row counts where its colpayvoucher equals the firm number
                // and its bankcode equals the bank code; both are left-padded to 14 or 10 when the
                // TranSeqNo text contains '-'.
                loDatatable = new DataTable();
                lcSqlcommand = string.Empty;
                lcSqlcommand += " Select ";
                lcSqlcommand += "    sum(case when ";
                lcSqlcommand += "     (case when charindex('-', replicate('0', 13 - len(TranSeqNo)) + rtrim(ltrim(str(TranSeqNo, 13)))) = 0 then colpayvoucher ";
                lcSqlcommand += "      else Replicate(' ', 14 - Len(colpayvoucher)) + colpayvoucher end) ";
                lcSqlcommand += "    = :tmpfirmnumber ";
                lcSqlcommand += "   and ";
                lcSqlcommand += "     (case when charindex('-', replicate('0', 13 - len(TranSeqNo)) + rtrim(ltrim(str(TranSeqNo, 13)))) = 0 then bankcode ";
                lcSqlcommand += "      else Replicate(' ', 10 - Len(bankcode)) + bankcode end) ";
                lcSqlcommand += "    = :tmpbankcode then adjamount else 0 end) as bankreconqty";
                lcSqlcommand += " from (select * from tcolgeneral where [dbo].chartoint([dbo].strright(yearmonth,'2')) in (" + loLdcommon.gnFinancialyear + ")";
                lcSqlcommand += "  UNION ALL select * from tcolgeneralrecon where firmnumber = :tmpfirmnumber and [dbo].chartoint([dbo].strright(yearmonth,'2')) in (" + loLdcommon.gnFinancialyear + "))x where isnull(x.bankflag,'') in ('C','BC') ";
                // The adapter is stored on the shared object, replacing any adapter it held
                // before.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter(":tmpfirmnumber", loLdcommon.gcFirmnumber));
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter(":tmpbankcode", tcBankcode));
                loLdcommon.moDataadapter.Fill(loDatatable);
                // A nonzero sum rolls back both updates. For a sum of 1200 the rollback happens
                // first, then a narrower query on tcolgeneral alone decides which message to
                // report.
                if (loDatatable.Rows.Count != 0)
                {
                    if (Convert.ToDouble(loDatatable.Rows[0]["bankreconqty"]) != 0)
                    {
                        loOracletran.Rollback();
                        lnBankreconqty = Convert.ToDouble(loDatatable.Rows[0]["bankreconqty"]);

                        loDatatable.Clear();
                        lcSqlcommand = string.Empty;
                        lcSqlcommand += " Select ";
                        lcSqlcommand += "     sum(case when ";
                        lcSqlcommand += "      (case when charindex('-', replicate('0', 13 - len(TranSeqNo)) + rtrim(ltrim(str(TranSeqNo, 13)))) = 0 then colpayvoucher ";
                        lcSqlcommand += "       else Replicate(' ', 14 - Len(colpayvoucher)) + colpayvoucher end) ";
                        lcSqlcommand += "     = :tmpfirmnumber ";
                        lcSqlcommand += "    and ";
                        lcSqlcommand += "      (case when charindex('-', replicate('0', 13 - len(TranSeqNo)) + rtrim(ltrim(str(TranSeqNo, 13)))) = 0 then bankcode ";
                        lcSqlcommand += "       else Replicate(' ', 10 - Len(bankcode)) + bankcode end) ";
                        lcSqlcommand += "     = :tmpbankcode";
                        lcSqlcommand += " and ";
                        // The narrower query also requires the BankClearedDate key to equal the
                        // TranSeqNo key. Each side is prefixed with a zero-padded GeneralTranseqno
                        // when its text contains '-'.
                        lcSqlcommand += " case when charindex('-', replicate('0', 13 - len(BankClearedDate)) + rtrim(ltrim(str(BankClearedDate, 13)))) = 0 ";
                        lcSqlcommand += " then BankClearedDate else Replicate('0', 25-Len(RTRIM(LTRIM(Str(GeneralTranseqno))))) + RTRIM(LTRIM(Str(GeneralTranseqno)))+RTRIM(LTRIM(Str(BankClearedDate))) end ";
                        lcSqlcommand += " =";
                        lcSqlcommand += " case when charindex('-', replicate('0', 13 - len(TranSeqNo)) + rtrim(ltrim(str(TranSeqNo, 13)))) = 0 then TranSeqNo else Replicate('0', 25-Len(RTRIM(LTRIM(Str(generaltranseqno))))) + RTRIM(LTRIM(Str(generaltranseqno)))+RTRIM(LTRIM(Str(TranSeqNo))) end";
                        lcSqlcommand += " then adjamount else 0 end) as bankreconqty ";
                        lcSqlcommand += " from  (select * from tcolgeneral where [dbo].chartoint([dbo].strright(yearmonth,'2')) in (" + loLdcommon.gnFinancialyear + "))x where isnull(x.bankflag,'') in ('C','BC') ";
                        loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                        loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                        loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter(":tmpfirmnumber", loLdcommon.gcFirmnumber));
                        loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter(":tmpbankcode", tcBankcode));
                        int lnd = loLdcommon.moDataadapter.Fill(loDatatable);
                        if (loDatatable.Rows.Count != 0)
                        {
                            // Both branches return false after the rollback and differ only in the
                            // message. The "using Utility" text appears only when the narrower sum
                            // is also nonzero.
                            if (Convert.ToDouble(loDatatable.Rows[0]["bankreconqty"]) != 0)
                            {
                                loLdcommon.gcErrormessage = "Reconciled Qty : " + lnBankreconqty + " using Utility. [ " + Convert.ToString(loDatatable.Rows[0]["bankclearedate"]);

                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                return false;
                            }
                        }

                        // With the example sum of 1200, the message reads "Reconciled Qty : 1200".
                        loLdcommon.gcErrormessage = "Reconciled Qty : " + lnBankreconqty;

                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return false;
                    }
                }

                // Commits only if at least one row was queued from either XML table.
                if (llupdate == true)
                {
                    loOracletran.Commit();
                }


                llResult = true;
            }
            catch (Exception oLastEx)
            {
                // Extracts the line number from the stack trace text. lnCC stays 0 when the trace
                // has no ":line n" part, for example without debug symbols.
                lnCC = 0;
                if (Regex.IsMatch(oLastEx.StackTrace, @":line \d+"))
                {
                    if (Regex.Match(oLastEx.StackTrace, @":line \d+").Index > 0)
                    {
                        lnCC = Convert.ToInt32(Regex.Match(oLastEx.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }
                loLdcommon.gcErrormessage = "Error Description : " + oLastEx.Message + Environment.NewLine + "CallStack :" + MethodBase.GetCurrentMethod().Name + "Line Number:" + lnCC;
                // Rolls back only if a transaction was started and still references a connection,
                // so a transaction that has already completed is skipped.
                if (loOracletran != null)
                {
                    if (loOracletran.Connection != null)
                        loOracletran.Rollback();
                }
                // Closes the connection as every other failure exit does, so the caller must
                // reopen it.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // lcSqlcommand holds only the last SELECT text built, or is empty if the failure
                // came earlier. The UPDATE statements are not part of this log entry.
                loLdcommon.WriteToErrorLog("Bankreco  : " + MethodBase.GetCurrentMethod().Name, oLastEx.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlcommand);
                llResult = false;
            }
            // Reached by the success path and by the catch block; every validation failure returns
            // earlier.
            return llResult;
            #endregion
        }

    }
}
