/*
 * Reads a spreadsheet saved as XML and looks up per-portfolio totals with an Oracle query. It then
 * hands out each spreadsheet row's portion until that portfolio's principal is used up. The method
 * checks process bitness and the shared open connection on the common library object, loads and
 * sorts the XML rows, and builds and runs a statement into a result table keyed by c_bid. It then
 * walks the sorted rows group by group. Status and errors go to gcErrormessage, and once the
 * connection has been found open it is closed before returning.
 */
namespace beneficiarytoclient
{
	using System;
	using System.Data;
	using System.IO;
	using System.Linq;
	using Microsoft.VisualBasic;
	using Oracle.ManagedDataAccess.Client;
	using System.Data.OleDb;
	using System.Data.SqlClient;
	using System.Reflection;
	using System.Text.RegularExpressions;
	public partial class bentoclient
	{
		/// <summary>
		/// Returns the reworked spreadsheet table, not the query result, or null on any failure
		/// with the reason in gcErrormessage. A non-zero tnAdditionalpercentage is written into the
		/// statement's portfolio list, and tnReverseTransfer picks one of the two
		/// statement-building branches.
		/// </summary>
		public DataTable Bentobensebimtfmovementformula(string tcBentobenxmlfile, Ldcommon.ldclasslibrary loLdcommon, DateTime tdTransactiondate, double tnAdditionalpercentage, int tnReverseTransfer)
		{
			// Only a 32-bit process on a 64-bit system is refused; on a 32-bit system the check is
			// skipped.
			if (System.Environment.Is64BitOperatingSystem)
			{
				if (!System.Environment.Is64BitProcess)
				{
					loLdcommon.gcErrormessage = "14008 - Execution Aborted: This is a 64-bit Install, you need to run in 64-bit mode."; if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open){loLdcommon.gcConn.Close();}
					return null;
				}
			}
			// The caller must open gcConn beforehand; here a closed connection just ends the call.
			if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
			{
				loLdcommon.gcErrormessage = "14008 - Connection with Database closed.";
				return null;
			}
			DataTable loResult = new DataTable();
			DataTable loSpreadsheet = new DataTable();
			string lcSelstmt = string.Empty;
			int lnRow;
			try
			{
				if ((string.IsNullOrEmpty(tcBentobenxmlfile)))
				{
					loLdcommon.gcErrormessage = "1690441 - Missing Parameter: File or File path"; if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open){loLdcommon.gcConn.Close();}
					return null;
				}
				if (System.IO.File.Exists(tcBentobenxmlfile) == false)
				{
					loLdcommon.gcErrormessage = "1690520 - File not found: " + tcBentobenxmlfile + ".  Please ensure the attachment exists and file path is correct."; if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open){loLdcommon.gcConn.Close();}
					return null;
				}
				// ReadXml infers the columns from the file. The code below needs c_bid, priority,
				// share_price, portion, available_balance, n_portion, n_bportion and order_no, and
				// a missing one raises an exception that the catch block handles.
				XmlReadMode loReadresult = loSpreadsheet.ReadXml(tcBentobenxmlfile);
				// Sorting keeps rows that share a c_bid next to each other. The loop further down
				// spots a new group by comparing with the previous row, so interleaved rows would
				// reset the running total partway through a portfolio.
				loSpreadsheet.DefaultView.Sort = "c_BID ASC";
				loSpreadsheet = loSpreadsheet.DefaultView.ToTable();
				for (lnRow = 0; lnRow<=loSpreadsheet.Rows.Count - 1; lnRow++)
				{
					// Rows that are never reallocated keep this zero in the returned table.
					loSpreadsheet.Rows[lnRow]["n_portion"] = 0;
				}
				if (tnReverseTransfer == 0)
				{
					// Both branches build exactly the same statement text.
					lcSelstmt = @"select portfolio as c_bid,
       portfolio_desc as g_bendesc,
       ssn as c_bensn,
       transaction_amt as n_portion,
       transaction_amt as n_bportion,
       current_dt as n_principal
  from (select clm.NSA_SSN as ssn,
               clm.ClientPortfolioSK as PortfolioSK,
               cp.ClientPortfolioId as Portfolio,
               cp.ClientPortfolioName as Portfolio_Desc,
               coalesce(sum(m.Amount), 0) as transaction_amt,
               coalesce(sum(m.CurrentPrincipal), 0) as current_dt
          from bi_stg_dim.dim_claim clm
          left outer join bi_stg_fact.FactCashFlowActivity m
            on m.ClaimSK = clm.ClaimSK
          left outer join bi_stg_dim.dim_sourcetransaction t
            on t.SourceTransactionSK = m.SourceTransactionSK
          left outer join bi_stg_fact.DimClientPortfolio cp
            on cp.ClientPortfolioSK = m.ClientPortfolioSK
          left outer join bi_stg_dim.DimFund df
            on df.FundSK = m.Fundsk
         where df.FundID = ('FAF')
           and (t.sourcetransactiontypedesc = 'FUND FROM'  or t.sourcetransactiontypedesc = 'OUTGOING MANAGEMENT FEE')
           and m.cashflowtransactiondateSK <= to_number(to_char(sysdate,'YYYYMMDD'))
         group by clm.NSA_SSN, clm.ClientPortfolioSK, cp.ClientPortfolioId, cp.ClientPortfolioName
        having coalesce(sum(m.Amount), 0) != 0)";
					// A zero adds a neutral 1=1 condition. Any other value is turned into its
					// default string form and placed inside the in list.
					if (tnAdditionalpercentage == 0)
					{
						lcSelstmt = lcSelstmt + " and (1=1 ";
					}
					else
					{
						lcSelstmt = lcSelstmt + " and (portfolio in ( " + tnAdditionalpercentage + ") ";
					}
					lcSelstmt = lcSelstmt + " or current_dt <> 0) order by portion asc";
					lcSelstmt = lcSelstmt + " SELECT e.empl_ssn c_bensn, e.empl_first_name cfname,e.empl_last_name clname, e.empl_addr1 c_addr1, e.empl_addr2 c_addr2, e.empl_city g_city, e.empl_state c_state, e.empl_zip_code c_zip FROM nf_ben n , nf_employee e WHERE n.firm = e.firm AND n.firm = :firm AND n.ben_stat = 0 AND n.ben_del = 0 AND n.ben_order = 1 AND n.ben_ssn = e.empl_ssn ";
					// The date is written into the text in dd-MM-yyyy form to match the to_date
					// mask. Only the calendar day is compared, because trunc drops the time.
					lcSelstmt = lcSelstmt + " AND trunc(n.last_change_date) = to_date('" + tdTransactiondate.ToString("dd-MM-yyyy") + "','dd-MM-yyyy')";
					lcSelstmt = lcSelstmt + " AND n.last_changed_by = 'RICOH'";
					lcSelstmt = lcSelstmt + " AND e.empl_stat = 0 AND e.empl_del = 0 ";
					lcSelstmt = lcSelstmt + " ORDER BY c_bid, lname, fname";
				}
				else
				{
					lcSelstmt = @"select portfolio as c_bid,
       portfolio_desc as g_bendesc,
       ssn as c_bensn,
       transaction_amt as n_portion,
       transaction_amt as n_bportion,
       current_dt as n_principal
  from (select clm.NSA_SSN as ssn,
               clm.ClientPortfolioSK as PortfolioSK,
               cp.ClientPortfolioId as Portfolio,
               cp.ClientPortfolioName as Portfolio_Desc,
               coalesce(sum(m.Amount), 0) as transaction_amt,
               coalesce(sum(m.CurrentPrincipal), 0) as current_dt
          from bi_stg_dim.dim_claim clm
          left outer join bi_stg_fact.FactCashFlowActivity m
            on m.ClaimSK = clm.ClaimSK
          left outer join bi_stg_dim.dim_sourcetransaction t
            on t.SourceTransactionSK = m.SourceTransactionSK
          left outer join bi_stg_fact.DimClientPortfolio cp
            on cp.ClientPortfolioSK = m.ClientPortfolioSK
          left outer join bi_stg_dim.DimFund df
            on df.FundSK = m.Fundsk
         where df.FundID = ('FAF')
           and (t.sourcetransactiontypedesc = 'FUND FROM'  or t.sourcetransactiontypedesc = 'OUTGOING MANAGEMENT FEE')
           and m.cashflowtransactiondateSK <= to_number(to_char(sysdate,'YYYYMMDD'))
         group by clm.NSA_SSN, clm.ClientPortfolioSK, cp.ClientPortfolioId, cp.ClientPortfolioName
        having coalesce(sum(m.Amount), 0) != 0)";
					if (tnAdditionalpercentage == 0)
					{
						lcSelstmt = lcSelstmt + " and (1=1 ";
					}
					else
					{
						lcSelstmt = lcSelstmt + " and (portfolio in ( " + tnAdditionalpercentage + ") ";
					}
					lcSelstmt = lcSelstmt + " or current_dt <> 0) order by portion asc";
					lcSelstmt = lcSelstmt + " SELECT e.empl_ssn c_bensn, e.empl_first_name cfname,e.empl_last_name clname, e.empl_addr1 c_addr1, e.empl_addr2 c_addr2, e.empl_city g_city, e.empl_state c_state, e.empl_zip_code c_zip FROM nf_ben n , nf_employee e WHERE n.firm = e.firm AND n.firm = :firm AND n.ben_stat = 0 AND n.ben_del = 0 AND n.ben_order = 1 AND n.ben_ssn = e.empl_ssn ";
					lcSelstmt = lcSelstmt + " AND trunc(n.last_change_date) = to_date('" + tdTransactiondate.ToString("dd-MM-yyyy") + "','dd-MM-yyyy')";
					lcSelstmt = lcSelstmt + " AND n.last_changed_by = 'RICOH'";
					lcSelstmt = lcSelstmt + " AND e.empl_stat = 0 AND e.empl_del = 0 ";
					lcSelstmt = lcSelstmt + " ORDER BY c_bid, lname, fname";
				}
				// The adapter is kept on the shared object, and the :firm placeholder is bound
				// from gcFirmnumber.
				loLdcommon.moDataadapter = new OracleDataAdapter(lcSelstmt, loLdcommon.gcConn);
				loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("firm", loLdcommon.gcFirmnumber));
				loLdcommon.moDataadapter.Fill(loResult);
				// The key makes Rows.Find possible. Setting it throws if c_bid values repeat or
				// are null, and that exception ends in the catch block.
				loResult.PrimaryKey = new DataColumn[] {loResult.Columns["c_bid"]};
				string lcLastbid = string.Empty;
				DataRow loRow = null;
				double lnLastportion = 0;
				// lnLastportion holds the running total of share_price already handed out in the
				// current c_bid group, checked against n_principal of the matching result row.
				// Groups with no matching row are skipped entirely.
				for (lnRow = 0; lnRow<=loSpreadsheet.Rows.Count - 1; lnRow++)
				{
					if (lcLastbid != System.Convert.ToString(loSpreadsheet.Rows[lnRow]["c_bid"]))
					{
						lcLastbid = System.Convert.ToString(loSpreadsheet.Rows[lnRow]["c_bid"]);
						loRow = loResult.Rows.Find(new object[] {lcLastbid});
						lnLastportion = 0;
					}
					if (loRow != null)
					 {
						if (lnLastportion < System.Convert.ToDouble(loRow["n_principal"]))
						{
							if (System.Convert.ToString(loSpreadsheet.Rows[lnRow]["priority"]) == "Reallocate"){
								if (lnLastportion < System.Convert.ToDouble(loRow["n_principal"]))
								{
									// The whole row fits under the principal. The row takes its
									// full share_price, and n_portion becomes portion minus
									// available_balance.
									if (System.Convert.ToDouble(loSpreadsheet.Rows[lnRow]["share_price"]) + lnLastportion <= System.Convert.ToDouble(loRow["n_principal"]))
									{
										lnLastportion = lnLastportion + System.Convert.ToDouble(loSpreadsheet.Rows[lnRow]["share_price"]);
										loSpreadsheet.Rows[lnRow]["n_portion"] = System.Convert.ToDouble(loSpreadsheet.Rows[lnRow]["portion"]) - System.Convert.ToDouble(loSpreadsheet.Rows[lnRow]["available_balance"]);
										loSpreadsheet.Rows[lnRow]["n_bportion"] = loSpreadsheet.Rows[lnRow]["share_price"];
									}
									else
									{
										// Only part of the row fits, so n_portion becomes the
										// number of units needed to cover the rest. Example:
										// principal 100 and already 60 gives remaining 40; with
										// share_price 60 and portion 10 the unit price is 6, so
										// floor(40/6)+1 = 7. With available_balance 4 the
										// available amount is 6, so n_bportion = round(7*60/6, 2)
										// = 70.
										double lnRemainingamount = System.Convert.ToDouble(loRow["n_principal"]) - lnLastportion;
										if (System.Convert.ToDouble(loSpreadsheet.Rows[lnRow]["share_price"]) > 0)
										{
											double lnAvailableamount = System.Convert.ToDouble(loSpreadsheet.Rows[lnRow]["portion"]) - System.Convert.ToDouble(loSpreadsheet.Rows[lnRow]["available_balance"]);
											loSpreadsheet.Rows[lnRow]["n_portion"] = System.Math.Floor(lnRemainingamount / (System.Convert.ToDouble(loSpreadsheet.Rows[lnRow]["share_price"]) / System.Convert.ToDouble(loSpreadsheet.Rows[lnRow]["portion"]))) + 1;
											loSpreadsheet.Rows[lnRow]["n_bportion"] = System.Math.Round(System.Convert.ToDouble(loSpreadsheet.Rows[lnRow]["n_portion"]) * System.Convert.ToDouble(loSpreadsheet.Rows[lnRow]["share_price"]) / lnAvailableamount,2);
										}
										// Capping the total at the principal makes every later row
										// in this group fail the check at the top, so nothing more
										// is handed out.
										lnLastportion = System.Convert.ToDouble(loRow["n_principal"]);
									}
								}
							}
						}
					}
				}
				// The count reported here is the number of query rows, not spreadsheet rows.
				loLdcommon.gcErrormessage = "Rows: " + loResult.Rows.Count.ToString(); if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open){loLdcommon.gcConn.Close();}
				// The table is re-sorted so that rows come back ordered by order_no within each
				// c_bid.
				loSpreadsheet.DefaultView.Sort = "c_BID ASC, order_no ASC";
				loSpreadsheet = loSpreadsheet.DefaultView.ToTable();
				return loSpreadsheet;
			}
			catch (System.Exception loEx)
			{
				int lnLinenumber = 0;
				// Pulls the first source line number out of the stack trace; it stays 0 when the
				// trace carries no file and line information.
				if (System.Text.RegularExpressions.Regex.IsMatch(loEx.StackTrace, "(\\.cs:line (\\d)+)"))
				{
					if (System.Text.RegularExpressions.Regex.Match(loEx.StackTrace, "(\\.cs:line (\\d)+)").Index > 0) lnLinenumber = System.Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(loEx.StackTrace, "\\.cs:line (\\d+)").Groups[1].Value);
				}
				// The log entry stores the stack trace, the firm, the user and the statement text
				// so that the failing query can be seen.
				loLdcommon.gcErrormessage = "Error: " + loEx.Message + System.Environment.NewLine + "Method: " + MethodBase.GetCurrentMethod().Name +" Line number " + lnLinenumber; loLdcommon.WriteToErrorLog("Bentobensebi2mbankformula",loEx.StackTrace,loLdcommon.gcErrormessage,loLdcommon.gcFirmnumber,loLdcommon.gcUserid,lcSelstmt);;
				if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open){loLdcommon.gcConn.Close();}
				return null;
			}
		}
	}
}
