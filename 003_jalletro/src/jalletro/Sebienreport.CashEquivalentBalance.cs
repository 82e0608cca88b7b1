/*
 * Builds a four-branch Oracle UNION query over money rows for one firm, joins each row to that
 * firm's latest factfin balance in the 100 days up to the transaction date, and returns the result
 * as a DataTable. The connection, firm number, financial year, error message and data adapter all
 * live on the loLdcommon object passed in, which is shared state with the caller. Every failure
 * path sets gcErrormessage and returns null, so callers must test for null and then read the
 * message.
 */
using System; 
using System.Data; 
using System.Windows.Forms; 
using System.Text.RegularExpressions; 
using System.Reflection; 
using Oracle.ManagedDataAccess.Client;

namespace jalletro
{
	/// <summary>
	/// Sebienreport
	/// </summary>
	public partial class Sebienreport
	{
		public DataTable Cashequivalentbalance(Ldcommon.ldclasslibrary loLdcommon, DateTime tdTransactiondate, DateTime tdMarketdate,
			int tnIncludemarginaccount, int tnIncludecustodian)
		{
            // Declared outside the try so the catch block can log whatever SQL text had been built
            // when the exception occurred.
            string lcScripttext = String.Empty;
            DataTable loDatatable = new DataTable();
			
			try 
			{
                // verify that the database connection is open before continuing
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // The connection is not open here, so nothing is closed before returning null.
                    loLdcommon.gcErrormessage = "NODB_CONN";
                    return null;
                }

				// This is true only for a 32-bit process on a 64-bit OS, so a 32-bit process on a
				// 32-bit OS continues.
				if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
				{
					// a 32 bit process running on a 64 bit OS is not supported
					loLdcommon.gcErrormessage = "INSIGHT_32_BIT";
					if (loLdcommon.gcConn.State == ConnectionState.Open)
					{
						// Closing here means any later call on the same loLdcommon stops at the
						// NODB_CONN check until the connection is reopened.
						loLdcommon.gcConn.Close();
					}
					return null;
				}

				DateTime ldTransactiondate = tdTransactiondate;
				// The yyyyMMdd text is always eight digits and at most 99991231, so it fits in an
				// int. It is turned back into text when concatenated into the to_date calls below.
				int lnTransactiondate = Convert.ToInt32(ldTransactiondate.ToString("yyyyMMdd"));

				lcScripttext = string.Empty;
				// For each master, the join takes factfin rows whose fin_date equals the latest
				// tran_date in the window and whose fin_year is the latest year in the same
				// window. The window runs from more than 100 days before the transaction date
				// (Oracle date minus a number subtracts days) up to and including that date.
				// Because it is a LEFT JOIN, money rows with no match are kept with a null
				// acctbal.
				lcScripttext += "SELECT a.*, aacct, b.acctbal, prop_date ";
				lcScripttext += "FROM money a LEFT JOIN factfin b "; 
				lcScripttext += " ON (a.master = b.master  ";
				lcScripttext += " AND fin_date = (SELECT MAX(tran_date)  ";
				lcScripttext += " FROM factfin where master=b.master  ";
				lcScripttext += " AND tran_date > to_date('" + lnTransactiondate + "','yyyyMMdd')-100  ";
				lcScripttext += " AND tran_date <= to_date('" + lnTransactiondate + "','yyyyMMdd'))  ";
				lcScripttext += " and fin_year = (SELECT MAX(fin_year) ";
				lcScripttext += " FROM factfin where master=b.master  ";
				lcScripttext += " AND tran_date > to_date('" + lnTransactiondate + "','yyyyMMdd')-100 ";
				lcScripttext += " AND tran_date <= to_date('" + lnTransactiondate + "','yyyyMMdd')))  ";
				// The three branches are grouped, so the date, year, account, restricted and firm
				// filters below apply to all of them. The third branch covers MAC credits of at
				// most 5000 with a blank bankrec.
				lcScripttext += " WHERE  ((a.tamt<0 AND a.tdesc != 'BILL PAYMENT' AND a.account = 'CHQ' )  ";
				lcScripttext += " OR (((a.tamt>0 or a.tamt=0)  ";
				lcScripttext += " AND (a.tdesc like 'RET%' OR a.tdesc = 'BILL PAYMENT' OR a.tdesc = 'CUSTODIAN FEE' OR a.tdesc ='CORRECTION TO AF'))  ";
				lcScripttext += " AND (a.account = 'CHQ' OR a.account = 'SAV'))  ";
				lcScripttext += " OR (a.tamt>0 AND (a.tdesc like 'RET%' OR a.tdesc = 'BILL PAYMENT' OR a.tdesc = 'CUSTODIAN FEE' OR a.tdesc = 'CORRECTION TO AF')  ";
				lcScripttext += " AND a.account = 'MAC' AND a.bankrec=' ' AND a.tamt < 5001))  ";
				// Uses <= so rows dated on the transaction day itself are included.
				lcScripttext += " AND a.tran_date <= to_date('" + tdTransactiondate.ToString("yyyyMMdd") + "','yyyyMMdd')  ";
				// Rows whose fin_year is null pass regardless of the configured financial year.
				lcScripttext += " AND (a.fin_year IS NULL OR a.fin_year = '" + loLdcommon.gnFinancialyear + "') ";
				lcScripttext += " AND (a.account='CHQ' OR a.account='SAV'  ";
				lcScripttext += " OR (a.account='MAC' AND " + tnIncludemarginaccount + " = 1) OR a.name='CUSTODIAN' AND a.master!=:firmnumber) ";
				// When the margin flag is 1 this test passes for any account, and when it is 0 it
				// passes only for CHQ or SAV.
				lcScripttext += " AND (a.account='CHQ' OR a.account='SAV' OR " + tnIncludemarginaccount + " = 1  ";
				lcScripttext += " OR " + tnIncludemarginaccount + " = 0 AND a.account IN ( 'CHQ' , 'SAV' )) ";
				lcScripttext += " AND (a.restricted=' ' OR a.restricted IS NULL)";
				lcScripttext += " AND a.master=:firmnumber ";
				// UNION, not UNION ALL, drops identical rows, so a row matched by more than one
				// branch appears only once.
				lcScripttext += " UNION ";
				lcScripttext += "SELECT a.*, aacct, b.acctbal, prop_date ";
				lcScripttext += "FROM money a LEFT JOIN factfin b  ";
				lcScripttext += " ON (a.master = b.master  AND fin_date = (SELECT MAX(tran_date) ";
				lcScripttext += " FROM factfin where master=b.master AND tran_date > to_date('" + lnTransactiondate + "','yyyyMMdd')-100  ";
				lcScripttext += " AND tran_date <= to_date('" + lnTransactiondate + "','yyyyMMdd'))  ";
				lcScripttext += " and fin_year = (SELECT MAX(fin_year) FROM factfin where master=b.master AND tran_date > to_date('" + lnTransactiondate + "','yyyyMMdd')-100  ";
				lcScripttext += " AND tran_date <= to_date('" + lnTransactiondate + "','yyyyMMdd')))  ";
				lcScripttext += " WHERE ((a.tamt>0 OR a.tamt=0) AND a.tdesc like 'RET%'AND (a.account='MAC')  AND a.master=:firmnumber ";
				lcScripttext += " AND (a.restricted=' ' OR a.restricted IS NULL)";
                // With the custodian flag at 1, the firm must be a SOLICIT account whose loan_date
                // is after the transaction date. With the flag at 0 this test passes and the NOT
                // IN test below applies instead.
                lcScripttext += " AND (" + tnIncludecustodian + " = 0 OR (a.master in ";
                lcScripttext += " (select account_number ";
                lcScripttext += " from accountrel ";
                lcScripttext += " where contract_type = 'SOLICIT') ";
                lcScripttext += " AND loan_date > to_date('" + tdTransactiondate.ToString("yyyyMMdd") + "','yyyyMMdd'))) ";
                // With the flag at 0, the firm is excluded if it has a NONSEGREGATEDFEE CASH or
                // LOAN link with an INIT code that is active at the transaction date.
                lcScripttext += " AND (" + tnIncludecustodian + " = 1 OR a.master not in";
                lcScripttext += " (select distinct b.account_number";
                lcScripttext += " from accountrelacct a";
                lcScripttext += " left join accountrel b";
                lcScripttext += " on b.account_number = a.account_number";
                lcScripttext += " and b.account_code = a.account_code";
                lcScripttext += " where a.account_classification = 'NONSEGREGATEDFEE'";
                lcScripttext += " and account_balance_type in('CASH','LOAN')";
                lcScripttext += " and persistent_date <= to_date('" + tdTransactiondate.ToString("yyyyMMdd")  + "','yyyyMMdd')";
                // A link counts as active when it was set on or before the date and was removed
                // after it, was never removed, or is locked. trunc drops the time of day, so a
                // removal on the date itself ends the link.
                lcScripttext += " and (trunc(remove_date) > to_date('" + tdTransactiondate.ToString("yyyyMMdd") + "','yyyyMMdd') ";
                lcScripttext += " OR remove_date is null ";
                lcScripttext += " OR is_locked = 'Y')";
                lcScripttext += " AND account_code like '%INIT'";
                lcScripttext += ")";
                lcScripttext += ")";
                lcScripttext += ")";
                lcScripttext += " UNION";
                // The third branch applies only when the custodian flag is 1 and the firm has a
                // SOLICIT relationship whose end_date is after the date or null.
                lcScripttext += " SELECT a.*, aacct, b.acctbal, prop_date ";

                lcScripttext += " FROM money a LEFT JOIN factfin b  ";
                lcScripttext += " ON (a.master = b.master  AND fin_date = (SELECT MAX(tran_date) ";
                lcScripttext += " FROM factfin where master=b.master AND tran_date > to_date('" + lnTransactiondate + "','yyyyMMdd')-100  ";
                lcScripttext += " AND tran_date <= to_date('" + lnTransactiondate + "','yyyyMMdd'))  ";
                lcScripttext += " AND fin_year = (SELECT MAX(fin_year) ";
                // This fin_year subquery has no date window, so it picks the firm's latest year
                // overall. If that year differs from the year of the windowed row, acctbal comes
                // back null.
                lcScripttext += " FROM factfin where master=b.master)) ";
                lcScripttext += " WHERE ((a.tamt>0 OR a.tamt=0) AND a.tdesc like 'RET%'AND (a.account='MAC')  AND a.master=:firmnumber ";
                lcScripttext += " AND (a.restricted=' ' OR a.restricted IS NULL)";
                lcScripttext += " AND " + tnIncludecustodian + " = 1 ";
                lcScripttext += " AND a.master in ";
                lcScripttext += " (select account_number ";
                lcScripttext += " from accountrel ";
                lcScripttext += " where contract_type = 'SOLICIT' ";
                lcScripttext += " and (trunc(end_date) > to_date('" + tdTransactiondate.ToString("yyyyMMdd") + "','yyyyMMdd') or end_date is null))";
                lcScripttext += ")";

                lcScripttext += " UNION";
                // The fourth branch is not gated by either flag. It adds non-negative RET% rows on
                // CHQ or SAV unless the firm has an active CUSTODIAN cash INIT link of class
                // SOLICIT.
                lcScripttext += " SELECT a.*, aacct, b.acctbal, prop_date ";

                lcScripttext += " FROM money a LEFT JOIN factfin b  ";
                lcScripttext += " ON (a.master = b.master  AND fin_date = (SELECT MAX(tran_date) ";
                lcScripttext += " FROM factfin where master=b.master AND tran_date > to_date('" + lnTransactiondate + "','yyyyMMdd')-100  ";
                lcScripttext += " AND tran_date <= to_date('" + lnTransactiondate + "','yyyyMMdd'))  ";
                lcScripttext += " AND fin_year = (SELECT MAX(fin_year) ";
                lcScripttext += " FROM factfin where master=b.master AND tran_date > to_date('" + lnTransactiondate + "','yyyyMMdd')-100  ";
                lcScripttext += " AND tran_date <= to_date('" + lnTransactiondate + "','yyyyMMdd')))  ";
                lcScripttext += " WHERE ((a.tamt>0 OR a.tamt=0) AND a.tdesc like 'RET%'AND (a.account='CHQ' OR a.account='SAV')  AND a.master=:firmnumber ";
                lcScripttext += " AND (a.restricted=' ' OR a.restricted IS NULL)";
                lcScripttext += " AND a.master not in";
                lcScripttext += " (select account_number from";
                lcScripttext += " ( select b.account_number, b.account_code, custodian_class";
                lcScripttext += " from accountrelacct a";
                lcScripttext += " left join accountrel b";
                lcScripttext += " on b.account_number = a.account_number";
                lcScripttext += " and b.account_code = a.account_code";
                lcScripttext += " where a.account_classification = 'CUSTODIAN'";
                lcScripttext += " and account_balance_type = 'CASH'";
                lcScripttext += " and persistent_date <= to_date('" + tdTransactiondate.ToString("yyyyMMdd") + "','yyyyMMdd')";
                lcScripttext += " and (trunc(remove_date) > to_date('" + tdTransactiondate.ToString("yyyyMMdd") + "','yyyyMMdd') ";
                lcScripttext += " OR remove_date is null ";
                lcScripttext += " OR is_locked = 'Y')";
                lcScripttext += " AND account_code like '%INIT'";
                lcScripttext += " AND custodian_class = 'SOLICIT')))";

                // End of query
                loLdcommon.moDataadapter = new OracleDataAdapter(lcScripttext, loLdcommon.gcConn);
                // Oracle binds parameters by position by default, so without this setting each
                // occurrence of :firmnumber would need its own parameter.
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
				// The connection is already open, so Fill leaves it open after reading.
				loLdcommon.moDataadapter.Fill(loDatatable);
				return loDatatable;
			}
			catch (System.Exception loException)
			{
				// Stays empty when the trace does not mention jalletro.dll or mentions it only at
				// position zero.
				string lcErrorlocation = string.Empty;
				
				// Index > 0 excludes a match at the very start of the trace. The location text
				// begins 6 characters past where jalletro.dll starts.
				if (Regex.IsMatch(loException.StackTrace,@"\bjalletro\.dll\b"))
				{
					if (Regex.Match(loException.StackTrace,@"\bjalletro\.dll\b").Index > 0)
					{
						// Takes everything from that offset to the end of the trace, so the
						// location can span several frames.
						lcErrorlocation = Convert.ToString(loException.StackTrace.Substring(loException.StackTrace.IndexOf("jalletro.dll", 0) + 6));
					}
				}

                // Reflection supplies the method name, so the message keeps matching if the method
                // is renamed.
                loLdcommon.gcErrormessage = @"Error: " + loException.Message + Environment.NewLine + @"Method: " + MethodBase.GetCurrentMethod().Name + @" in Sebienreport.dll at " + lcErrorlocation;
				// The SQL text is logged along with the trace and firm number, so the exact
				// failing query can be inspected; the fixed string passes through unchanged.
				loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, loException.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "7.6.6.6", lcScripttext);

				// close the database if its open
				if (loLdcommon.gcConn.State == ConnectionState.Open)
				{
					// Closing here means the next call on this loLdcommon returns NODB_CONN unless
					// the connection is reopened.
					loLdcommon.gcConn.Close();
				}
				// Null here is the same as on the early exits, so only gcErrormessage tells the
				// cases apart.
				return null;
			}
		}	
	}
}
