/*
 * Converts one row of a cross-month query result into a getInstrumentTurn model. The model's
 * fields fall into client and hierarchy codes and names, turnover and brokerage figures per
 * instrument segment, and grand totals. Each field is read only when the context's Table has a
 * column of that name; otherwise it takes a fixed default, so one mapper serves result sets that
 * carry different subsets of columns. Values pass through the bllBase conversion helpers and are
 * never copied straight from the row. The method keeps no state between calls and uses only Table
 * and bllBase from the enclosing context.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
	public partial class BLLCrossMonth : BllDisposable
	{
		private sealed partial class CrossMonthContext4
		{
			/// <summary>
			/// Expects dr to come from a table with the same columns as Table, because the presence
			/// check looks at Table while the read indexes dr. A column that Table has and the
			/// row's table lacks makes the DataRow indexer throw. DataColumnCollection.Contains and
			/// the row indexer match names without regard to case when no two columns differ only
			/// by case, so the mixed-case hierarchy names also match upper-case result columns. A
			/// missing numeric column yields 0.0: a result without NSENFUTTURN maps to NSENFUTTURN
			/// = 0.0 instead of failing. What a present DBNull becomes is left to bllBase.Double.
			/// </summary>
			internal Model.getInstrumentTurn MapInstrumentTurn(DataRow dr)
			{
				// CCLIENTCODE and CCLIENTNAME go through StringWithoutTrim, and the other text
				// fields go through String. For every text field up to CDEALERNAME, a null from
				// the helper is replaced by "", so an absent column and a null result both give an
				// empty string. The fields from Cnationalheadcode onward have no such fallback:
				// they become "" only when the column is missing, and otherwise hold exactly what
				// bllBase.String returns. Numeric fields come in TURN and BROK pairs per segment.
				// The NTOTTURN and NTOTBROK totals that follow them are read as stored, not summed
				// from the pairs.
				return new Model.getInstrumentTurn
				{
					CCLIENTCODE = (Table.Columns.Contains("CCLIENTCODE") ? (bllBase.StringWithoutTrim(dr["CCLIENTCODE"], true) ?? "") : ""),
					CCLIENTNAME = (Table.Columns.Contains("CCLIENTNAME") ? (bllBase.StringWithoutTrim(dr["CCLIENTNAME"], true) ?? "") : ""),
					CBRANCHCODE = (Table.Columns.Contains("CBRANCHCODE") ? (bllBase.String(dr["CBRANCHCODE"], true) ?? "") : ""),
					CFAMILYCODE = (Table.Columns.Contains("CFAMILYCODE") ? (bllBase.String(dr["CFAMILYCODE"], true) ?? "") : ""),
					CEXCHLEVEL = (Table.Columns.Contains("CEXCHLEVEL") ? (bllBase.String(dr["CEXCHLEVEL"], true) ?? "") : ""),
					CSUBCODE = (Table.Columns.Contains("CSUBCODE") ? (bllBase.String(dr["CSUBCODE"], true) ?? "") : ""),
					CTERMINALCODE = (Table.Columns.Contains("CTERMINALCODE") ? (bllBase.String(dr["CTERMINALCODE"], true) ?? "") : ""),
					CSUBFAMILY = (Table.Columns.Contains("CSUBFAMILY") ? (bllBase.String(dr["CSUBFAMILY"], true) ?? "") : ""),
					CDEALERCODE = (Table.Columns.Contains("CDEALERCODE") ? (bllBase.String(dr["CDEALERCODE"], true) ?? "") : ""),
					CTEAMLEADER = (Table.Columns.Contains("CTEAMLEADER") ? (bllBase.String(dr["CTEAMLEADER"], true) ?? "") : ""),
					CINTRODUCERCODE = (Table.Columns.Contains("CINTRODUCERCODE") ? (bllBase.String(dr["CINTRODUCERCODE"], true) ?? "") : ""),
					CRELATIONSHIPCODE = (Table.Columns.Contains("CRELATIONSHIPCODE") ? (bllBase.String(dr["CRELATIONSHIPCODE"], true) ?? "") : ""),

					NFUTIDXTURN = (Table.Columns.Contains("NFUTIDXTURN") ? bllBase.Double(dr["NFUTIDXTURN"]) : 0.0),
					NFUTIDXBROK = (Table.Columns.Contains("NFUTIDXBROK") ? bllBase.Double(dr["NFUTIDXBROK"]) : 0.0),
					NOPTIDXTURN = (Table.Columns.Contains("NOPTIDXTURN") ? bllBase.Double(dr["NOPTIDXTURN"]) : 0.0),
					NOPTIDXBROK = (Table.Columns.Contains("NOPTIDXBROK") ? bllBase.Double(dr["NOPTIDXBROK"]) : 0.0),
					NFUTSTKTURN = (Table.Columns.Contains("NFUTSTKTURN") ? bllBase.Double(dr["NFUTSTKTURN"]) : 0.0),
					NFUTSTKBROK = (Table.Columns.Contains("NFUTSTKBROK") ? bllBase.Double(dr["NFUTSTKBROK"]) : 0.0),
					NOPTSTKTURN = (Table.Columns.Contains("NOPTSTKTURN") ? bllBase.Double(dr["NOPTSTKTURN"]) : 0.0),
					NOPTSTKBROK = (Table.Columns.Contains("NOPTSTKBROK") ? bllBase.Double(dr["NOPTSTKBROK"]) : 0.0),
					NSENFUTTURN = (Table.Columns.Contains("NSENFUTTURN") ? bllBase.Double(dr["NSENFUTTURN"]) : 0.0),
					NSENFUTBROK = (Table.Columns.Contains("NSENFUTBROK") ? bllBase.Double(dr["NSENFUTBROK"]) : 0.0),
					NSENOPTTURN = (Table.Columns.Contains("NSENOPTTURN") ? bllBase.Double(dr["NSENOPTTURN"]) : 0.0),
					NSENOPTBROK = (Table.Columns.Contains("NSENOPTBROK") ? bllBase.Double(dr["NSENOPTBROK"]) : 0.0),
					NFUTCURTURN = (Table.Columns.Contains("NFUTCURTURN") ? bllBase.Double(dr["NFUTCURTURN"]) : 0.0),
					NFUTCURBROK = (Table.Columns.Contains("NFUTCURBROK") ? bllBase.Double(dr["NFUTCURBROK"]) : 0.0),
					NMSXFUTTURN = (Table.Columns.Contains("NMSXFUTTURN") ? bllBase.Double(dr["NMSXFUTTURN"]) : 0.0),
					NMSXFUTBROK = (Table.Columns.Contains("NMSXFUTBROK") ? bllBase.Double(dr["NMSXFUTBROK"]) : 0.0),
					NFUTCOMTURN = (Table.Columns.Contains("NFUTCOMTURN") ? bllBase.Double(dr["NFUTCOMTURN"]) : 0.0),
					NFUTCOMBROK = (Table.Columns.Contains("NFUTCOMBROK") ? bllBase.Double(dr["NFUTCOMBROK"]) : 0.0),

					NSPTCOMTURN = (Table.Columns.Contains("NSPTCOMTURN") ? bllBase.Double(dr["NSPTCOMTURN"]) : 0.0),
					NSPTCOMBROK = (Table.Columns.Contains("NSPTCOMBROK") ? bllBase.Double(dr["NSPTCOMBROK"]) : 0.0),
					NCOMSPTTURN = (Table.Columns.Contains("NCOMSPTTURN") ? bllBase.Double(dr["NCOMSPTTURN"]) : 0.0),
					NCOMSPTBROK = (Table.Columns.Contains("NCOMSPTBROK") ? bllBase.Double(dr["NCOMSPTBROK"]) : 0.0),

					NFUTIRDTURN = (Table.Columns.Contains("NFUTIRDTURN") ? bllBase.Double(dr["NFUTIRDTURN"]) : 0.0),
					NFUTIRDBROK = (Table.Columns.Contains("NFUTIRDBROK") ? bllBase.Double(dr["NFUTIRDBROK"]) : 0.0),
					NOPTCURTURN = (Table.Columns.Contains("NOPTCURTURN") ? bllBase.Double(dr["NOPTCURTURN"]) : 0.0),
					NOPTCURBROK = (Table.Columns.Contains("NOPTCURBROK") ? bllBase.Double(dr["NOPTCURBROK"]) : 0.0),
					NUSDFUTTURN = (Table.Columns.Contains("NUSDFUTTURN") ? bllBase.Double(dr["NUSDFUTTURN"]) : 0.0),
					NUSDFUTBROK = (Table.Columns.Contains("NUSDFUTBROK") ? bllBase.Double(dr["NUSDFUTBROK"]) : 0.0),

					NFUTIRTTURN = (Table.Columns.Contains("NFUTIRTTURN") ? bllBase.Double(dr["NFUTIRTTURN"]) : 0.0),
					NFUTIRTBROK = (Table.Columns.Contains("NFUTIRTBROK") ? bllBase.Double(dr["NFUTIRTBROK"]) : 0.0),
					NOPTCOMTURN = (Table.Columns.Contains("NOPTCOMTURN") ? bllBase.Double(dr["NOPTCOMTURN"]) : 0.0),
					NOPTCOMBROK = (Table.Columns.Contains("NOPTCOMBROK") ? bllBase.Double(dr["NOPTCOMBROK"]) : 0.0),
					NOTHERSTURN = (Table.Columns.Contains("NOTHERSTURN") ? bllBase.Double(dr["NOTHERSTURN"]) : 0.0),
					NOTHERSBROK = (Table.Columns.Contains("NOTHERSBROK") ? bllBase.Double(dr["NOTHERSBROK"]) : 0.0),

					NTOTTURN = (Table.Columns.Contains("NTOTTURN") ? bllBase.Double(dr["NTOTTURN"]) : 0.0),
					NTOTBROK = (Table.Columns.Contains("NTOTBROK") ? bllBase.Double(dr["NTOTBROK"]) : 0.0),
					CBRANCHNAME = (Table.Columns.Contains("CBRANCHNAME") ? (bllBase.String(dr["CBRANCHNAME"], true) ?? "") : ""),
					CROCODE = (Table.Columns.Contains("CROCODE") ? (bllBase.String(dr["CROCODE"], true) ?? "") : ""),
					CZOCODE = (Table.Columns.Contains("CZOCODE") ? (bllBase.String(dr["CZOCODE"], true) ?? "") : ""),
					CRONAME = (Table.Columns.Contains("CRONAME") ? (bllBase.String(dr["CRONAME"], true) ?? "") : ""),
					CZONAME = (Table.Columns.Contains("CZONAME") ? (bllBase.String(dr["CZONAME"], true) ?? "") : ""),
					CFAMILYNAME = (Table.Columns.Contains("CFAMILYNAME") ? (bllBase.String(dr["CFAMILYNAME"], true) ?? "") : ""),
					CSUBFAMILYNAME = (Table.Columns.Contains("CSUBFAMILYNAME") ? (bllBase.String(dr["CSUBFAMILYNAME"], true) ?? "") : ""),
					CTEAMLEADERNAME = (Table.Columns.Contains("CTEAMLEADERNAME") ? (bllBase.String(dr["CTEAMLEADERNAME"], true) ?? "") : ""),
					CINTRODUCERNAME = (Table.Columns.Contains("CINTRODUCERNAME") ? (bllBase.String(dr["CINTRODUCERNAME"], true) ?? "") : ""),
					CRELATIONSHIPNAME = (Table.Columns.Contains("CRELATIONSHIPNAME") ? (bllBase.String(dr["CRELATIONSHIPNAME"], true) ?? "") : ""),
					CDEALERNAME = (Table.Columns.Contains("CDEALERNAME") ? (bllBase.String(dr["CDEALERNAME"], true) ?? "") : ""),
					Cnationalheadcode = (Table.Columns.Contains("Cnationalheadcode") ? bllBase.String(dr["Cnationalheadcode"], true) : ""),
					Cnationalheadname = (Table.Columns.Contains("Cnationalheadname") ? bllBase.String(dr["Cnationalheadname"], true) : ""),
					Cregionalheadcode = (Table.Columns.Contains("Cregionalheadcode") ? bllBase.String(dr["Cregionalheadcode"], true) : ""),
					Cregionalheadname = (Table.Columns.Contains("Cregionalheadname") ? bllBase.String(dr["Cregionalheadname"], true) : ""),
					Cregionalmanagercode = (Table.Columns.Contains("Cregionalmanagercode") ? bllBase.String(dr["Cregionalmanagercode"], true) : ""),
					Cregionalmanagername = (Table.Columns.Contains("Cregionalmanagername") ? bllBase.String(dr["Cregionalmanagername"], true) : ""),
					Careamanagercode = (Table.Columns.Contains("Careamanagercode") ? bllBase.String(dr["Careamanagercode"], true) : ""),
					Careamanagername = (Table.Columns.Contains("Careamanagername") ? bllBase.String(dr["Careamanagername"], true) : ""),
					Cbranchmanagercode = (Table.Columns.Contains("Cbranchmanagercode") ? bllBase.String(dr["Cbranchmanagercode"], true) : ""),
					Cbranchmanagername = (Table.Columns.Contains("Cbranchmanagername") ? bllBase.String(dr["Cbranchmanagername"], true) : ""),
					Cclusterheadcode = (Table.Columns.Contains("Cclusterheadcode") ? bllBase.String(dr["Cclusterheadcode"], true) : ""),
					Cclusterheadname = (Table.Columns.Contains("Cclusterheadname") ? bllBase.String(dr["Cclusterheadname"], true) : ""),
					Cteammanagercode = (Table.Columns.Contains("Cteammanagercode") ? bllBase.String(dr["Cteammanagercode"], true) : ""),
					Cteammanagername = (Table.Columns.Contains("Cteammanagername") ? bllBase.String(dr["Cteammanagername"], true) : "")
				};
			}
		}
	}
}
