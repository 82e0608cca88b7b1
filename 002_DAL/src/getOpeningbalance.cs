/*
 * Computes an opening balance for a firm's CAPITAL segment as one or two netvalue rows read from
 * Oracle. With a non-empty tcMainstring, it unions the signed settlement net position total with
 * the signed total of manual contract vouchers since 1 April of the financial year. Otherwise it
 * returns one settlement total since that date, leaving out certain trtypes. The SQL text and its
 * named bind parameters are built side by side, with AddBindValue keeping one value per name, and
 * the command then runs through an adapter stored on the shared ldclasslibrary object. That object
 * also supplies the connection, firm number and financial year, and it carries the outcome text;
 * every path past the first check closes the connection.
 */
#region Using Directives

using System;
using System.Linq;
using System.Data;
using System.Reflection;

using Oracle.ManagedDataAccess.Client;
using System.Data.SqlClient;
using System.Data.Odbc;


using Ldcommon;

#endregion Using Directives

namespace DAL
{
    public class getOpeningbalance : DalDispose
    {
        /// <summary>
        /// Returns one table of "netvalue" rows, or null when the shared connection is not open, a
        /// 32-bit process runs on a 64-bit OS, or any step throws. The reason for a null return is
        /// left in gcErrormessage.
        /// </summary>
        public System.Data.DataTable getOpeningBalances(int tnAngleselection, int tnDatasessionid, string tcDbfalias,
           string tcMainstring, string tcSubstring,
           string tcBackend, string tcBranchcode, string tcExchangecode, string tcProductCode, ldclasslibrary loldclasslibrary)
        {
            #region Declare Variables
            // lcStart collects the whole SQL text and starts empty, so either branch can append to
            // it.
            string lcStart = string.Empty;
            string lcPvr = string.Empty;
            #endregion

            try
            {
                System.Data.DataTable ldtbl = new DataTable();

                // This method never opens the connection itself, so the caller must open gcConn
                // before every call.
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "ORCA DataBase doesn't connected. Please Try Again..."; return null;
                }

                // A 32-bit process on a 64-bit OS is refused, and the connection is closed before
                // returning.
                if (Environment.Is64BitOperatingSystem && (!Environment.Is64BitProcess))
                {
                    loldclasslibrary.gcErrormessage = "Proccessor Platform and Application Platform are  Different"; if (loldclasslibrary.gcConn.State == ConnectionState.Open) loldclasslibrary.gcConn.Close();
                    return null;
                }

                // The command collects its parameters while the SQL is built, and it receives its
                // text and connection only after both branches finish.
                OracleCommand loCommand = new OracleCommand();
                // With BindByName, one parameter serves every occurrence of a name such as
                // :firmnumber. Positional binding would need a separate parameter for each
                // occurrence, in order.
                loCommand.BindByName = true;

                // Only the empty string fails this test, so a null tcMainstring also builds the
                // two-part union.
                if (tcMainstring != "")
                {
                    // An aggregate with no GROUP BY always yields one row, and nvl turns an empty
                    // sum into 0. 'R' rows add and all others subtract.
                    lcStart = "select nvl(sum(decode(vreceivepayind,'R',netvalue,-netvalue)),0) netvalue ";
                    lcStart += " from ";
                    lcStart += " msajag.settl_net_position ";
                    lcStart += " where ";
                    lcStart += " vmarketsegmentcode = 'CAPITAL' and ";
                    lcStart += " vsegmentcode = :exchangecode and ";
                    // Each value is bound right after its placeholder first appears; with name
                    // binding, the order of the Add calls does not matter.
                    AddBindValue(loCommand, "exchangecode", tcExchangecode);
                    lcStart += " vfirmcode = :firmnumber ";
                    AddBindValue(loCommand, "firmnumber", loldclasslibrary.gcFirmnumber);
                    if (!string.IsNullOrWhiteSpace(tcBranchcode))
                    {
                        // Client codes must start with the firm number followed by the branch
                        // padded to four. For firm "12" and branch "7", the prefix is "127" plus
                        // three spaces, six characters long.
                        lcStart += " and Substr(VClientCode,1,Length(:firmnumber)+Length(:branchcode)) = :firmnumber || :branchcode ";
                        AddBindValue(loCommand, "branchcode", tcBranchcode.PadRight(4, ' '));
                    }
                    // UNION ALL keeps both totals even when they are equal, whereas UNION would
                    // merge them into one row.
                    lcStart += " union all ";
                    // The manual-contract total counts 'D' vouchers as positive and all others as
                    // negative, rounds the sum to a whole number, and falls back to 0 when no rows
                    // match. For vouchers D 150.4 and C 50, the result is 100.
                    lcStart += " select nvl(round(sum(decode(vdebitcredit,'D',vvoucheramount,-vvoucheramount)),0),0) netvalue ";
                    lcStart += " from contractmaster a ";
                    // LIKE '%MAN%' accepts any booking type that contains MAN anywhere in it.
                    lcStart += " where a.BOOKINGTYPE like '%MAN%' and a.vmarketsegmentcode = 'CAPITAL' and ";
                    // This condition ends in "and", so the branch filter (when present) and the
                    // product-code filter must follow it.
                    lcStart += " a.vfirmcode = :firmnumber and ";
                    // '04' plus a four-digit year Y, read as MMYYYY, gives 1 April of Y.
                    lcStart += " a.Months >= to_date('04' || :financialyear,'MMYYYY') and ";
                    // gcFinancialyear needs at least four characters, or Substring throws and the
                    // method returns null.
                    AddBindValue(loCommand, "financialyear", loldclasslibrary.gcFinancialyear.Substring(0, 4));
                    if (!string.IsNullOrWhiteSpace(tcBranchcode))
                    {
                        // This filter also ends in "and", so the product-code condition always
                        // closes the WHERE clause.
                        lcStart += " Substr(a.VClientCode,1,Length(:firmnumber)+Length(:branchcode)) = :firmnumber || :branchcode and ";
                        // AddBindValue ignores a name already bound, so both halves of the union
                        // filter on the same branch value.
                        AddBindValue(loCommand, "branchcode", tcBranchcode.PadRight(4, ' '));
                    }
                    // The substring starts at the last character of the trimmed code, so only that
                    // one character is compared. For example, "ABCX" yields "X".
                    lcStart += " Substr(TRIM(a.VClientProductCode),Length(trim(a.VClientProductCode)),Length(:productcode)) = :productcode ";
                    // A null tcProductCode is bound as DBNull, so Length(:productcode) is null and
                    // the comparison is never true. The second row then sums nothing and becomes
                    // 0.
                    AddBindValue(loCommand, "productcode", tcProductCode);
                }
                else
                {
                    // Rows with trtype 100, 101 or 107 add nothing, and the rest are signed by
                    // vreceivepayind.
                    lcStart += " select nvl(sum(decode(metable.trtype,'100',0,'101',0,'107',0,decode(metable.vreceivepayind,'R',metable.netvalue,-(metable.netvalue)))),0)  netvalue";
                    lcStart += " from msajag.settl_net_position metable where metable.vmarketsegmentcode = 'CAPITAL' and ";
                    // Here the financial-year lower bound applies to settlement rows, whereas the
                    // settlement half of the union has no date bound.
                    lcStart += " metable.vfirmcode = :firmnumber and METABLE.Months >= to_date('04' || :financialyear,'MMYYYY') ";
                    AddBindValue(loCommand, "firmnumber", loldclasslibrary.gcFirmnumber);
                    AddBindValue(loCommand, "financialyear", loldclasslibrary.gcFinancialyear.Substring(0, 4));
                    // Here the exchange code is matched against the trailing character of
                    // VClientProductCode, not against vsegmentcode as in the union.
                    if (tcBranchcode != string.Empty && tcExchangecode != string.Empty)
                    {
                        lcStart += " and substr(metable.VClientCode,1,length(:firmnumber)+length(:branchcode)) = :firmnumber || :branchcode and  substr(TRIM(metable.VClientProductCode),length(trim(metable.VClientProductCode)),length(:exchangecode)) = :exchangecode ";
                        AddBindValue(loCommand, "branchcode", tcBranchcode.PadRight(4, ' '));
                        AddBindValue(loCommand, "exchangecode", tcExchangecode);
                    }
                    // The three tests below are mutually exclusive. When both codes are empty,
                    // none of them fires, and the total covers the whole firm since the year
                    // start.
                    if (tcBranchcode != string.Empty && tcExchangecode == string.Empty)
                    {
                        lcStart += " and substr(metable.VClientCode,1,length(:firmnumber)+length(:branchcode)) = :firmnumber || :branchcode ";
                        AddBindValue(loCommand, "branchcode", tcBranchcode.PadRight(4, ' '));
                    }
                    if (tcBranchcode == string.Empty && tcExchangecode != string.Empty)
                    {
                        lcStart += " and substr(TRIM(metable.VClientProductCode),length(trim(metable.VClientProductCode)),length(:exchangecode)) = :exchangecode ";
                        AddBindValue(loCommand, "exchangecode", tcExchangecode);
                    }
                    lcStart += "";
                }
                // The finished text and the shared connection are attached only now, after every
                // bind value has been added.
                loCommand.CommandText = lcStart;
                loCommand.Connection = loldclasslibrary.gcConn;
                // The adapter is stored in moDataadapter on the shared object, replacing the one
                // left there by any earlier call.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                // Both branches select aggregates without GROUP BY, so the table gets two rows for
                // the union and one otherwise.
                int filled = loldclasslibrary.moDataadapter.Fill(ldtbl);

                // On success this field holds a row count, so callers must tell success from
                // failure by the null return, not by this text.
                loldclasslibrary.gcErrormessage = "Total No of Records : " + ldtbl.Rows.Count.ToString();

                // Because of this close, every successful call also leaves gcConn closed.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open) loldclasslibrary.gcConn.Close();
                return ldtbl;
            }
            catch (Exception loerror)
            {
                #region Catch
                int lnLineno = 0;

                // lnLineno stays 0 unless the trace ends in ":line N", which only happens when
                // line information is available.
                if (System.Text.RegularExpressions.Regex.IsMatch(loerror.StackTrace, @":line ([0-9]+)$"))
                {
                    // A match at index 0 would mean the trace itself starts with ":line", so this
                    // test passes for any real match.
                    if (Convert.ToDouble(System.Text.RegularExpressions.Regex.Match(loerror.StackTrace, @":line ([0-9]+)$").Index) > 0)
                    {
                        lnLineno = Convert.ToInt32(loerror.StackTrace.Substring(loerror.StackTrace.IndexOf(":line ", 0) + 6));
                    }
                }

                // The method name comes from reflection, so the message reads getOpeningBalances
                // followed by the extracted line number, or 0.
                loldclasslibrary.gcErrormessage = "Error in Name : " + loerror.Message + System.Environment.NewLine +
                                        "Error in Path :  " + MethodBase.GetCurrentMethod().Name + " Error on Line : " + lnLineno.ToString();
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                // The log entry is tagged getOpeningBalances and joins the user id and login IP
                // address into one field.
                loldclasslibrary.WriteToErrorLog("getOpeningBalances", loerror.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, "");

                return null;
                #endregion
            }
        }

        /// <summary>
        /// The first value bound for a name wins and later calls are ignored. A null value is sent
        /// as DBNull.
        /// </summary>
        private static void AddBindValue(OracleCommand toCommand, string tcName, object toValue)
        {
            // Contains looks the parameter up by name, which is why a repeated name is a no-op.
            if (!toCommand.Parameters.Contains(tcName))
                toCommand.Parameters.Add(tcName, toValue ?? DBNull.Value);
        }
    }
}
