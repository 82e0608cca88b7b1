/*
 * Builds one Model.getTurnOver entity from one row of a segment-wise turnover DataTable. The
 * nested scope class keeps the row's table in SourceTable, and MapTurnOver checks that table's
 * column set to decide which optional fields to read. Optional text columns go through
 * bllBase.String or bllBase.StringWithoutTrim, and optional Int64 brokerage columns go through
 * bllBase.Int64. The Double purchase, sales, volume, brokerage, refund and percentage columns are
 * read with no presence check, so every source table must carry them. A caller sets SourceTable
 * once and then calls MapTurnOver for each row; each call returns a fresh entity.
 */
using System.Data;

namespace BLL
{
	public partial class BLLGetTurnOver : BllDisposable
	{
		private sealed partial class SegmentwiseTurnOverScope
		{
			/// <summary>
			/// The table whose Columns collection MapTurnOver checks before reading each optional
			/// column. It must be assigned before MapTurnOver runs, because every guarded read
			/// dereferences it. It should be the table the mapped rows belong to: if a column is
			/// listed here but missing from the row's own table, the row indexer throws.
			/// </summary>
			public System.Data.DataTable SourceTable;
			/// <summary>
			///     Reads the turnover values of the <see cref="DataRow" /> <paramref name="dt" /> into a new instance of
			///     <see cref="Model.getTurnOver" />. Text columns missing from the source table are left empty.
			/// </summary>
			/// <param name="dt">Row of the segment-wise turnover table.</param>
			/// <returns>The filled turnover entity.</returns>
			internal Model.getTurnOver MapTurnOver(DataRow dt) // Entity Model used
			{

				#region [2.0.0.0] - Initialize Variables

				// A new entity is created on each call, so rows share no state other than
				// SourceTable.
				Model.getTurnOver _objTurnOver = new Model.getTurnOver();
				// Each guarded text read first tests column presence and then applies ??
				// string.Empty, so the property is non-null whether the column is missing or the
				// converter returns null. OOWNCODE and CLIENTNAME go through StringWithoutTrim,
				// while the other text fields use bllBase.String.
				_objTurnOver.OOWNCODE = SourceTable.Columns.Contains("OOWNCODE") ? bllBase.StringWithoutTrim(dt["OOWNCODE"], true)
				                        ?? string.Empty : string.Empty;

				_objTurnOver.CLIENTNAME = SourceTable.Columns.Contains("CLIENTNAME")
					? bllBase.StringWithoutTrim(dt["CLIENTNAME"], true)
					  ?? string.Empty : string.Empty;
				_objTurnOver.CEXCHLEVEL = SourceTable.Columns.Contains("CEXCHLEVEL") ? bllBase.String(dt["CEXCHLEVEL"], true) ?? string.Empty : string.Empty;
				_objTurnOver.CBRANCHCODE = SourceTable.Columns.Contains("CBRANCHCODE") ? bllBase.String(dt["CBRANCHCODE"], true) ?? "" : "";
				_objTurnOver.CFAMILYCODE = SourceTable.Columns.Contains("CFAMILYCODE") ? bllBase.String(dt["CFAMILYCODE"], true) ?? "" : "";
				_objTurnOver.CROCODE = SourceTable.Columns.Contains("CROCODE") ? bllBase.String(dt["CROCODE"], true) ?? string.Empty : string.Empty;
				_objTurnOver.CZOCODE = SourceTable.Columns.Contains("CZOCODE") ? bllBase.String(dt["CZOCODE"], true) ?? string.Empty : string.Empty;
				_objTurnOver.CRONAME = SourceTable.Columns.Contains("CRONAME") ? bllBase.String(dt["CRONAME"], true) ?? string.Empty : string.Empty;
				_objTurnOver.CZONAME = SourceTable.Columns.Contains("CZONAME") ? bllBase.String(dt["CZONAME"], true) ?? string.Empty : string.Empty;
				_objTurnOver.CBRANCHNAME = SourceTable.Columns.Contains("CBRANCHNAME")
					? bllBase.String(dt["CBRANCHNAME"], true)
					  ?? string.Empty : string.Empty;
				_objTurnOver.CSUBGROUPCODE = SourceTable.Columns.Contains("CSUBGROUPCODE")
					? bllBase.String(dt["CSUBGROUPCODE"], true) ?? "" : "";
				 _objTurnOver.CTERMINALCODE = SourceTable.Columns.Contains("CTERMINALCODE")
					 ? bllBase.String(dt["CTERMINALCODE"], true) ?? "" : "";
				_objTurnOver.CSUBFAMILY = SourceTable.Columns.Contains("CSUBFAMILY") ? bllBase.String(dt["CSUBFAMILY"], true) ?? "" : "";
				_objTurnOver.CDEALERCODE = SourceTable.Columns.Contains("CDEALERCODE") ? bllBase.String(dt["CDEALERCODE"], true) ?? "" : "";
				_objTurnOver.CTEAMLEADERCODE = SourceTable.Columns.Contains("CTEAMLEADERCODE")
					? bllBase.String(dt["CTEAMLEADERCODE"], true) ?? "" : "";
				_objTurnOver.CINTRODUCERCODE = SourceTable.Columns.Contains("CINTRODUCERCODE")
					? bllBase.String(dt["CINTRODUCERCODE"], true) ?? "" : "";
				_objTurnOver.CRELATIONSHIPCODE = SourceTable.Columns.Contains("CRELATIONSHIPCODE")
					? bllBase.String(dt["CRELATIONSHIPCODE"], true) ?? "" : "";

				// Client category is read in two variants, CUCCCLIENTCATEGORY and CCLIENTCATEGORY.
				// Each is filled independently, and either can be empty while the other is set.
				_objTurnOver.CUCCCLIENTCATEGORY =
					SourceTable.Columns.Contains("CUCCCLIENTCATEGORY")
						? bllBase.String(dt["CUCCCLIENTCATEGORY"], true) ?? string.Empty : string.Empty;

				_objTurnOver.CCLIENTCATEGORY =
					SourceTable.Columns.Contains("CCLIENTCATEGORY")
						? bllBase.String(dt["CCLIENTCATEGORY"], true) ?? string.Empty
						: string.Empty;

				_objTurnOver.CSTATE = SourceTable.Columns.Contains("CSTATE") ? bllBase.String(dt["CSTATE"], true) ?? string.Empty : string.Empty;


				// From here through NDERREFUND, columns are read without a Contains check. The
				// DataRow indexer throws ArgumentException for a missing column, so a source table
				// that lacks any of these fails the whole mapping rather than defaulting.
				_objTurnOver.CASHGROSSPURCH = bllBase.Double(dt["CASHGROSSPURCH"]);
				_objTurnOver.DERGROSSPURCH = bllBase.Double(dt["DERGROSSPURCH"]);

				_objTurnOver.CASHGROSSSALES = bllBase.Double(dt["CASHGROSSSALES"]);
				_objTurnOver.DERGROSSSALES = bllBase.Double(dt["DERGROSSSALES"]);

				_objTurnOver.CASHTOTALVOL = bllBase.Double(dt["CASHTOTALVOL"]);
				_objTurnOver.DERTOTALVOL = bllBase.Double(dt["DERTOTALVOL"]);
				// TOTALVOL is copied as stored rather than summed from CASHTOTALVOL and
				// DERTOTALVOL. BROKERAGE and VOLPER below are handled the same way, so totals
				// depend entirely on what the data source supplies.
				_objTurnOver.TOTALVOL = bllBase.Double(dt["TOTALVOL"]);

				_objTurnOver.CASHBROKERAGE = bllBase.Double(dt["CASHBROKERAGE"]);
				_objTurnOver.DERBROKERAGE = bllBase.Double(dt["DERBROKERAGE"]);
				_objTurnOver.BROKERAGE = bllBase.Double(dt["BROKERAGE"]);


				_objTurnOver.CASHVOLPER = bllBase.Double(dt["CASHVOLPER"]);
				_objTurnOver.DERVOLPER = bllBase.Double(dt["DERVOLPER"]);
				_objTurnOver.VOLPER = bllBase.Double(dt["VOLPER"]);

				// Net brokerage and net volume percentage are paired per segment (cash,
				// derivatives, combined), mirroring the gross pairs above.
				_objTurnOver.CASHNETBROKERAGE = bllBase.Double(dt["CASHNETBROKERAGE"]);
				_objTurnOver.CASHNETVOLPER = bllBase.Double(dt["CASHNETVOLPER"]);

				_objTurnOver.DERNETBROKERAGE = bllBase.Double(dt["DERNETBROKERAGE"]);
				_objTurnOver.DERNETVOLPER = bllBase.Double(dt["DERNETVOLPER"]);

				_objTurnOver.NETBROKERAGE = bllBase.Double(dt["NETBROKERAGE"]);
				_objTurnOver.NETVOLPER = bllBase.Double(dt["NETVOLPER"]);

				// The inclusive-brokerage and refund columns follow the same cash, derivative and
				// total split. Each is read directly, with no cross-check between the parts and
				// the total.
				_objTurnOver.NINCLBROK = bllBase.Double(dt["NINCLBROK"]);
				_objTurnOver.NCASHINCLBROK = bllBase.Double(dt["NCASHINCLBROK"]);
				_objTurnOver.NDERINCLBROK = bllBase.Double(dt["NDERINCLBROK"]);
				_objTurnOver.NREFUND = bllBase.Double(dt["NREFUND"]);
				_objTurnOver.NCASHREFUND = bllBase.Double(dt["NCASHREFUND"]);
				_objTurnOver.NDERREFUND = bllBase.Double(dt["NDERREFUND"]);
				// After the numeric block, the optional name columns return to the guarded pattern
				// with the string.Empty fallback.
				_objTurnOver.CFAMILYNAME = SourceTable.Columns.Contains("CFAMILYNAME")
					? bllBase.String(dt["CFAMILYNAME"], true) ?? string.Empty : string.Empty;
				_objTurnOver.CSUBFAMILYNAME = SourceTable.Columns.Contains("CSUBFAMILYNAME")
					? bllBase.String(dt["CSUBFAMILYNAME"], true) ?? string.Empty : string.Empty;
				_objTurnOver.CTEAMLEADERNAME = SourceTable.Columns.Contains("CTEAMLEADERNAME")
					? bllBase.String(dt["CTEAMLEADERNAME"], true) ?? string.Empty : string.Empty;
				_objTurnOver.CINTRODUCERNAME = SourceTable.Columns.Contains("CINTRODUCERNAME")
					? bllBase.String(dt["CINTRODUCERNAME"], true) ?? string.Empty : string.Empty;
				_objTurnOver.CRELATIONSHIPNAME = SourceTable.Columns.Contains("CRELATIONSHIPNAME")
					? bllBase.String(dt["CRELATIONSHIPNAME"], true) ?? string.Empty : string.Empty;
				_objTurnOver.CDEALERNAME = SourceTable.Columns.Contains("CDEALERNAME")
					? bllBase.String(dt["CDEALERNAME"], true) ?? string.Empty : string.Empty;

				// These hierarchy fields have no ?? fallback. The empty string applies only when
				// the column is absent; when it is present, the property holds whatever
				// bllBase.String returns for the cell.
				_objTurnOver.Cnationalheadcode = SourceTable.Columns.Contains("Cnationalheadcode") ? bllBase.String(dt["Cnationalheadcode"], true) : "";
				 _objTurnOver.Cnationalheadname = SourceTable.Columns.Contains("Cnationalheadname") ? bllBase.String(dt["Cnationalheadname"], true) : "";
				 _objTurnOver.Cregionalheadcode = SourceTable.Columns.Contains("Cregionalheadcode") ? bllBase.String(dt["Cregionalheadcode"], true) : "";
				 _objTurnOver.Cregionalheadname = SourceTable.Columns.Contains("Cregionalheadname") ? bllBase.String(dt["Cregionalheadname"], true) : "";
				 _objTurnOver.Cregionalmanagercode = SourceTable.Columns.Contains("Cregionalmanagercode") ? bllBase.String(dt["Cregionalmanagercode"], true) : "";
				 _objTurnOver.Cregionalmanagername = SourceTable.Columns.Contains("Cregionalmanagername") ? bllBase.String(dt["Cregionalmanagername"], true) : "";
				 _objTurnOver.Careamanagercode = SourceTable.Columns.Contains("Careamanagercode") ? bllBase.String(dt["Careamanagercode"], true) : "";
				 _objTurnOver.Careamanagername = SourceTable.Columns.Contains("Careamanagername") ? bllBase.String(dt["Careamanagername"], true) : "";
				 _objTurnOver.Cbranchmanagercode = SourceTable.Columns.Contains("Cbranchmanagercode") ? bllBase.String(dt["Cbranchmanagercode"], true) : "";
				 _objTurnOver.Cbranchmanagername = SourceTable.Columns.Contains("Cbranchmanagername") ? bllBase.String(dt["Cbranchmanagername"], true) : "";
				 _objTurnOver.Cclusterheadcode = SourceTable.Columns.Contains("Cclusterheadcode") ? bllBase.String(dt["Cclusterheadcode"], true) : "";
				 _objTurnOver.Cclusterheadname = SourceTable.Columns.Contains("Cclusterheadname") ? bllBase.String(dt["Cclusterheadname"], true) : "";
				 _objTurnOver.Cteammanagercode = SourceTable.Columns.Contains("Cteammanagercode") ? bllBase.String(dt["Cteammanagercode"], true) : "";
				 _objTurnOver.Cteammanagername = SourceTable.Columns.Contains("Cteammanagername") ? bllBase.String(dt["Cteammanagername"], true) : "";
				 // The buy and sell brokerage splits are read through bllBase.Int64 and default to
				 // 0 when the column is absent. The gross and net brokerage fields above, by
				 // contrast, are read as Double.
				 _objTurnOver.nCashbuybrokerage  = SourceTable.Columns.Contains("nCashbuybrokerage") ? bllBase.Int64(dt["nCashbuybrokerage"]) : 0;
				 _objTurnOver.nCashSellbrokerage  = SourceTable.Columns.Contains("nCashSellbrokerage") ? bllBase.Int64(dt["nCashSellbrokerage"]) : 0;
				 _objTurnOver.nFobuybrokerage  = SourceTable.Columns.Contains("nFobuybrokerage") ? bllBase.Int64(dt["nFobuybrokerage"]) : 0;
				 _objTurnOver.nFoSellbrokerage  = SourceTable.Columns.Contains("nFoSellbrokerage") ? bllBase.Int64(dt["nFoSellbrokerage"]) : 0;
				 _objTurnOver.nTotalbuybrokerage  = SourceTable.Columns.Contains("nTotalbuybrokerage") ? bllBase.Int64(dt["nTotalbuybrokerage"]) : 0;
				 _objTurnOver.nTotalsellbrokerage  = SourceTable.Columns.Contains("nTotalsellbrokerage") ? bllBase.Int64(dt["nTotalsellbrokerage"]) : 0;


				#endregion

				#region Return Set Me

				// The caller receives the filled entity; nothing else keeps a reference to it.
				return _objTurnOver;

				#endregion

			}
		}
	}
}
