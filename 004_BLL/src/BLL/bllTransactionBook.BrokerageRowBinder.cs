/*
 * Maps one result row into a getClientBrokerage record inside the nested BrokerageRowBinder. The
 * amounts come from the row, while the book type, exchange code and record count come from the
 * binder's own state. The file also declares BrokerageQueryState, which holds an optional amount
 * filter, an optional id filter and a source table.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
	public partial class bllTransactionBook : BllDisposable
	{
		private sealed partial class BrokerageRowBinder
		{
			/// <summary>
			/// Every field is guarded by a column check, so one method can map result tables of
			/// different shapes; a missing column gives an empty string, 0, or for the terminal
			/// code the localized ALL text.
			/// </summary>
			internal getClientBrokerage MapToClientBrokerage(DataRow record)
			{
				// Column presence is checked on ResultTable, not on record.Table, so every record
				// passed in must come from a table that has ResultTable's columns. Each amount is
				// read as a double and passed to FormatNumber with 2 decimals. BookType, ExchCode
				// and NVallan come from the binder, so they are the same for every row one binder
				// maps.
				return new getClientBrokerage
				{
					AccountCode   = ResultTable.Columns.Contains("AccCode")       ? bllBase.String(record["AccCode"], true) : "",
					AccountName   = ResultTable.Columns.Contains("CustAccName")   ? bllBase.String(record["CustAccName"], true) :"",
					NorBrok       = ResultTable.Columns.Contains("NTotBrok")      ? bllCashSegmentCumulative.FormatNumber(bllBase.Double(record["NTotBrok"]), 2) : 0,
					Nnorrefund    = ResultTable.Columns.Contains("NTotRefund")    ? bllCashSegmentCumulative.FormatNumber(bllBase.Double(record["NTotRefund"]), 2) : 0,
					DelBrok       = ResultTable.Columns.Contains("DTotBrok")      ? bllCashSegmentCumulative.FormatNumber(bllBase.Double(record["DTotBrok"]), 2) : 0,
					Ndelrefund    = ResultTable.Columns.Contains("DTotRefund")    ? bllCashSegmentCumulative.FormatNumber(bllBase.Double(record["DTotRefund"]), 2) : 0,
					FutBrok       = ResultTable.Columns.Contains("FTotBrok")      ? bllCashSegmentCumulative.FormatNumber(bllBase.Double(record["FTotBrok"]), 2) : 0,
					Nfutrefund    = ResultTable.Columns.Contains("FTotRefund")    ? bllCashSegmentCumulative.FormatNumber(bllBase.Double(record["FTotRefund"]), 2) : 0,
					OptBrok       = ResultTable.Columns.Contains("OTotBrok")      ? bllCashSegmentCumulative.FormatNumber(bllBase.Double(record["OTotBrok"]), 2) : 0,
					Noptrefund    = ResultTable.Columns.Contains("OTotRefund")    ? bllCashSegmentCumulative.FormatNumber(bllBase.Double(record["OTotRefund"]), 2) : 0,
					Brokerage     = ResultTable.Columns.Contains("Brokerage")     ? bllCashSegmentCumulative.FormatNumber(bllBase.Double(record["Brokerage"]), 2) : 0,
					BalanceBrok   = ResultTable.Columns.Contains("BalanceBrok")   ? bllCashSegmentCumulative.FormatNumber(bllBase.Double(record["BalanceBrok"]), 2) : 0,
					CtermCode     = ResultTable.Columns.Contains("CTERMCODE")     ? bllBase.String(record["CTERMCODE"],true) : AldeRia.Global.LangMessage.Settings.Default.ALL,
					STerminal     = ResultTable.Columns.Contains("STERMINAL")     ? bllBase.String(record["STERMINAL"],true) : "",
					BookType      = this.BookType,
					NVallan       = RecordCount,
					ExchCode      = this.ExchCode
				};
			}
		}

		private sealed partial class BrokerageQueryState
		{
			/// <summary>
			/// Both filters are nullable, so null can mean "no filter", which stays distinct from a
			/// filter of 0.
			/// </summary>
			public double? AmountFilter;
			public long? IdFilter;
			public DataTable SourceTable;

			/// <summary>
			/// Does nothing, so all three fields start out null.
			/// </summary>
			public BrokerageQueryState()
			{
			}
		}
	}
}
