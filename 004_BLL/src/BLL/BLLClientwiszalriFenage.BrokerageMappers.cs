/*
 * Converts rows of brokerage result tables into Model.getClientBrokerage objects, with one mapper
 * each for per-account, per-terminal and per-exchange-segment results. Before mapping, each mapper
 * is given the source DataTable through its Table field. Each optional column is checked against
 * that table, so a missing column leaves an empty string or a zero in place of an exception.
 * Amount columns go through bllBase.Double and then FormatNumber with 2, and text columns go
 * through the bllBase string helpers. Apart from that one table per instance, the mappers share no
 * state.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using Model;

namespace BLL;

public partial class BLLClientwiszalriFenage : BllDisposable
{
	/// <summary>
	/// Maps per-account rows; it is the only mapper here that fills AccountCode, AccountName and
	/// the two rank fields.
	/// </summary>
	private sealed class AccountBrokerageMapper
	{
		/// <summary>
		/// Must be set before MapAccountBrokerage is called, and should be the table the rows
		/// belong to: column presence is checked on Table, but values are read from the row, so a
		/// column present in Table but absent from the row's own table would throw from the row
		/// indexer.
		/// </summary>
		public DataTable Table;

		/// <summary>
		/// Every field has a default, so a sparse table still maps; for example, a table holding
		/// only Account_Code and BROKERAGE yields AccountName "", both ranks 0, every other amount
		/// 0.0, and Brokerage as FormatNumber of that column's double.
		/// </summary>
		internal Model.getClientBrokerage MapAccountBrokerage(DataRow row)
		{
			return new Model.getClientBrokerage
			{
				AccountCode = ((!Table.Columns.Contains("Account_Code")) ? "" : bllBase.StringWithoutTrim(row["Account_Code"], true)),
				AccountName = ((!Table.Columns.Contains("Sauda_Account")) ? "" : bllBase.StringWithoutTrim(row["Sauda_Account"], true)),
				nGrossBrokrank = (Table.Columns.Contains("GrossBrokRank") ? bllBase.Int64(row["GrossBrokRank"]) : 0),
				nNetBrokrank = (Table.Columns.Contains("NetBrokRank") ? bllBase.Int64(row["NetBrokRank"]) : 0),
				NorBrok = ((!Table.Columns.Contains("Nornal_Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Nornal_Brokerage"]), 2)),
				Nnorrefund = ((!Table.Columns.Contains("Nrefund_Nbrok")) ? 0.0 : FormatNumber(bllBase.Double(row["Nrefund_Nbrok"]), 2)),
				DelBrok = ((!Table.Columns.Contains("Delivery_Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Delivery_Brokerage"]), 2)),
				Ndelrefund = ((!Table.Columns.Contains("Nrefund_Ddelivery")) ? 0.0 : FormatNumber(bllBase.Double(row["Nrefund_Ddelivery"]), 2)),
				FutBrok = ((!Table.Columns.Contains("Futures_Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Futures_Brokerage"]), 2)),
				Nfutrefund = ((!Table.Columns.Contains("Nrefund_Futures")) ? 0.0 : FormatNumber(bllBase.Double(row["Nrefund_Futures"]), 2)),
				OptBrok = ((!Table.Columns.Contains("Options_Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Options_Brokerage"]), 2)),
				Noptrefund = ((!Table.Columns.Contains("Nrefund_Options")) ? 0.0 : FormatNumber(bllBase.Double(row["Nrefund_Options"]), 2)),
				Brokerage = ((!Table.Columns.Contains("BROKERAGE")) ? 0.0 : FormatNumber(bllBase.Double(row["BROKERAGE"]), 2)),
				Refund = ((!Table.Columns.Contains("REFUND")) ? 0.0 : FormatNumber(bllBase.Double(row["REFUND"]), 2)),
				BalanceBrok = ((!Table.Columns.Contains("Net_Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Net_Brokerage"]), 2)),
				InclTax = ((!Table.Columns.Contains("Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Brokerage"]), 2)),
				CexchLevel = ((!Table.Columns.Contains("cExCHLevel")) ? "" : bllBase.String(row["cExCHLevel"], true))
			};
		}
	}

	/// <summary>
	/// Maps per-terminal rows: the same amount columns as the account mapper, with STerminal in
	/// place of the account code, name and ranks, which stay at their defaults.
	/// </summary>
	private sealed class TerminalBrokerageMapper
	{
		/// <summary>
		/// Same precondition as the account mapper: assign it before mapping, and use the rows' own
		/// table.
		/// </summary>
		public DataTable Table;

		public TerminalBrokerageMapper()
		{
		}

		/// <summary>
		/// Absent amount columns become 0.0 and absent text columns become "", so the result never
		/// depends on which optional columns the query returned.
		/// </summary>
		internal Model.getClientBrokerage MapTerminalBrokerage(DataRow row)
		{
			return new Model.getClientBrokerage
			{
				STerminal = ((!Table.Columns.Contains("Terminal")) ? "" : bllBase.StringWithoutTrim(row["Terminal"], true)),
				NorBrok = ((!Table.Columns.Contains("Nornal_Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Nornal_Brokerage"]), 2)),
				Nnorrefund = ((!Table.Columns.Contains("Nrefund_Nbrok")) ? 0.0 : FormatNumber(bllBase.Double(row["Nrefund_Nbrok"]), 2)),
				DelBrok = ((!Table.Columns.Contains("Delivery_Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Delivery_Brokerage"]), 2)),
				Ndelrefund = ((!Table.Columns.Contains("Nrefund_Ddelivery")) ? 0.0 : FormatNumber(bllBase.Double(row["Nrefund_Ddelivery"]), 2)),
				FutBrok = ((!Table.Columns.Contains("Futures_Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Futures_Brokerage"]), 2)),
				Nfutrefund = ((!Table.Columns.Contains("Nrefund_Futures")) ? 0.0 : FormatNumber(bllBase.Double(row["Nrefund_Futures"]), 2)),
				OptBrok = ((!Table.Columns.Contains("Options_Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Options_Brokerage"]), 2)),
				Noptrefund = ((!Table.Columns.Contains("Nrefund_Options")) ? 0.0 : FormatNumber(bllBase.Double(row["Nrefund_Options"]), 2)),
				Brokerage = ((!Table.Columns.Contains("BROKERAGE")) ? 0.0 : FormatNumber(bllBase.Double(row["BROKERAGE"]), 2)),
				Refund = ((!Table.Columns.Contains("REFUND")) ? 0.0 : FormatNumber(bllBase.Double(row["REFUND"]), 2)),
				BalanceBrok = ((!Table.Columns.Contains("Net_Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Net_Brokerage"]), 2)),
				InclTax = ((!Table.Columns.Contains("Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Brokerage"]), 2)),
				CexchLevel = ((!Table.Columns.Contains("cExCHLevel")) ? "" : bllBase.String(row["cExCHLevel"], true))
			};
		}
	}

	/// <summary>
	/// Maps per-exchange rows, adding NVallan, exchange segment, group, book type and transaction
	/// date to the shared amount fields.
	/// </summary>
	private sealed class ExchangzalriFenageMapper
	{
		public DataTable Table;

		public ExchangzalriFenageMapper()
		{
		}

		/// <summary>
		/// Unlike the other two mappers, this one cannot map a table that lacks a date column,
		/// because of the unguarded TxnDate read below.
		/// </summary>
		internal Model.getClientBrokerage MapExchangzalriFenage(DataRow row)
		{
			return new Model.getClientBrokerage
			{
				NVallan = ((!Table.Columns.Contains("Nvallan")) ? 0 : bllBase.Int32(row["Nvallan"])),
				ExchCode = ((!Table.Columns.Contains("ExchSeg")) ? "" : bllBase.String(row["ExchSeg"], true)),
				Egroup = ((!Table.Columns.Contains("eGroup")) ? "" : bllBase.String(row["eGroup"], true)),
				BookType = ((!Table.Columns.Contains("BookType")) ? "" : bllBase.String(row["BookType"], true)),
				TxnDate = bllBase.DateTime(row["txndate"]),
				NorBrok = ((!Table.Columns.Contains("Nornal_Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Nornal_Brokerage"]), 2)),
				Nnorrefund = ((!Table.Columns.Contains("Nrefund_Nbrok")) ? 0.0 : FormatNumber(bllBase.Double(row["Nrefund_Nbrok"]), 2)),
				DelBrok = ((!Table.Columns.Contains("Delivery_Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Delivery_Brokerage"]), 2)),
				Ndelrefund = ((!Table.Columns.Contains("Nrefund_Ddelivery")) ? 0.0 : FormatNumber(bllBase.Double(row["Nrefund_Ddelivery"]), 2)),
				FutBrok = ((!Table.Columns.Contains("Futures_Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Futures_Brokerage"]), 2)),
				Nfutrefund = ((!Table.Columns.Contains("Nrefund_Futures")) ? 0.0 : FormatNumber(bllBase.Double(row["Nrefund_Futures"]), 2)),
				OptBrok = ((!Table.Columns.Contains("Options_Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Options_Brokerage"]), 2)),
				Noptrefund = ((!Table.Columns.Contains("Nrefund_Options")) ? 0.0 : FormatNumber(bllBase.Double(row["Nrefund_Options"]), 2)),
				Brokerage = ((!Table.Columns.Contains("BROKERAGE")) ? 0.0 : FormatNumber(bllBase.Double(row["BROKERAGE"]), 2)),
				Refund = ((!Table.Columns.Contains("REFUND")) ? 0.0 : FormatNumber(bllBase.Double(row["REFUND"]), 2)),
				BalanceBrok = ((!Table.Columns.Contains("Net_Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Net_Brokerage"]), 2)),
				InclTax = ((!Table.Columns.Contains("Brokerage")) ? 0.0 : FormatNumber(bllBase.Double(row["Brokerage"]), 2)),
				CexchLevel = ((!Table.Columns.Contains("cExCHLevel")) ? "" : bllBase.String(row["cExCHLevel"], true))
			};
		}
	}

	/// <summary>
	/// Holds a source table together with an optional fallback transaction date; no mapping logic
	/// lives in this class.
	/// </summary>
	private sealed class BrokerageRowReader
	{
		public DataTable Table;

		/// <summary>
		/// Nullable, so null means no default transaction date has been supplied.
		/// </summary>
		public DateTime? DefaultTxnDate;

		public BrokerageRowReader()
		{
		}
	}
}
