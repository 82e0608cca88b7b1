/*
 * Builds and runs the selects behind the master lookups. Most go through Masterlookup, which
 * either runs a whole select found among the caller's strings or assembles one on the named table
 * from the strings that read as conditions. A few lookups that filter by a code bind that code as
 * an Oracle parameter instead. Every lookup resolves its session as loLdcommon when given, else
 * this one, and leaves its status and data adapter on that same session. Marked, and the same step
 * written out in getsetupparameters and getExchangeparameter, swaps the success mark. The helpers
 * at the end read settlements, file names and date ranges.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace Ldcommon
{
	/// <summary>
	/// The master lookups that DAL and the libraries ask the session for: each gives the rows of
	/// its master table. A caller passes its own conditions (or a whole select) in the string
	/// arguments; they are run as given, on the connection of the session passed last (this one
	/// when none is passed). The status is left in that session's gcErrormessage: "000:Done",
	/// or the failure; getsetupparameters, getSettlementmaster, getExchangeparameter, getBenmaster,
	/// getslipbook, getSeriesmaster and getChqbook leave "OK:Done", the mark most of their callers test.
	/// </summary>
	public partial class ldclasslibrary
	{
		/// <summary>
		/// Tells a caller string that reads as a condition from one that doesn't, such as an alias.
		/// It matches a leading where or and followed by a space, any =, &lt; or &gt;, an in or
		/// like followed by an opening parenthesis, or a leading parenthesis, ignoring case. For
		/// example, "where branchcode = 'B1'" and "(x = 1)" match, while "lccli" and "name like
		/// 'A%'" do not.
		/// </summary>
		private static readonly Regex moCondition = new Regex(@"^\s*(where|and)\s|[=<>]|\s(in|like)\s*\(|^\s*\(", RegexOptions.IgnoreCase);

		/// <summary>
		/// The first part that starts with select (after leading spaces, any case) runs exactly as
		/// given, and tcTable and every other part are then ignored. Otherwise each non-null part
		/// that moCondition matches is trimmed, loses one leading where or and, and is joined to
		/// the rest with and. Example: the parts "lccli", "where branchcode = 'B1'" and "and active
		/// = 1" give "select * from clientmaster where branchcode = 'B1' and active = 1". With no
		/// matching part, the whole table is selected.
		/// </summary>
		private DataTable Masterlookup(ldclasslibrary loLdcommon, string tcTable, params string[] taParts)
		{
			ldclasslibrary loSession = loLdcommon ?? this;
			string lcSql = taParts.FirstOrDefault(p => p != null && p.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase));
			if (lcSql == null)
			{
				string[] laConditions = taParts.Where(p => p != null && moCondition.IsMatch(p))
					.Select(p => Regex.Replace(p.Trim(), @"^(where|and)\s+", "", RegexOptions.IgnoreCase)).ToArray();
				lcSql = "select * from " + tcTable + (laConditions.Length > 0 ? " where " + string.Join(" and ", laConditions) : "");
			}
			return loSession.Ld_Datatable(lcSql);
		}

		/// <summary>The table of a lookup whose callers test "OK": its "000:Done" becomes "OK:Done".</summary>
		private DataTable Marked(ldclasslibrary loLdcommon, DataTable toTable)
		{
			// Resolves the session exactly as Masterlookup does, so the mark is checked on the
			// session the select actually ran on.
			ldclasslibrary loSession = loLdcommon ?? this;
			// Only an exact "000:Done" is rewritten; an error message or any other status passes
			// through untouched.
			if (loSession.gcErrormessage == "000:Done") loSession.gcErrormessage = "OK:Done";
			return toTable;
		}

		/// <summary>
		/// tcDbfalias is offered to Masterlookup as well, but a bare alias fails moCondition and
		/// drops out; a select in any of the three strings takes over the whole lookup.
		/// </summary>
		public DataTable getslipbook(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Marked(loLdcommon, Masterlookup(loLdcommon, "slipbook", tcDbfalias, tcMainstring, tcSubstring)); }

		public DataTable getNbfcpoaslipbook(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "nbfcpoaslipbook", tcDbfalias, tcMainstring, tcSubstring); }

		/// <summary>
		/// Passes this, not a caller's session, so it always reads through its own connection and
		/// checks its own status; no strings reach the select, so every setupparameters row comes
		/// back.
		/// </summary>
		public DataTable getsetupparameters(int tnDatasessionid, int tnAngleselection)
		{
			DataTable loTable = Masterlookup(this, "setupparameters");
			if (gcErrormessage == "000:Done") gcErrormessage = "OK:Done";
			return loTable;
		}

		/// <summary>
		/// The mark is checked on the session resolved from loCommon, which is the one the select
		/// ran on.
		/// </summary>
		public DataTable getExchangeparameter(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, string tcBackend, string tcTransactiondb, string tcExchange, string tcExchangeoperation, ldclasslibrary loCommon)
		{
			DataTable loTable = Masterlookup(loCommon, "exchangeparameter", tcMainstring, tcSubstring);
			ldclasslibrary loSession = loCommon ?? this;
			if (loSession.gcErrormessage == "000:Done") loSession.gcErrormessage = "OK:Done";
			return loTable;
		}

		/// <summary>
		/// Reads the checker-maker table with the same strings, but leaves the status unmarked.
		/// </summary>
		public DataTable getExchangeparameterchkmkr(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, string tcBackend, string tcTransactiondb, string tcExchange, string tcExchangeoperation, ldclasslibrary loCommon)
		{ return Masterlookup(loCommon, "exchangeparameterchkmkr", tcMainstring, tcSubstring); }

		public DataTable getcompanylisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "companymaster", tcDbfalias, tcMainstring, tcSubstring); }

		/// <summary>
		/// Only tcMainstring and tcSubstring are searched. The built select has no order by, so
		/// rows come back in whatever order the database returns unless a full select is passed.
		/// </summary>
		public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "clientmaster", tcMainstring, tcSubstring); }

		public DataTable getAccountlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "accountmaster", tcMainstring, tcSubstring); }

		/// <summary>
		/// Reads accountmaster with the same two strings as getAccountlisttable, so both return the
		/// same rows for the same input.
		/// </summary>
		public DataTable getAcctlookup(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "accountmaster", tcMainstring, tcSubstring); }

		public DataTable getBenmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, ldclasslibrary loLdcommon)
		{ return Marked(loLdcommon, Masterlookup(loLdcommon, "benmaster", tcDbfalias, tcMainstring, tcSubstring)); }

		public DataTable getIsinmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, int tnIndexorder, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "isinmaster", tcMainstring, tcSubstring); }

		public DataTable getdpmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "dpmaster", tcMainstring, tcSubstring); }

		public DataTable getdpreason(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "dpreason", tcMainstring, tcSubstring); }

		public DataTable getChqbook(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Marked(loLdcommon, Masterlookup(loLdcommon, "chqbook", tcMainstring, tcSubstring)); }

		public DataTable getBankmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, int tnBackend, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "bankmaster", tcDbfalias, tcMainstring, tcSubstring); }

		public DataTable getClientbankdetails(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "clientbankdetails", tcMainstring, tcSubstring); }

		public DataTable getbooktypelookup(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, int tnIndexorder, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "booktype", tcMainstring, tcSubstring); }

		/// <summary>
		/// The code is bound as :booktypecode rather than written into the text, so it is compared
		/// as a value. The status is cleared first, so a failure never leaves an earlier lookup's
		/// "000:Done" behind. On failure the table comes back empty, never null, and the message
		/// carries the "Error : " prefix.
		/// </summary>
		public DataTable getExchangebooktype(int tnAngleselection, string tcBooktypecode, ldclasslibrary loLdcommon)
		{
			ldclasslibrary loSession = loLdcommon ?? this;
			DataTable loTable = new DataTable();
			try
			{
				loSession.gcErrormessage = "";
				using (OracleCommand loCommand = loSession.gcConn.CreateCommand())
				{
					loCommand.CommandText = "select * from exchangebooktype where booktypecode = :booktypecode";
					loCommand.Parameters.Add(new OracleParameter("booktypecode", tcBooktypecode));
					// The adapter is left on the session's moDataadapter, replacing any adapter an
					// earlier lookup stored there.
					loSession.moDataadapter = new OracleDataAdapter(loCommand);
					loSession.moDataadapter.Fill(loTable);
					loSession.gcErrormessage = "000:Done";
				}
			}
			catch (Exception ex)
			{
				loSession.gcErrormessage = "Error : " + ex.Message;
			}
			return loTable;
		}

		/// <summary>
		/// exchangemaster lands at Tables[0] and exchangebooktype at Tables[1]; neither lookup
		/// takes conditions, so both tables are whole.
		/// </summary>
		public DataSet getExchangemaster(int tnDatasessionid, int tnAngleselection, ldclasslibrary loLdcommon)
		{
			DataSet loSet = new DataSet();
			loSet.Tables.Add(Masterlookup(loLdcommon, "exchangemaster"));
			DataTable loBooktypes = Masterlookup(loLdcommon, "exchangebooktype");
			// Named before it is added, so callers can reach it as Tables["exchangebooktype"].
			loBooktypes.TableName = "exchangebooktype";
			loSet.Tables.Add(loBooktypes);
			return loSet;
		}

		public DataTable getExchangesecuritycode(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "exchangesecuritycode", tcMainstring, tcSubstring); }

		public DataTable getInstrument(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "instrumentmaster", tcMainstring, tcSubstring); }

		public DataTable getProductmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "productmaster", tcMainstring, tcSubstring); }

		public DataTable getSeriesmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, ldclasslibrary loLdcommon)
		{ return Marked(loLdcommon, Masterlookup(loLdcommon, "seriesinfo", tcMainstring, tcSubstring)); }

		public DataTable getBranchmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "branchmaster", tcMainstring, tcSubstring); }

		public DataTable getBranchlimit(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "branchlimit", tcMainstring, tcSubstring); }

		public DataTable getBranchsegactivate(int tnDatasessionid, int tnAngleselection, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "branchsegactivate", tcMainstring, tcSubstring); }

		public DataTable getfamilysegactivate(int tnDatasessionid, int tnAngleselection, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "familysegactivate", tcMainstring, tcSubstring); }

		public DataTable getRegionmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "regionmaster", tcMainstring, tcSubstring); }

		public DataTable getZonalmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "zonalmaster", tcMainstring, tcSubstring); }

		public DataTable getCountrylookup(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "countrymaster", tcMainstring, tcSubstring); }

		public DataTable getCouriermaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "couriermaster", tcMainstring); }

		public DataTable getPledgeemaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "pledgeemaster", tcMainstring, tcSubstring); }

		public DataTable getBillprefix(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "billprefix", tcMainstring, tcSubstring); }

		public DataTable getCtclipgroup(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "ctclipgroup", tcMainstring, tcSubstring); }

		public DataTable getSectorlookup(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcOrdercriteria, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "sectormaster", tcMainstring, tcSubstring); }

		public DataTable getAnalystmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "analystmaster", tcMainstring); }

		public DataTable getFamilymaster(int tnDatasessionid, int tnAngleselection, string tcBackend, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "familymaster"); }

		public DataTable getSubfamily(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, int tnSortorder, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "subfamilymaster", tcMainstring, tcSubstring); }

		public DataTable getDealermaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, int tnSortorder, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "dealermaster", tcMainstring, tcSubstring); }

		public DataTable getTeamleadermaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "teamleadermaster", tcMainstring, tcSubstring); }

		public DataTable getIntroducermaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "introducermaster", tcMainstring, tcSubstring); }

		public DataTable getRelationshipmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
		{ return Masterlookup(loLdcommon, "relationshipmaster", tcMainstring, tcSubstring); }

		/// <summary>
		/// Follows the same pattern as getExchangebooktype, keyed on operatorcode; the code is
		/// bound as given, without the trim that Branchsecurity applies.
		/// </summary>
		public DataTable getFirmrights(int tnAngleselection, string tcOperator, ldclasslibrary loLdcommon)
		{
			ldclasslibrary loSession = loLdcommon ?? this;
			DataTable loTable = new DataTable();
			try
			{
				loSession.gcErrormessage = "";
				using (OracleCommand loCommand = loSession.gcConn.CreateCommand())
				{
					loCommand.CommandText = "select * from firmrights where operatorcode = :operatorcode";
					loCommand.Parameters.Add(new OracleParameter("operatorcode", tcOperator));
					loSession.moDataadapter = new OracleDataAdapter(loCommand);
					loSession.moDataadapter.Fill(loTable);
					loSession.gcErrormessage = "000:Done";
				}
			}
			catch (Exception ex)
			{
				loSession.gcErrormessage = "Error : " + ex.Message;
			}
			return loTable;
		}

		/// <summary>
		/// The branch security of a firm's operators (one operator's when tcOperator is given);
		/// null when it can't be read, with the message in the session's gcErrormessage.
		/// </summary>
		public DataTable Branchsecurity(string tcFirmnumber, string tcOperator, ldclasslibrary loLdcommon)
		{
			ldclasslibrary loSession = loLdcommon ?? this;
			DataTable loTable = new DataTable();
			try
			{
				loSession.gcErrormessage = "";
				using (OracleCommand loCommand = loSession.gcConn.CreateCommand())
				{
					// A blank or null operator drops the second placeholder, and the matching Add
					// below is skipped as well. ODP.NET binds by position unless BindByName is
					// set, so the placeholders in the text and the Adds must stay in step.
					loCommand.CommandText = "select * from branchsecurity where firmnumber = :firmnumber"
						+ (string.IsNullOrWhiteSpace(tcOperator) ? "" : " and operatorcode = :operatorcode");
					loCommand.Parameters.Add(new OracleParameter("firmnumber", tcFirmnumber));
					if (!string.IsNullOrWhiteSpace(tcOperator))
						loCommand.Parameters.Add(new OracleParameter("operatorcode", tcOperator.Trim()));
					loSession.moDataadapter = new OracleDataAdapter(loCommand);
					loSession.moDataadapter.Fill(loTable);
					loSession.gcErrormessage = "000:Done";
				}
				return loTable;
			}
			catch (Exception ex)
			{
				loSession.gcErrormessage = "Error : " + ex.Message;
				// Null, not an empty table, is the failure signal here, unlike the other lookups
				// in this class, so callers must test for it before reading rows.
				return null;
			}
		}

		/// <summary>
		/// The settlements of an exchange and book type: the one numbered tnSettlement, or, with
		/// no number, the one running on tdTransactiondate.
		/// </summary>
		public DataTable getSettlementmaster(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, ldclasslibrary loLdcommon)
		{
			ldclasslibrary loSession = loLdcommon ?? this;
			DataTable loTable = new DataTable();
			try
			{
				loSession.gcErrormessage = "";
				using (OracleCommand loCommand = loSession.gcConn.CreateCommand())
				{
					// where 1=1 lets each optional filter start with and, whichever of them apply.
					string lcSql = "select * from settlementmaster where 1=1";
					if (!string.IsNullOrWhiteSpace(tcExchangecode))
					{
						lcSql += " and exchangecode = :exchangecode";
						loCommand.Parameters.Add(new OracleParameter("exchangecode", tcExchangecode.Trim()));
					}
					if (!string.IsNullOrWhiteSpace(tcBooktypecode))
					{
						lcSql += " and booktypecode = :booktypecode";
						loCommand.Parameters.Add(new OracleParameter("booktypecode", tcBooktypecode.Trim()));
					}
					// A non-zero tnSettlement wins and tdTransactiondate is then ignored; zero
					// selects by date instead.
					if (tnSettlement != 0)
					{
						lcSql += " and settlementno = :settlementno";
						loCommand.Parameters.Add(new OracleParameter("settlementno", tnSettlement));
					}
					else
					{
						lcSql += " and :transactiondate between startdate and enddate";
						// Example: a date-time at 14:30 is bound as that day at midnight, and
						// between includes both ends, so a settlement whose enddate is that same
						// day stored at midnight still matches.
						loCommand.Parameters.Add(new OracleParameter("transactiondate", tdTransactiondate.Date));
					}
					// The Adds were made in the same order the placeholders were appended, which
					// positional binding needs.
					loCommand.CommandText = lcSql;
					loSession.moDataadapter = new OracleDataAdapter(loCommand);
					loSession.moDataadapter.Fill(loTable);
					// Sets "OK:Done" directly, with no "000:Done" step in between.
					loSession.gcErrormessage = "OK:Done";
				}
			}
			catch (Exception ex)
			{
				loSession.gcErrormessage = "Error : " + ex.Message;
			}
			return loTable;
		}

		/// <summary>The companies (scrips) traded on an exchange and book type.</summary>
		public DataTable CompanyForExchange_Booktype(string tcExchangecode, string tcBooktypecode, int tnFullstkcode, string tcDbfalias, int tnIndexorder, int tnDatasessionid, string tcMainstring, int tnAngleselection)
		{
			DataTable loTable = new DataTable();
			try
			{
				gcErrormessage = "";
				// Runs on this session's connection and status alone, since there is no session
				// argument.
				using (OracleCommand loCommand = gcConn.CreateCommand())
				{
					string lcSql = "select * from companyexchange where exchangecode = :exchangecode";
					// A null code becomes an empty string before Trim, so Trim cannot throw here;
					// the exchange filter is always applied, unlike the optional book type.
					loCommand.Parameters.Add(new OracleParameter("exchangecode", (tcExchangecode ?? "").Trim()));
					if (!string.IsNullOrWhiteSpace(tcBooktypecode))
					{
						lcSql += " and booktypecode = :booktypecode";
						loCommand.Parameters.Add(new OracleParameter("booktypecode", tcBooktypecode.Trim()));
					}
					// tcMainstring is appended raw after the existing where and its filters, so it
					// must continue the statement, for example with an and-clause or an order by;
					// a string that starts with where would give a second where.
					if (!string.IsNullOrWhiteSpace(tcMainstring))
						lcSql += " " + tcMainstring;
					loCommand.CommandText = lcSql;
					moDataadapter = new OracleDataAdapter(loCommand);
					moDataadapter.Fill(loTable);
					gcErrormessage = "000:Done";
				}
			}
			catch (Exception ex)
			{
				gcErrormessage = "Error : " + ex.Message;
			}
			return loTable;
		}

		/// <summary>
		/// The name of the file an exchange (or bank) sends for a date: its row in the exchange
		/// file names, given back in toFiles, with the file's format in tcFileformat.
		/// </summary>
		public string getExchfilenames(string tcExchange, DateTime tdTransactiondate, string tcFiletype, string tcBooktypecode, string tcBankcode,
			string tcBankfileformat, ldclasslibrary loLdcommon, out string tcFileformat, int tnSettlement, out DataTable toFiles)
		{
			ldclasslibrary loSession = loLdcommon ?? this;
			// The bank's format is the default; it changes only when the first row carries a
			// non-null fileformat.
			tcFileformat = tcBankfileformat;
			toFiles = new DataTable();
			try
			{
				loSession.gcErrormessage = "";
				using (OracleCommand loCommand = loSession.gcConn.CreateCommand())
				{
					// nvl on both sides makes a null bank code match rows that have no bank code,
					// so an exchange's own files are looked up with tcBankcode null and a bank's
					// files with its code.
					loCommand.CommandText = "select * from exchfilenames where exchangecode = :exchangecode and filetype = :filetype and nvl(bankcode, ' ') = nvl(:bankcode, ' ')";
					loCommand.Parameters.Add(new OracleParameter("exchangecode", tcExchange));
					loCommand.Parameters.Add(new OracleParameter("filetype", tcFiletype));
					loCommand.Parameters.Add(new OracleParameter("bankcode", tcBankcode));
					loSession.moDataadapter = new OracleDataAdapter(loCommand);
					loSession.moDataadapter.Fill(toFiles);
					loSession.gcErrormessage = "000:Done";
				}
				// With no row, the name is empty while the status stays "000:Done", toFiles is
				// empty and tcFileformat keeps the bank's value.
				if (toFiles.Rows.Count == 0)
					return "";
				// When several rows match, only the first is used, though toFiles still holds them
				// all.
				DataRow loRow = toFiles.Rows[0];
				if (toFiles.Columns.Contains("fileformat") && loRow["fileformat"] != DBNull.Value)
					tcFileformat = Convert.ToString(loRow["fileformat"]).Trim();
				// A stray { or } in the stored name makes string.Format throw a FormatException,
				// which the catch turns into an empty name and an "Error : " status. Example:
				// "BC{1}.txt" with tnSettlement 42 gives "BC42.txt".
				string lcName = toFiles.Columns.Contains("filename") ? Convert.ToString(loRow["filename"]).Trim() : "";
				// A name may hold the date as {0:ddMMyyyy} and the settlement as {1}.
				return string.Format(lcName, tdTransactiondate, tnSettlement);
			}
			catch (Exception ex)
			{
				loSession.gcErrormessage = "Error : " + ex.Message;
				return "";
			}
		}

		/// <summary>
		/// 1 when the period runs forward and lies inside the financial year, else 0 with the
		/// reason in gcErrormessage.
		/// </summary>
		public int datecheck(DateTime tdStartdate, DateTime tdEnddate, DateTime tdYearstart, DateTime tdYearend)
		{
			// Only the date parts are compared, so the time of day never decides, and a start
			// equal to the end passes.
			if (tdStartdate.Date > tdEnddate.Date)
			{
				gcErrormessage = "Start date cannot be after end date";
				return 0;
			}
			// Both year bounds are inclusive: a period running from tdYearstart to tdYearend
			// returns 1, while one ending a day after tdYearend returns 0.
			if (tdStartdate.Date < tdYearstart.Date || tdEnddate.Date > tdYearend.Date)
			{
				gcErrormessage = "Dates must lie in the financial year " + tdYearstart.ToString("dd/MM/yyyy") + " to " + tdYearend.ToString("dd/MM/yyyy");
				return 0;
			}
			return 1;
		}
	}
}
