/*
 * Turns rows of loosely shaped DataTables into client list, client sub-info and financial
 * statement objects, then groups ledger entries under each matching client as report entries. Each
 * mapper looks up its column names through Reports.StringTable and mostly checks the owning
 * table's columns before reading, falling back to an empty string, zero, false or a configured
 * default. ReportBuilder works on the two lists in its ReportAccumulator plus its own ledger list,
 * and all of these, like each mapper's table, must be assigned before its methods run.
 * ClientMatchFilter holds a single client code and supplies the predicates passed to the LINQ
 * calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows.Forms;
using BLL;
using Model;
using Reports;

namespace BLL
{
	public partial class bllFinanceScreen : BllDisposable
	{
		private sealed partial class ClientListContext
		{
			/// <summary>
			/// Builds one client from a row of Table, guarding almost every field with
			/// Columns.Contains so a missing column yields a blank value instead of an indexer
			/// exception.
			/// </summary>
			internal getClientlisttable ToClientListTable(DataRow row)
			{
				getClientlisttable client = new getClientlisttable();
				getClientlisttable ObjgetClientlisttable = client;
				string SOWNCODE;
				// The own code and FIBSACCT are read with StringWithoutTrim, unlike the other text
				// fields. The own code is the key ClientMatchFilter compares against ledger client
				// codes, which are also read untrimmed, so any surrounding spaces must agree on
				// both sides.
				if (!Table.Columns.Contains(Reports.StringTable.GetString(132611))) SOWNCODE = ""; else SOWNCODE = bllBase.StringWithoutTrim(row[Reports.StringTable.GetString(132611)], true);
				ObjgetClientlisttable.OOWNCODE = SOWNCODE;
				client.FIBSACCT = (Table.Columns.Contains(Reports.StringTable.GetString(107743)) ? bllBase.StringWithoutTrim(row[Reports.StringTable.GetString(107743)], true) : "");
				client.BRCODE = (Table.Columns.Contains(Reports.StringTable.GetString(198031)) ? bllBase.String(row[Reports.StringTable.GetString(198031)], true) : "");
				client.CTERMCODE = (Table.Columns.Contains(Reports.StringTable.GetString(193189)) ? bllBase.String(row[Reports.StringTable.GetString(193189)], true) : "");
				client.FIBSTYPE = (Table.Columns.Contains(Reports.StringTable.GetString(1025034)) ? bllBase.String(row[Reports.StringTable.GetString(1025034)], true) : "");
				client.CODE = (Table.Columns.Contains(Reports.StringTable.GetString(198022)) ? bllBase.String(row[Reports.StringTable.GetString(198022)], true) : "");
				client.FAMILY = (Table.Columns.Contains(Reports.StringTable.GetString(203447)) ? bllBase.String(row[Reports.StringTable.GetString(203447)], true) : "");
				client.SUBCODE = (Table.Columns.Contains(Reports.StringTable.GetString(996285)) ? bllBase.String(row[Reports.StringTable.GetString(996285)], true) : "");
				client.GROUPCODE = (Table.Columns.Contains(Reports.StringTable.GetString(477273)) ? bllBase.String(row[Reports.StringTable.GetString(477273)], true) : "");
				client.SUBFAMILY = (Table.Columns.Contains(Reports.StringTable.GetString(1071636)) ? bllBase.String(row[Reports.StringTable.GetString(1071636)], true) : "");
				client.CINTRODUCERCODE = (Table.Columns.Contains(Reports.StringTable.GetString(193536)) ? bllBase.String(row[Reports.StringTable.GetString(193536)], true) : "");
				client.CRELATIONSHIPCODE = (Table.Columns.Contains(Reports.StringTable.GetString(193567)) ? bllBase.String(row[Reports.StringTable.GetString(193567)], true) : "");
				client.DEALERCODE = (Table.Columns.Contains(Reports.StringTable.GetString(1071655)) ? bllBase.String(row[Reports.StringTable.GetString(1071655)], true) : "");
				// A missing count column gives 0L, not an empty value.
				client.TOTALRECORDS = (Table.Columns.Contains(Reports.StringTable.GetString(286250)) ? bllBase.Int64(row[Reports.StringTable.GetString(286250)]) : 0L);
				client.TOMailAddress = (Table.Columns.Contains(Reports.StringTable.GetString(31309)) ? bllBase.String(row[Reports.StringTable.GetString(31309)], true) : "");
				client.CCMailAddress = (Table.Columns.Contains(Reports.StringTable.GetString(31338)) ? bllBase.String(row[Reports.StringTable.GetString(31338)], true) : "");
				client.BCCMailAddress = (Table.Columns.Contains(Reports.StringTable.GetString(31355)) ? bllBase.String(row[Reports.StringTable.GetString(31355)], true) : "");
				getClientlisttable ObjgetClientlisttable2 = client;
				bool FStockExchange;
				// StockExchange is true only when the column exists and its text equals the
				// looked-up value exactly; a missing column or any other text gives false.
				if (Table.Columns.Contains(Reports.StringTable.GetString(477002))) FStockExchange = (bllBase.String(row[Reports.StringTable.GetString(477002)], true) == Reports.StringTable.GetString(14894)); else FStockExchange = false;
				ObjgetClientlisttable2.StockExchange = FStockExchange;
				client.Address1 = (Table.Columns.Contains(Reports.StringTable.GetString(303471)) ? bllBase.String(row[Reports.StringTable.GetString(303471)], true) : "");
				client.Address2 = (Table.Columns.Contains(Reports.StringTable.GetString(303540)) ? bllBase.String(row[Reports.StringTable.GetString(303540)], true) : "");
				client.Address3 = (Table.Columns.Contains(Reports.StringTable.GetString(303557)) ? bllBase.String(row[Reports.StringTable.GetString(303557)], true) : "");
				client.State = (Table.Columns.Contains(Reports.StringTable.GetString(303512)) ? bllBase.String(row[Reports.StringTable.GetString(303512)], true) : "");
				client.CityName = (Table.Columns.Contains(Reports.StringTable.GetString(303488)) ? bllBase.String(row[Reports.StringTable.GetString(303488)], true) : "");
				client.PinCode = (Table.Columns.Contains(Reports.StringTable.GetString(303497)) ? bllBase.String(row[Reports.StringTable.GetString(303497)], true) : "");
				client.PANNumber = (Table.Columns.Contains(Reports.StringTable.GetString(467482)) ? bllBase.String(row[Reports.StringTable.GetString(467482)], true) : "");
				// RECORDNUMBER is the row's one-based position, so the first row gets 1. IndexOf
				// is a linear search, and a row that is not in Table returns -1, giving 0.
				client.RECORDNUMBER = Table.Rows.IndexOf(row) + 1;
				return client;
			}
		}

		/// <summary>
		/// Maps a row to ClientSubInfo; SourceTable must be set first, and each absent column
		/// leaves its field as an empty string.
		/// </summary>
		private sealed class ClientSubInfoRowMapper
		{
			public DataTable SourceTable;

			public ClientSubInfoRowMapper()
			{

			}

			internal ClientSubInfo ToClientSubInfo(DataRow row)
			{
				// The own code is read through bllBase.String here, not through the
				// StringWithoutTrim call used in ToClientListTable.
				ClientSubInfo subInfo = new ClientSubInfo
				{
					ClientSubOwnCode = (SourceTable.Columns.Contains(Reports.StringTable.GetString(132611)) ? bllBase.String(row[Reports.StringTable.GetString(132611)], true) : "")
				};
				ClientSubInfo ObjClientSubInfo = subInfo;
				string SClientFOMarac;
				if (SourceTable.Columns.Contains(Reports.StringTable.GetString(1187974))) SClientFOMarac = bllBase.String(row[Reports.StringTable.GetString(1187974)], true); else SClientFOMarac = "";
				ObjClientSubInfo.ClientFOMarac = SClientFOMarac;
				subInfo.ClientMarac = (SourceTable.Columns.Contains(Reports.StringTable.GetString(1187995)) ? bllBase.String(row[Reports.StringTable.GetString(1187995)], true) : "");
				return subInfo;
			}
		}

		/// <summary>
		/// Maps ledger rows; the caller fills SourceTable and the two defaults, which stand in
		/// whenever the settlement or transaction date column is missing or holds its empty marker.
		/// </summary>
		private sealed class FinancialGridSource
		{
			public DataTable SourceTable;

			public int? DefaultSettlement;

			public DateTime? DefaultTransactionDate;

			public FinancialGridSource()
			{

			}

			internal FinancialStatementEntity ToFinancialStatementEntity(DataRow row)
			{
				FinancialStatementEntity Fin = new FinancialStatementEntity
				{
					EntryDate = BLLConverter.GetDateTime(row, Reports.StringTable.GetString(287338)),
					Voucher = BLLConverter.GetString(row, Reports.StringTable.GetString(492782)),
					Description = BLLConverter.GetString(row, Reports.StringTable.GetString(492848))
				};
				FinancialStatementEntity ObjFin = Fin;
				double DrAmt;
				// Debit prefers the first column; when it is absent the alternate column is read
				// without a Contains check.
				if (SourceTable.Columns.Contains(Reports.StringTable.GetString(492799))) DrAmt = bllBase.Double(row[Reports.StringTable.GetString(492799)]); else DrAmt = bllBase.Double(row[Reports.StringTable.GetString(1188012)]);
				ObjFin.DrAmt = DrAmt;
				Fin.CrAmt = BLLConverter.GetDouble(row, Reports.StringTable.GetString(492816));
				Fin.FinalAmt = BLLConverter.GetDouble(row, Reports.StringTable.GetString(748278));
				Fin.BankName = BLLConverter.GetString(row, Reports.StringTable.GetString(131321));
				Fin.ChequeName = BLLConverter.GetString(row, Reports.StringTable.GetString(492916));
				Fin.ExchangeName = BLLConverter.GetString(row, Reports.StringTable.GetString(306251));
				Fin.BookType = BLLConverter.GetString(row, Reports.StringTable.GetString(204071));
				Fin.SpecialString = BLLConverter.GetString(row, Reports.StringTable.GetString(492884));
				// A settlement column holding a nonzero value, such as 5, gives 5; a value of 0 or
				// a missing column gives DefaultSettlement, which may be null.
				Fin.Settlement = (SourceTable.Columns.Contains(Reports.StringTable.GetString(205014)) ? ((bllBase.Int32(row[Reports.StringTable.GetString(205014)]) != 0) ? new int?(bllBase.Int32(row[Reports.StringTable.GetString(205014)])) : this.DefaultSettlement) : this.DefaultSettlement);
				Fin.ClientCode = BLLConverter.GetStringWithoutTrim(row, Reports.StringTable.GetString(31232));
				Fin.ClientName = (SourceTable.Columns.Contains(Reports.StringTable.GetString(203136)) ? bllBase.String(row[Reports.StringTable.GetString(203136)], true) : "");
				Fin.BankReco = BLLConverter.GetInt32(row, Reports.StringTable.GetString(492961));
				// Joins the bank reconciliation number, a separator string and the voucher text,
				// so reco 12 with voucher V1 becomes 12, the separator, then V1.
				Fin.RecoVocher = BLLConverter.GetInt32(row, Reports.StringTable.GetString(492961)).ToString() + Reports.StringTable.GetString(11675) + BLLConverter.GetString(row, Reports.StringTable.GetString(492782));
				Fin.ModeType = (SourceTable.Columns.Contains(Reports.StringTable.GetString(1188029)) ? bllBase.String(row[Reports.StringTable.GetString(1188029)], true) : "");
				// The final amount is split by sign: a positive value goes to DrRunning and a
				// negative one to CrRunning with its sign kept. For -250, DrRunning is 0 and
				// CrRunning is -250; 0 leaves both at 0.
				Fin.DrRunning = ((BLLConverter.GetDouble(row, Reports.StringTable.GetString(748278)) > 0.0) ? BLLConverter.GetDouble(row, Reports.StringTable.GetString(748278)) : 0.0);
				Fin.CrRunning = ((BLLConverter.GetDouble(row, Reports.StringTable.GetString(748278)) < 0.0) ? BLLConverter.GetDouble(row, Reports.StringTable.GetString(748278)) : 0.0);
				// A stored date equal to the fixed date parsed by Convert.ToDateTime (current
				// culture) counts as empty and is replaced by DefaultTransactionDate, as is a
				// missing column.
				Fin.TransactionDate = (SourceTable.Columns.Contains(Reports.StringTable.GetString(317026)) ? ((bllBase.DateTime(row[Reports.StringTable.GetString(317026)]) != Convert.ToDateTime(Reports.StringTable.GetString(110395))) ? new DateTime?(bllBase.DateTime(row[Reports.StringTable.GetString(317026)])) : DefaultTransactionDate) : DefaultTransactionDate);
				Fin.BookTypeCode = (SourceTable.Columns.Contains(Reports.StringTable.GetString(204090)) ? bllBase.String(row[Reports.StringTable.GetString(204090)], true) : "");
				Fin.Product = (SourceTable.Columns.Contains(Reports.StringTable.GetString(483689)) ? bllBase.Int32(row[Reports.StringTable.GetString(483689)]) : 0);
				Fin.Descript = (SourceTable.Columns.Contains(Reports.StringTable.GetString(748251)) ? bllBase.Int32(row[Reports.StringTable.GetString(748251)]) : 0);
				Fin.EntryCode = BLLConverter.GetInt32(row, Reports.StringTable.GetString(1139458));
				// This reuses the debit amount resolved above, so the alternate debit column is
				// honoured here as well.
				Fin.DrCrCombine = Convert.ToString(DrAmt) + Reports.StringTable.GetString(34794) + Convert.ToString(bllBase.Double(row[Reports.StringTable.GetString(492816)]));
				// A missing branch column falls back to a looked-up string rather than an empty
				// one.
				Fin.CBRANCHCODE = (SourceTable.Columns.Contains(Reports.StringTable.GetString(107871)) ? bllBase.String(row[Reports.StringTable.GetString(107871)], true) : Reports.StringTable.GetString(8730));
				Fin.cUtrnumber = BLLConverter.GetString(row, Reports.StringTable.GetString(193602));
				return Fin;
			}
		}

		/// <summary>
		/// Shared state for report building; both lists are null until the caller assigns them.
		/// </summary>
		private sealed class ReportAccumulator
		{
			public List<getClientlisttable> ClientList;

			public List<FinancialReportEntity> ReportEntries;

			public ReportAccumulator()
			{

			}
		}

		/// <summary>
		/// Needs LedgerEntries and ReportState, with both of its lists, set before
		/// AddClientReportEntry is called.
		/// </summary>
		private sealed class ReportBuilder
		{
			public List<FinancialStatementEntity> LedgerEntries;

			public ReportAccumulator ReportState;

			public ReportBuilder()
			{

			}

			/// <summary>
			/// Adds a report entry only when some client's OOWNCODE equals the given code;
			/// otherwise nothing changes. Calling it twice for the same code adds two entries.
			/// </summary>
			internal void AddClientReportEntry(ClientCodeRecord<string> clientIdentity)
			{
				ClientMatchFilter filter = new ClientMatchFilter();
				filter.ClientIdentity = clientIdentity;
				// The guard also keeps FirstOrDefault below from returning null, since
				// MatchesClient and MatchesClientForName apply the same comparison.
				if (ReportState.ClientList.Any(new Func<getClientlisttable, bool>(filter.MatchesClient)))
				{
					// The entry's name is the FIBSACCT of the first matching client, so with
					// duplicate own codes the earliest one wins. The ledger list holds every entry
					// whose ClientCode equals the code.
					ReportState.ReportEntries.Add(new FinancialReportEntity
					{
						CCLIENTCODE = filter.ClientIdentity.ClientCode,
						CCLIENTNAME = Convert.ToString(ReportState.ClientList.Where(new Func<getClientlisttable, bool>(filter.MatchesClientForName)).FirstOrDefault<getClientlisttable>().FIBSACCT),
						ListLedger = LedgerEntries.Where(new Func<FinancialStatementEntity, bool>(filter.MatchesLedgerClient)).ToList<FinancialStatementEntity>()
					});
				}
			}
		}

		/// <summary>
		/// Holds a single client code so that one instance can supply all three predicates for a
		/// single report entry.
		/// </summary>
		private sealed class ClientMatchFilter
		{
			public ClientCodeRecord<string> ClientIdentity;

			public ClientMatchFilter()
			{

			}

			internal bool MatchesClient(getClientlisttable client)
			{
				return client.OOWNCODE == this.ClientIdentity.ClientCode;
			}

			internal bool MatchesClientForName(getClientlisttable client)
			{
				return client.OOWNCODE == this.ClientIdentity.ClientCode;
			}

			internal bool MatchesLedgerClient(FinancialStatementEntity entry)
			{
				// string.Equals compares ordinally and case-sensitively with no trimming, and it
				// is called on entry.ClientCode, so that field must not be null.
				return entry.ClientCode.Equals(this.ClientIdentity.ClientCode);
			}
		}

		/// <summary>
		/// Groups a grid filter, its criteria and the owning bllFinanceScreen into a single object;
		/// each field is null until assigned.
		/// </summary>
		private sealed class FilterContext
		{
			public FinancialGridFilter GridFilter;

			public FinanceFilterCriteria Criteria;

			public bllFinanceScreen Owner;

			public FilterContext()
			{
			}
		}
	}
}
