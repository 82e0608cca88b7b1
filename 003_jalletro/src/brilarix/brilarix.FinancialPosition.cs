/*
 * Builds a per-client holdings position as of a given date by joining closing balances to holdings
 * and client data in Oracle. The result is a DataTable, and a CSV file can also be written.
 * Financialposition checks the connection and process bitness, then prepares the output folder. It
 * builds branch filters from loLdcommon and reads one firm setting. It then assembles a four-part
 * UNION ALL query whose firm and exchange lists are bound through BindInList. Every path, success
 * or failure, leaves gcConn closed and gcErrormessage set, so the caller must reopen the
 * connection before each call.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace brilarix
{
	/// <remarks>
	/// Purpose   : Financial Position for client as on a particular date
	/// Parameters:
	///     1. tcFilepath 			: string    -> File path to export the scrip demat balance
	///     2. tnEntireclient       : int       -> Not used currently
	///     3. tcClientlike		    : string	-> Client code filter.
	///     4. tnOnlyactiveclient	: int		-> only active client filter
	///     5. tcFirmFilter			: string    -> Filter by firm numbers
	///     6. tcFinancialfile		: string	-> File path with name of file where the demat position is saved
	///     7. tcVersionnumber      : string    -> Not used currently
	///     8. tnClearbalance       : int       -> Consider clear balance qty
	///     9. tdFinancialupto      : DateTime  -> Financial as on date
	///     10. tlGeneratefile      : bool      -> Generate csv file TRUE/FALSE
	///     11. tnIgnoreprovider    : int       -> Client by Ignore provider
	///     12. tdStartdate         : DateTime  -> Not used currently
	///     13. tnLoginfirm         : int       -> Not used currently
	///     14. tcExchangecode      : string    -> Comma separated string of exchange codes  as single  quoted
	///     15. tnProductcode       : int       -> Product selection (1 or other)
	///     16. tcProductfilter     : string    -> Not used currently
	/// </remarks>
	public partial class brilarix
	{
		/// <summary>
		/// Returns the filled table, or null on any failure. tcFinancialfile comes back as the CSV
		/// path when tlGeneratefile is true, as an empty string when it is false, and as null on
		/// failure. Status and row count are reported through loLdcommon.gcErrormessage rather than
		/// by throwing.
		/// </summary>
		public DataTable Financialposition(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmFilter, out string tcFinancialfile, string tcVersionnumber,
			int tnClearbalance, DateTime tdFinancialupto, bool tlGeneratefile, int tnIgnoreprovider, DateTime tdStartdate, int tnLoginfirm, string tcExchangecode, int tnProductcode, string tcProductfilter)
		{
			// This method never opens the connection; a closed one returns at once with the
			// "GCONNERROR" code.
			if (loLdcommon.gcConn.State != ConnectionState.Open)
			{
				loLdcommon.gcErrormessage = "GCONNERROR";
				tcFinancialfile = null;
				return null;
			}

			// A 32-bit process on a 64-bit OS is refused with "TASK32", and unlike the check above
			// this one closes the connection first.
			if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
			{
				loLdcommon.gcErrormessage = "TASK32";
				if (loLdcommon.gcConn.State == ConnectionState.Open)
					loLdcommon.gcConn.Close();
				tcFinancialfile = null;
				return null;
			}
			StreamWriter loStreamWriter = null;
			string lcSqlStatement = String.Empty;
			string lcFolderpath, lcScrips, lcScripids, lcSubbranches, lcSubbranchfilter, lcFilename;
			int liLoop, liLogvsn, liFilecreateerror;
			DataTable loDt_branch, loDt_result;

			try
			{
				// A blank path falls back to the user's temp folder, so the CSV subfolder is
				// created under it.
				if (tcFilepath.Trim() == "")
					lcFolderpath = Path.GetTempPath();
				else
					lcFolderpath = tcFilepath.Trim();

				// Only the folder's creation is guarded here. A failure is logged with the SQL
				// text, which is still empty at this point, and ends the call with a null table.
				if (!Directory.Exists(lcFolderpath))
				{
					try
					{
						DirectoryInfo loDi = Directory.CreateDirectory(lcFolderpath);
					}
					catch (Exception ex)
					{
						if (Regex.IsMatch(ex.StackTrace, "at\\s.*\\sline\\s[1234567890]+"))
						{
							if (Regex.Match(ex.StackTrace, "at\\s.*\\sline\\s[1234567890]+").Index > 0)
							{
								string lcLinenumber = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + 6));
							}
						}
						loLdcommon.gcErrormessage = "The folder path " + lcFolderpath + " not found";
						loLdcommon.WriteToErrorLog("31", ex.StackTrace, loLdcommon.gcErrormessage, "", "brilarix.cs", lcSqlStatement);

						if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
						tcFinancialfile = null;
						loDt_result = null;
						return loDt_result;
					}
				}

				// sub branch assign to a string variable
				lcScrips = String.Empty;
				lcScripids = String.Empty;
				lcSubbranches = String.Empty;
				lcSubbranchfilter = String.Empty;
				lcFilename = String.Empty;

				// Only branch ids that start with "H", other than "H000", are narrowed by sub
				// broker. Every other id sees all clients of the firm(s).
				if (loLdcommon.gcBranchid.Substring(0, 1) == "H" && loLdcommon.gcBranchid != "H000")
				{
					if (loLdcommon.gnSubho == 1)
					{
						lcSubbranches = " and nvl(clb_sub_broker,'000000000') in (";
						// The loop stops at the first blank entry after the current one. For
						// example, {"S01","S02",""} yields " in ( 'S01', 'S02')": the blank third
						// entry closes the list and breaks out of the loop.
						for (liLoop = 0; liLoop <= (loLdcommon.gaSubbranchho.Length - 1); liLoop++)
						{
							lcSubbranches = lcSubbranches + " '" + loLdcommon.gaSubbranchho[liLoop] + "'";
							if (liLoop + 1 <= loLdcommon.gaSubbranchho.Length - 1)
							{
								if (loLdcommon.gaSubbranchho[liLoop + 1].Trim() != string.Empty)
									lcSubbranches = lcSubbranches + ",";
								else
								{
									lcSubbranches = lcSubbranches + ")";
									break;
								}
							}
						}
						// When the array ends without a blank entry, the loop never adds the
						// closing parenthesis, so it is added here.
						if (!lcSubbranches.EndsWith(")"))
							lcSubbranches = lcSubbranches + ")";
						// Any one of these flags triggers the second list. gnRelationshipfilter
						// alone reaches the final else below.
						if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
						{
							// Array buildup with single quotes
							// sub sub broker - sub broker code filter for broker employee clients.
							lcSubbranchfilter += " and nvl(clb_sub_broker,'000000000') in (";
							// Every branch of the flag chain appends the same quoted code, so the
							// list depends only on gaSubbranchcode. It is ANDed with lcSubbranches
							// on the same column, so a row must appear in both lists.
							for (liLoop = 0; liLoop <= (loLdcommon.gaSubbranchcode.Length - 1); liLoop++)
							{
								if (loLdcommon.gnFamilyfilter == 1)
									lcSubbranchfilter = lcSubbranchfilter + " '" + loLdcommon.gaSubbranchcode[liLoop] + "'";
								else if (loLdcommon.gnSubFamilyfilter == 1)
									lcSubbranchfilter = lcSubbranchfilter + " '" + loLdcommon.gaSubbranchcode[liLoop] + "'";
								else if (loLdcommon.gnDealerfilter == 1)
									lcSubbranchfilter = lcSubbranchfilter + " '" + loLdcommon.gaSubbranchcode[liLoop] + "'";
								else if (loLdcommon.gnCurDealerfilter == 1)
									lcSubbranchfilter = lcSubbranchfilter + " '" + loLdcommon.gaSubbranchcode[liLoop] + "'";
								else if (loLdcommon.gnTeamleaderfilter == 1)
									lcSubbranchfilter = lcSubbranchfilter + " '" + loLdcommon.gaSubbranchcode[liLoop] + "'";
								else if (loLdcommon.gnIntroducerfilter == 1)
									lcSubbranchfilter = lcSubbranchfilter + " '" + loLdcommon.gaSubbranchcode[liLoop] + "'";
								else
									lcSubbranchfilter = lcSubbranchfilter + " '" + loLdcommon.gaSubbranchcode[liLoop] + "'";

								if (liLoop + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
								{
									if (loLdcommon.gaSubbranchcode[liLoop + 1].Trim() != string.Empty)
										lcSubbranchfilter = lcSubbranchfilter + ",";
									else
									{
										lcSubbranchfilter = lcSubbranchfilter + ")";
										break;
									}
								}
							}
							if (!lcSubbranchfilter.EndsWith(")"))
								lcSubbranchfilter = lcSubbranchfilter + ")";
						}
					}
					else
					{
						// When gnSubho is not 1, the single gcBranchcode is the only sub broker
						// allowed.
						lcSubbranches = " and nvl(clb_sub_broker,'000000000') in ('" + loLdcommon.gcBranchcode + "') ";
					}
				}

				// In tcFirmFilter the letter q stands for a single quote, as BindInList also
				// assumes.
				if (!string.IsNullOrEmpty(tcFirmFilter.Trim()))
				{
					lcScrips = lcScrips + " and hld_firm_number in (" + tcFirmFilter.Replace("q", "'") + ") ";
					lcScripids = lcScripids + " and hld_firm_number in (" + tcFirmFilter.Replace("q", "'") + ") ";
					lcFilename = lcFilename + " and hld_firm_number in (" + tcFirmFilter.Replace("q", "") + ") ";
				}

				// Reads one setting for the login firm. The firm number is put into the SQL
				// without quotes, so it must be numeric text.
				loDt_branch = new DataTable();
				lcSqlStatement = "select nvl(firm_exch_gst_cdslfo,0) firm_exch_gst_cdslfo ";
				lcSqlStatement += " from firms ";
				lcSqlStatement = lcSqlStatement + " where firm_number = " + loLdcommon.gcFirmnumber + "";
				loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlStatement, loLdcommon.gcConn);
				loLdcommon.moDataadapter.Fill(loDt_branch);
				// A firm with no row in firms ends the call before any position query runs.
				if (loDt_branch.Rows.Count == 0)
				{
					loLdcommon.gcErrormessage = "TRADING_BOARD NOT DEFINED FOR FIRM NUMBER [" + loLdcommon.gcFirmnumber + "]";
					if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
					tcFinancialfile = null;
					loDt_result = null;
					return loDt_result;
				}
				// The value is read as Int16, so a larger number throws and is handled by the
				// outer catch. Rows whose account ledger code equals it are excluded below.
				liLogvsn = Convert.ToInt16(loDt_branch.Rows[0]["firm_exch_gst_cdslfo"]);

				lcFilename = String.Empty;
				if (tlGeneratefile == true)
				{
					// The file goes into a "ledgerposition" subfolder with a name made of the user
					// id and the current time to the second. Two runs by one user in the same
					// second would therefore get the same name.
					lcFilename = lcFolderpath + @"\" + "ledgerposition" + @"\" + loLdcommon.gcUserid.Trim() + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv";
					Directory.CreateDirectory(Path.GetDirectoryName(lcFilename));
				}

				// normal financial
				OracleCommand loCommand = new OracleCommand();
				// The firm and exchange lists use named placeholders that repeat in each union
				// branch. Binding by name lets one parameter serve every place that name appears.
				loCommand.BindByName = true;
				string lcFirmlist = String.Empty;
				string lcExchangelist = String.Empty;
				// Parameters must be added to loCommand before the text is assigned, since the
				// returned names such as ":firm0,:firm1" are pasted into the SQL.
				if (!string.IsNullOrEmpty(tcFirmFilter))
					lcFirmlist = BindInList(loCommand, "firm", tcFirmFilter);
				if (!string.IsNullOrEmpty(tcExchangecode))
					lcExchangelist = BindInList(loCommand, "exch", tcExchangecode);
				loDt_result = new DataTable();
				lcSqlStatement = String.Empty;
				// The first branch lists holdings that match a closing balance on segment,
				// exchange, settlement and sub account. Its column aliases name the columns of the
				// whole union and are used by the ORDER BY.
				lcSqlStatement += " select 'DETAILED' position_view , ";
				lcSqlStatement += "        hld_firm_number firm_number , ";
				// With a product code other than 1, the client_code column carries the sub broker
				// code, and only non-equity segments with a sub broker are kept.
				if (tnProductcode == 1)
					lcSqlStatement += " hld_client_code client_code , ";
				else
					lcSqlStatement += " hld_sub_broker_code client_code , ";
				lcSqlStatement += "        nvl(cln_long_name,cln_name1) client_name , ";
				lcSqlStatement += "        nvl(clb_branch_code,'0000') branchcode , ";
				lcSqlStatement += "        hld_isin_code isincode , ";
				lcSqlStatement += "        hld_voucher_date voucherdate , ";
				lcSqlStatement += "        clb_h_close_bal hclosebal , ";
				lcSqlStatement += "        clb_close_bal closebal ";
				lcSqlStatement += " from closingbalances inner join holdings on clb_firm_number = hld_firm_number and clb_party_code  = hld_party_code and clb_isin_code = hld_isin_code ";
				// The balance test sits in the inner join's ON clause, so it filters rows the same
				// way a WHERE test would.
				if (tnClearbalance == 1)
					lcSqlStatement += "                      and nvl(clb_close_bal,0) <> 0 ";
				// Accounts are joined only for the current financial year in gnFinancialyear.
				lcSqlStatement = lcSqlStatement + " left join accounts on clb_firm_number = art_firm_number and hld_party_code = art_account_code and art_financial_year = " + loLdcommon.gnFinancialyear + " ";
				lcSqlStatement += " left join vocmaster on hld_firm_number = vom_firm_number and hld_voucher_type = vom_vouchertype ";
				lcSqlStatement += " inner join clients on clb_firm_number = cln_firm_number and  clb_party_code = cln_client_code ";
				lcSqlStatement += " where clb_segment_ycode = hld_segment_ycode ";
				// The as-on date is sent as an unquoted eight-digit yyyyMMdd number, so
				// hld_voucher_date is compared as a number.
				lcSqlStatement = lcSqlStatement + " and hld_voucher_date <= " + tdFinancialupto.ToString("yyyyMMdd") + "";
				lcSqlStatement += " and clb_exchange_code = hld_exchange_code ";
				lcSqlStatement += " and clb_settlement_number = hld_settlement_number ";
				lcSqlStatement += " and clb_sub_account_3 = hld_sub_account_3 ";
				// Client matching is a prefix LIKE with quotes doubled. For example, "AB" becomes
				// like 'AB%'.
				if (!string.IsNullOrEmpty(tcClientlike))
					lcSqlStatement = lcSqlStatement + " and hld_client_code like '" + tcClientlike.Replace("'", "''") + "%'";
				if (!string.IsNullOrEmpty(tcExchangecode))
					lcSqlStatement = lcSqlStatement + " and hld_exchange_code in (" + lcExchangelist + ") ";
				// With tnIgnoreprovider 0, cancelled vouchers are left out of the three holdings
				// branches but not the opening branch.
				if (tnIgnoreprovider == 0)
					lcSqlStatement += " and nvl(hld_voucher_cancelled,'0') <> '1' ";
				// Because accounts is a left join, rows with no account have a null ledger code.
				// The <> test is not true for null, so those rows drop out as well.
				lcSqlStatement = lcSqlStatement + " and art_ledger_code <> " + liLogvsn;
				// With no firm filter, only the login firm's rows are read; otherwise the bound
				// firm list is used.
				if (string.IsNullOrEmpty(tcFirmFilter))
					lcSqlStatement = lcSqlStatement + " and clb_firm_number = " + loLdcommon.gcFirmnumber + "";
				else
					lcSqlStatement = lcSqlStatement + " and clb_firm_number in (" + lcFirmlist + ") ";
				if (tnProductcode == 1)
				{
					lcSqlStatement += " and hld_segment_ycode ";
					lcSqlStatement += " = 'E' ";
				}
				else
				{
					lcSqlStatement += " and hld_segment_ycode ";
					lcSqlStatement += " <> 'E' ";
					lcSqlStatement += " and hld_sub_broker_code is not null ";
				}

				// Both branch filters are appended to every union branch, so the branch limits
				// apply to all four parts.
				lcSqlStatement = lcSqlStatement + " " + lcSubbranches + lcSubbranchfilter;
				// The second branch takes holdings whose insloc entry is authorized. It uses the
				// same columns but skips the exchange, settlement and sub account matching of the
				// first.
				lcSqlStatement += " UNION ALL SELECT 'DETAILED' position_view , ";
				lcSqlStatement += "        hld_firm_number , ";
				if (tnProductcode == 1)
					lcSqlStatement += " hld_client_code , ";
				else
					lcSqlStatement += " hld_sub_broker_code , ";
				lcSqlStatement += "        nvl(cln_long_name,cln_name1) client_name , ";
				lcSqlStatement += "        nvl(clb_branch_code,'0000') branchcode , ";
				lcSqlStatement += "        hld_isin_code isincode , ";
				lcSqlStatement += "        hld_voucher_date voucherdate , ";
				lcSqlStatement += "        clb_h_close_bal hclosebal , ";
				lcSqlStatement += "        clb_close_bal closebal ";
				lcSqlStatement += " from closingbalances inner join holdings on clb_firm_number = hld_firm_number and clb_party_code  = hld_party_code and clb_isin_code = hld_isin_code ";
				if (tnClearbalance == 1)
					lcSqlStatement += "                      and nvl(clb_close_bal,0) <> 0 ";
				// closeholds is joined here but is tested only in the third branch.
				lcSqlStatement += " left join closeholds on clh_firm_number = clb_firm_number and clh_fin_end_date = clb_fin_end_date and clh_client_code = clb_party_code and clh_isin_code = clb_isin_code ";
				lcSqlStatement += " left join insloc on hld_firm_number = insl_firm_number and hld_voucher_number = insl_voucher_numb and hld_client_code = insl_client_code ";
				lcSqlStatement = lcSqlStatement + " left join accounts on clb_firm_number = art_firm_number and hld_party_code = art_account_code and art_financial_year = " + loLdcommon.gnFinancialyear + " ";
				lcSqlStatement += " inner join clients on clb_firm_number = cln_firm_number and clb_party_code = cln_client_code ";
				lcSqlStatement += " where nvl(insl_authorized,'0') = '1' ";
				lcSqlStatement = lcSqlStatement + " and hld_voucher_date <= " + tdFinancialupto.ToString("yyyyMMdd") + "";
				lcSqlStatement += " and clb_segment_ycode = hld_segment_ycode ";
				lcSqlStatement = lcSqlStatement + " and art_ledger_code <> " + liLogvsn;
				if (string.IsNullOrEmpty(tcFirmFilter))
					lcSqlStatement = lcSqlStatement + " and clb_firm_number = " + loLdcommon.gcFirmnumber + "";
				else
					lcSqlStatement = lcSqlStatement + " and clb_firm_number in (" + lcFirmlist + ") ";
				if (tnIgnoreprovider == 0)
					lcSqlStatement += " and nvl(hld_voucher_cancelled,'0') <> '1' ";
				if (!string.IsNullOrEmpty(tcExchangecode))
					lcSqlStatement = lcSqlStatement + " and hld_exchange_code in (" + lcExchangelist + ") ";
				if (!string.IsNullOrEmpty(tcClientlike))
					lcSqlStatement = lcSqlStatement + " and hld_client_code like '" + tcClientlike.Replace("'", "''") + "%'";
				if (tnProductcode == 1)
				{
					lcSqlStatement += " and hld_segment_ycode ";
					lcSqlStatement += " = 'E' ";
				}
				else
				{
					lcSqlStatement += " and hld_segment_ycode ";
					lcSqlStatement += " <> 'E' ";
					lcSqlStatement += " and hld_sub_broker_code is not null ";
				}

				lcSqlStatement = lcSqlStatement + " " + lcSubbranches + lcSubbranchfilter;
				// The third branch keeps holdings with a positive benchmark price in closeholds.
				lcSqlStatement += " UNION ALL select 'CLOSING' position_view , ";
				lcSqlStatement += "        hld_firm_number , ";
				if (tnProductcode == 1)
					lcSqlStatement += " hld_client_code , ";
				else
					lcSqlStatement += " hld_sub_broker_code , ";
				lcSqlStatement += "        nvl(cln_long_name,cln_name1) client_name , ";
				lcSqlStatement += "        nvl(clb_branch_code,'0000') branchcode , ";
				lcSqlStatement += "        hld_isin_code isincode , ";
				// This branch dates its rows by hld_last_date instead of the voucher date, and
				// that value decides where they sort.
				lcSqlStatement += "        hld_last_date voucherdate , ";
				lcSqlStatement += "        clb_h_close_bal hclosebal , ";
				lcSqlStatement += "        clb_close_bal closebal ";
				lcSqlStatement += " from closingbalances inner join holdings on clb_firm_number = hld_firm_number and clb_party_code  = hld_party_code and clb_isin_code = hld_isin_code ";
				if (tnClearbalance == 1)
					lcSqlStatement += "                      and nvl(clb_close_bal,0) <> 0 ";
				lcSqlStatement += " left join closeholds on clh_firm_number = clb_firm_number and clh_fin_end_date = clb_fin_end_date and clh_client_code = clb_party_code and clh_isin_code = clb_isin_code ";
				lcSqlStatement += " left join insloc on hld_firm_number = insl_firm_number and hld_voucher_number = insl_voucher_numb and hld_client_code = insl_client_code ";
				lcSqlStatement = lcSqlStatement + " left join accounts on clb_firm_number = art_firm_number and hld_party_code = art_account_code and art_financial_year = " + loLdcommon.gnFinancialyear + " ";
				lcSqlStatement += " inner join clients on clb_firm_number = cln_firm_number and clb_party_code = cln_client_code ";
				lcSqlStatement += " where nvl(clh_benchmark_price,0) > 0 ";
				lcSqlStatement = lcSqlStatement + " and hld_voucher_date <= " + tdFinancialupto.ToString("yyyyMMdd") + "";
				lcSqlStatement += " and clb_segment_ycode = hld_segment_ycode ";
				lcSqlStatement = lcSqlStatement + " and art_ledger_code <> " + liLogvsn;
				if (!string.IsNullOrEmpty(tcClientlike))
					lcSqlStatement = lcSqlStatement + " and hld_client_code like '" + tcClientlike.Replace("'", "''") + "%'";
				if (string.IsNullOrEmpty(tcFirmFilter))
					lcSqlStatement = lcSqlStatement + " and clb_firm_number = " + loLdcommon.gcFirmnumber + "";
				else
					lcSqlStatement = lcSqlStatement + " and clb_firm_number in (" + lcFirmlist + ") ";
				if (tnIgnoreprovider == 0)
					lcSqlStatement += " and nvl(hld_voucher_cancelled,'0') <> '1' ";
				if (!string.IsNullOrEmpty(tcExchangecode))
					lcSqlStatement = lcSqlStatement + " and hld_exchange_code in (" + lcExchangelist + ") ";
				if (tnProductcode == 1)
				{
					lcSqlStatement += " and hld_segment_ycode ";
					lcSqlStatement += " = 'E' ";
				}
				else
				{
					lcSqlStatement += " and hld_segment_ycode ";
					lcSqlStatement += " <> 'E' ";
					lcSqlStatement += " and hld_sub_broker_code is not null";
				}
				lcSqlStatement = lcSqlStatement + " " + lcSubbranches + lcSubbranchfilter;
				// The fourth branch lists nonzero equity closing balances that have no holdings
				// row for the same firm, party, ISIN and exchange. Their date is the financial
				// year end date, and no as-on date filter applies.
				lcSqlStatement += " UNION ALL select 'OPENING' position_view , ";
				lcSqlStatement += "        clb_firm_number , ";
				lcSqlStatement += "        clb_party_code , ";
				lcSqlStatement += "        nvl(cln_long_name,cln_name1) client_name , ";
				lcSqlStatement += "        nvl(clb_branch_code,'0000') branchcode , ";
				lcSqlStatement += "        clb_isin_code isincode , ";
				lcSqlStatement += "        clb_fin_end_date voucherdate , ";
				lcSqlStatement += "        clb_h_close_bal hclosebal , ";
				lcSqlStatement += "        clb_close_bal closebal ";
				lcSqlStatement += " from closingbalances ";
				lcSqlStatement += " inner join clients on clb_firm_number = cln_firm_number and  clb_party_code = cln_client_code ";
				lcSqlStatement += " left join branches on clb_firm_number = brn_firm_number and clb_branch_code = brn_branch_code ";
				lcSqlStatement = lcSqlStatement + " left join accounts on clb_firm_number = art_firm_number and clb_party_code = art_account_code and art_financial_year = " + loLdcommon.gnFinancialyear + " ";
				lcSqlStatement += " where not exists (select 1 from holdings where hld_firm_number = clb_firm_number ";
				lcSqlStatement += "                     and hld_party_code = clb_party_code ";
				lcSqlStatement += "                     and hld_isin_code = clb_isin_code ";
				lcSqlStatement += "                     and hld_exchange_code = clb_exchange_code) ";
				lcSqlStatement += " and nvl(clb_close_bal,0) <> 0 ";
				// The opening branch is fixed to segment 'E' and returns the party code whatever
				// tnProductcode is.
				lcSqlStatement += " and clb_segment_ycode  = 'E' ";
				if (string.IsNullOrEmpty(tcFirmFilter))
					lcSqlStatement = lcSqlStatement + " and clb_firm_number = " + loLdcommon.gcFirmnumber + "";
				else
					lcSqlStatement = lcSqlStatement + " and clb_firm_number in (" + lcFirmlist + ") ";
				if (!string.IsNullOrEmpty(tcClientlike))
					lcSqlStatement = lcSqlStatement + " and clb_party_code like '" + tcClientlike.Replace("'", "''") + "%'";
				if (!string.IsNullOrEmpty(tcExchangecode))
					lcSqlStatement = lcSqlStatement + " and clb_exchange_code in (" + lcExchangelist + ") ";
				// Clients with status '9' are left out of the opening branch only.
				lcSqlStatement += " and nvl(cln_status,'0') <> '9' ";
				lcSqlStatement = lcSqlStatement + " " + lcSubbranches + lcSubbranchfilter;
				// This text follows the last branch, so the active-client test limits only opening
				// rows. It checks the login firm even when a firm filter is given.
				if (tnOnlyactiveclient == 1)
				{
					lcSqlStatement += " and clb_party_code in ( ";
					lcSqlStatement = lcSqlStatement + " select cln_client_code from clients where cln_firm_number = " + loLdcommon.gcFirmnumber + "";
					lcSqlStatement += " and cln_status||'' = '0' ";
					lcSqlStatement += " ) ";
				}
				// The ORDER BY applies to the whole union and uses the first branch's aliases.
				lcSqlStatement += " order by ";
				lcSqlStatement += " firm_number , client_code , ";
				lcSqlStatement += " isincode , voucherdate ";
				loCommand.CommandText = lcSqlStatement;
				loCommand.Connection = loLdcommon.gcConn;
				loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
				loLdcommon.moDataadapter.Fill(loDt_result);

				if (tlGeneratefile == true)
				{
					loStreamWriter = new StreamWriter(lcFilename);
					for (liLoop = 0; liLoop <= (loDt_result.Rows.Count - 1); liLoop++)
					{
						loStreamWriter.WriteLine(Convert.ToString(loDt_result.Rows[liLoop]["VOUCHERDATE"]).Trim() + "," + String.Format("{0,10:0.000}", Convert.ToDouble(loDt_result.Rows[liLoop]["HCLOSEBAL"])).Trim() + ",");
					}
					if (loStreamWriter != null)
						loStreamWriter.Close();
				}
				// With no file requested, lcFilename is still the empty string set above.
				tcFinancialfile = lcFilename;
				loLdcommon.gcErrormessage = "Rows Returned :" + loDt_result.Rows.Count;
				// Even a successful call closes the connection, so the next call fails its state
				// check unless the caller reopens it.
				if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
			}
			catch (Exception ex)
			{
				// The number stays 0 unless the stack trace shows a line number. It is reported as
				// the "index number" in the message.
				liFilecreateerror = 0;
				if (Regex.IsMatch(ex.StackTrace, "at\\s.*\\sline\\s[1234567890]+"))
				{
					if (Regex.Match(ex.StackTrace, "at\\s.*\\sline\\s[1234567890]+").Index > 0)
					{
						liFilecreateerror = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + 6));
					}
				}
				loLdcommon.gcErrormessage = "[ISSUE:]" + ex.Message + Environment.NewLine + "[REASON:]" + MethodInfo.GetCurrentMethod().Name + ": Exception in index number " + liFilecreateerror;
				// The full SQL built so far is logged, which shows how far the query text got
				// before the failure.
				loLdcommon.WriteToErrorLog("14133693", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSqlStatement);

				if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
				// The writer is closed here as well, so a failure partway through writing does not
				// leave the CSV file open.
				if (loStreamWriter != null)
					loStreamWriter.Close();
				// On any exception the caller gets a null table and a null file path, with the
				// details in gcErrormessage.
				tcFinancialfile = null;
				loDt_result = null;
			}

			return loDt_result;
		}

		/// <summary>
		/// Turns a comma-separated list into bound parameters named tcPrefix plus index, and
		/// returns their placeholders joined by commas.
		/// </summary>
		private static string BindInList(OracleCommand loCommand, string tcPrefix, string tcList)
		{
			// Every letter q becomes a quote before splitting. For example, "q10q,q20q" becomes
			// "'10'" and "'20'".
			string[] laItems = tcList.Replace("q", "'").Split(',');
			string lcNames = String.Empty;
			for (int liItem = 0; liItem < laItems.Length; liItem++)
			{
				string lcValue = laItems[liItem].Trim();
				// Only a pair of surrounding quotes is stripped, so "'10'" binds as 10, while an
				// unquoted item binds as it is after trimming.
				if (lcValue.Length >= 2 && lcValue.StartsWith("'") && lcValue.EndsWith("'"))
					lcValue = lcValue.Substring(1, lcValue.Length - 2);
				// Values are bound as strings, so the database converts them when they are
				// compared with numeric columns.
				loCommand.Parameters.Add(new OracleParameter(tcPrefix + liItem, lcValue));
				lcNames += (liItem > 0 ? "," : "") + ":" + tcPrefix + liItem;
			}
			// An input with no commas gives one placeholder, for example ":exch0".
			return lcNames;
		}
	}
}
