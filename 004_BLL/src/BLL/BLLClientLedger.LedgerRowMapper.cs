/*
 * Turns one DataRow of a ledger query into a ClientLedger, one property per column. MapRow checks
 * the mapper's Table schema before every read, so a result set holding only some of the columns
 * still maps: a missing text column becomes "" and a missing numeric one becomes 0. Each value is
 * read through either bllBase.String/Double or a BLLConverter helper, depending on the property.
 * BatchState pairs a DataTable with a start and an end index.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
	public partial class BLLClientLedger : BllDisposable
	{
		private sealed partial class LedgerRowMapper
		{
			/// <summary>
			/// Precondition: dr must come from a table with the same columns as Table. Presence is
			/// tested on Table but the value is read from dr, and the DataRow indexer throws
			/// ArgumentException for a column its own table lacks. Each call returns a new object.
			/// </summary>
			internal ClientLedger MapRow(DataRow dr)
			{
				ClientLedger clientLedger = new ClientLedger();
				// clientLedger2 through clientLedger5 are only aliases of clientLedger, so
				// assigning through them sets the same object.
				ClientLedger clientLedger2 = clientLedger;
				clientLedger2.CCLIENTCODE = (Table.Columns.Contains(LedgerColumns.CCLIENTCODE) ? bllBase.String(dr[LedgerColumns.CCLIENTCODE], true) : "");
				ClientLedger clientLedger3 = clientLedger;
				clientLedger3.CCLIENTNAME = ((!Table.Columns.Contains(LedgerColumns.CCLIENTNAME)) ? "" : bllBase.String(dr[LedgerColumns.CCLIENTNAME], true));
				clientLedger.CBRANCHCODE = (Table.Columns.Contains(LedgerColumns.CBRANCHCODE_NEW) ? bllBase.String(dr[LedgerColumns.CBRANCHCODE_NEW], true) : "");
				// A few columns are looked up by literal name rather than a LedgerColumns
				// constant. If the literal does not name a column in Table, the property takes its
				// default instead of throwing.
				clientLedger.cClientbank = ((!Table.Columns.Contains("cClientbank")) ? "" : BLLConverter.GetString(dr, "cClientbank"));
				clientLedger.nBalancemargin = ((!Table.Columns.Contains("nBalancemargin")) ? 0.0 : BLLConverter.GetDouble(dr, "nBalancemargin"));
				clientLedger.cClibankacctno = ((!Table.Columns.Contains("cClibankacctno")) ? "" : BLLConverter.GetString(dr, "cClibankacctno"));
				clientLedger.cIfsccode = ((!Table.Columns.Contains("cIfsccode")) ? "" : BLLConverter.GetString(dr, "cIfsccode"));
				// An absent column gives 0L, so a zero cheque number looks the same as a result
				// set without this column.
				clientLedger.nAutoChequeno = ((!Table.Columns.Contains("nAutoChequeno")) ? 0L : BLLConverter.GetInt64(dr, "nAutoChequeno"));
				clientLedger.cMobile = ((!Table.Columns.Contains(LedgerColumns.CMOBILE_2)) ? "" : bllBase.String(dr[LedgerColumns.CMOBILE_2], true));
				clientLedger.NFINBALANCE = ((!Table.Columns.Contains(LedgerColumns.NFINBALANCE_2)) ? 0.0 : bllBase.Double(dr[LedgerColumns.NFINBALANCE_2]));
				clientLedger.NCOLLATERAL = ((!Table.Columns.Contains(LedgerColumns.NCOLLATERAL_2)) ? 0.0 : bllBase.Double(dr[LedgerColumns.NCOLLATERAL_2]));
				clientLedger.NSECSETTLE = ((!Table.Columns.Contains(LedgerColumns.NSECSETTLE_2)) ? 0.0 : bllBase.Double(dr[LedgerColumns.NSECSETTLE_2]));
				clientLedger.NFUNDSETTLE = ((!Table.Columns.Contains(LedgerColumns.NFUNDSETTLE_2)) ? 0.0 : bllBase.Double(dr[LedgerColumns.NFUNDSETTLE_2]));
				clientLedger.NPLEDGEVALUE = ((!Table.Columns.Contains("nPledgevalue")) ? 0.0 : BLLConverter.GetDouble(dr, "nPledgevalue"));
				clientLedger.NSECURITYVALUE = ((!Table.Columns.Contains(LedgerColumns.NSECURITYVALUE_2)) ? 0.0 : bllBase.Double(dr[LedgerColumns.NSECURITYVALUE_2]));
				clientLedger.NINTERESTAMOUNT = ((!Table.Columns.Contains(LedgerColumns.NINTERESTAMOUNT_2)) ? 0.0 : bllBase.Double(dr[LedgerColumns.NINTERESTAMOUNT_2]));
				clientLedger.NTOTALBALANCE = ((!Table.Columns.Contains(LedgerColumns.NTOTALBALANCE_2)) ? 0.0 : bllBase.Double(dr[LedgerColumns.NTOTALBALANCE_2]));
				clientLedger.NDERMARBALANCE = ((!Table.Columns.Contains(LedgerColumns.NDERMARBALANCE_2)) ? 0.0 : bllBase.Double(dr[LedgerColumns.NDERMARBALANCE_2]));
				clientLedger.NOSOBL = ((!Table.Columns.Contains(LedgerColumns.NOSOBL_2)) ? 0.0 : bllBase.Double(dr[LedgerColumns.NOSOBL_2]));
				clientLedger.NSTOCKPAYIN = ((!Table.Columns.Contains(LedgerColumns.NSTOCKPAYIN_2)) ? 0.0 : bllBase.Double(dr[LedgerColumns.NSTOCKPAYIN_2]));
				clientLedger.NTURNOVER = ((!Table.Columns.Contains(LedgerColumns.NTURNOVER_2)) ? 0.0 : bllBase.Double(dr[LedgerColumns.NTURNOVER_2]));
				ClientLedger clientLedger4 = clientLedger;
				// Both fund-retain columns must be present; if either is missing the total is 0
				// even when the other exists. The block amount is added only when it is positive:
				// retain 500 with block -200 gives 500, and with block 300 gives 800.
				clientLedger4.NFUNDRETAIN = ((!Table.Columns.Contains(LedgerColumns.NFUNDRETAIN_2) || !Table.Columns.Contains(LedgerColumns.NFUNDRETAINBLOCK_2)) ? 0.0 : (bllBase.Double(dr[LedgerColumns.NFUNDRETAIN_2]) + ((bllBase.Double(dr[LedgerColumns.NFUNDRETAINBLOCK_2]) <= 0.0) ? 0.0 : bllBase.Double(dr[LedgerColumns.NFUNDRETAINBLOCK_2]))));
				ClientLedger clientLedger5 = clientLedger;
				// Uses the same formula as NFUNDRETAIN, so both start equal. A change to one
				// calculation must be repeated here to keep them matching.
				clientLedger5.NFUNDRETAINCHK = ((!Table.Columns.Contains(LedgerColumns.NFUNDRETAIN_2) || !Table.Columns.Contains(LedgerColumns.NFUNDRETAINBLOCK_2)) ? 0.0 : (bllBase.Double(dr[LedgerColumns.NFUNDRETAIN_2]) + ((bllBase.Double(dr[LedgerColumns.NFUNDRETAINBLOCK_2]) <= 0.0) ? 0.0 : bllBase.Double(dr[LedgerColumns.NFUNDRETAINBLOCK_2]))));
				clientLedger.NSETTLEAMT = ((!Table.Columns.Contains(LedgerColumns.NSETTLEAMT_2)) ? 0.0 : bllBase.Double(dr[LedgerColumns.NSETTLEAMT_2]));
				clientLedger.NCURBALANCE = ((!Table.Columns.Contains(LedgerColumns.NCURBALANCE_2)) ? 0.0 : bllBase.Double(dr[LedgerColumns.NCURBALANCE_2]));
				// The address, state, city, pincode and country fields all default to "" when
				// absent, so a caller cannot tell a missing column from an empty value.
				clientLedger.Address1 = (Table.Columns.Contains(LedgerColumns.CAddress1) ? bllBase.String(dr[LedgerColumns.CAddress1], true) : "");
				clientLedger.Address2 = (Table.Columns.Contains(LedgerColumns.CAddress2) ? bllBase.String(dr[LedgerColumns.CAddress2], true) : "");
				clientLedger.Address3 = (Table.Columns.Contains(LedgerColumns.CAddress3) ? bllBase.String(dr[LedgerColumns.CAddress3], true) : "");
				clientLedger.cState = (Table.Columns.Contains(LedgerColumns.cState) ? bllBase.String(dr[LedgerColumns.cState], true) : "");
				clientLedger.PermCity = (Table.Columns.Contains(LedgerColumns.Permcity) ? bllBase.String(dr[LedgerColumns.Permcity], true) : "");
				clientLedger.Pincode = (Table.Columns.Contains(LedgerColumns.CPINCODE) ? bllBase.String(dr[LedgerColumns.CPINCODE], true) : "");
				clientLedger.Country = (Table.Columns.Contains(LedgerColumns.CCOUNTRY) ? bllBase.String(dr[LedgerColumns.CCOUNTRY], true) : "");
				clientLedger.NBANKGUARANTEE = ((!Table.Columns.Contains(LedgerColumns.NBANKGUARANTEE_2)) ? 0.0 : bllBase.Double(dr[LedgerColumns.NBANKGUARANTEE_2]));
				clientLedger.NFDRVALUE = ((!Table.Columns.Contains(LedgerColumns.NFDRVALUE_2)) ? 0.0 : bllBase.Double(dr[LedgerColumns.NFDRVALUE_2]));
				return clientLedger;
			}
		}

		private sealed partial class BatchState
		{
			/// <summary>
			/// StartIndex and EndIndex are not checked against Table's row count here, so whatever
			/// code sets them must keep them in range.
			/// </summary>
			public int StartIndex;

			public int EndIndex;

			public DataTable Table;
		}
	}
}
