/*
 * Turns one row of query results into a DematSharesSC object, in a single method on the nested
 * BrokerageQueryState class. The method reads the row column by column through the bllBase helpers
 * and fills the result with one object initializer. It also depends on two kinds of state held by
 * BrokerageQueryState. AmountFilter and IdFilter fill in zero numeric values. SourceTable's column
 * list decides whether the optional hierarchy columns are read. Nothing is written back to the
 * row, so the method can be called once per row in any order.
 */
using System;
using System.Data;
using System.Linq;
using Microsoft.VisualBasic.CompilerServices;
using Model;

namespace BLL;

public partial class bllTransactionBook : BllDisposable
{
	private sealed partial class BrokerageQueryState
	{
		/// <summary>
		/// Reads the required columns directly, so a row without any of them makes the DataRow
		/// indexer throw ArgumentException. The optional columns are checked against
		/// SourceTable.Columns, not row.Table.Columns. The row should therefore come from
		/// SourceTable or from a table with at least its columns. Otherwise a column listed in
		/// SourceTable but absent from the row's table still throws.
		/// </summary>
		internal DematSharesSC MapDematShares(DataRow row)
		{
			// Most double columns use the same rule: a converted value of exactly 0.0 becomes
			// AmountFilter, and anything else is wrapped as-is. For example, NGIVQTY 0 yields
			// AmountFilter, while 150 yields 150. RVALLAN and NTRFVALLAN skip this rule, so a zero
			// there stays 0. NGIVTOTAL and NRECTOTAL follow the same pattern as Int64 values, with
			// IdFilter as the fallback. Both date columns treat 1 Jan 1001 from bllBase.DateTime
			// as "no date" and map it to null. TotalFlag compares the raw Int64 totals before any
			// fallback, so both totals being 0 still gives "Yes". Missing optional columns become
			// empty strings.
			return new DematSharesSC
			{
				NTRANSACTION = ((!bllBase.Double(row["NTRANSACTION"]).Equals(0.0)) ? new double?(bllBase.Double(row["NTRANSACTION"])) : AmountFilter),
				DDEMATDATE = ((!(bllBase.DateTime(row["DDEMATDATE"]) == Convert.ToDateTime("1/Jan/1001"))) ? new DateTime?(Convert.ToDateTime(row["DDEMATDATE"])) : ((DateTime?)null)),
				CSCRIPCODE = bllBase.StringWithoutTrim(row["CSCRIPCODE"]),
				CEXCHCODE = bllBase.String(row["CEXCHCODE"]),
				CBOOKTYPECODE = bllBase.String(row["CBOOKTYPECODE"]),
				NSETTLEMENT = ((!bllBase.Double(row["NSETTLEMENT"]).Equals(0.0)) ? new double?(bllBase.Double(row["NSETTLEMENT"])) : AmountFilter),
				CSCRIPNAME = bllBase.String(row["CSCRIPNAME"]),
				CISINCODE = bllBase.String(row["CISINCODE"]),
				CRECCLIENTCODE = bllBase.StringWithoutTrim(row["CRECCLIENTCODE"]),
				CRECCLIENTNAME = bllBase.String(row["CRECCLIENTNAME"]),
				CRECDEPOSITORY = bllBase.String(row["CRECDEPOSITORY"]),
				CRECDPCODE = bllBase.String(row["CRECDPCODE"]),
				CRECDPID = bllBase.String(row["CRECDPID"]),
				NRECDEMATTRANSACT = ((!bllBase.Double(row["NRECDEMATTRANSACT"]).Equals(0.0)) ? new double?(bllBase.Double(row["NRECDEMATTRANSACT"])) : AmountFilter),
				RGROUP = bllBase.String(row["RGROUP"]),
				RVALLAN = new double?(bllBase.Double(row["RVALLAN"])),
				NRECQTY = ((!bllBase.Double(row["NRECQTY"]).Equals(0.0)) ? new double?(bllBase.Double(row["NRECQTY"])) : AmountFilter),
				CGIVCLIENTCODE = bllBase.StringWithoutTrim(row["CGIVCLIENTCODE"]),
				CGIVCLIENTNAME = bllBase.String(row["CGIVCLIENTNAME"]),
				CGIVDEPOSITORY = bllBase.String(row["CGIVDEPOSITORY"]),
				NGIVQTY = ((!bllBase.Double(row["NGIVQTY"]).Equals(0.0)) ? new double?(bllBase.Double(row["NGIVQTY"])) : AmountFilter),
				CGIVDPCODE = bllBase.String(row["CGIVDPCODE"]),
				CGIVDPID = bllBase.String(row["CGIVDPID"]),
				CTRANSFERFLAG = bllBase.String(row["CTRANSFERFLAG"]),
				DTRANSFERDATE = ((!(bllBase.DateTime(row["DTRANSFERDATE"]) == Convert.ToDateTime("1/Jan/1001"))) ? new DateTime?(Convert.ToDateTime(row["DTRANSFERDATE"])) : ((DateTime?)null)),
				NCHEQUENO = ((!bllBase.Double(row["NCHEQUENO"]).Equals(0.0)) ? new double?(bllBase.Double(row["NCHEQUENO"])) : AmountFilter),
				NGIVDEMATTRANSACT = ((!bllBase.Double(row["NGIVDEMATTRANSACT"]).Equals(0.0)) ? new double?(bllBase.Double(row["NGIVDEMATTRANSACT"])) : AmountFilter),
				GGROUP = bllBase.String(row["GGROUP"]),
				NTRFVALLAN = new double?(bllBase.Double(row["NTRFVALLAN"])),
				CGIVBRANCHCODE = bllBase.StringWithoutTrim(row["CGIVBRANCHCODE"]),
				CGIVDEALERCODE = bllBase.StringWithoutTrim(row["CGIVDEALERCODE"]),
				CGIVFAMILY = bllBase.StringWithoutTrim(row["CGIVFAMILY"]),
				CGIVINTRODUCERCODE = bllBase.StringWithoutTrim(row["CGIVINTRODUCERCODE"]),
				CGIVRELATIONSHIPCODE = bllBase.StringWithoutTrim(row["CGIVRELATIONSHIPCODE"]),
				CGIVSUBFAMILY = bllBase.StringWithoutTrim(row["CGIVSUBFAMILY"]),
				CGIVTEAMLEADER = bllBase.StringWithoutTrim(row["CGIVTEAMLEADER"]),
				CRECBRANCHCODE = bllBase.StringWithoutTrim(row["CRECBRANCHCODE"]),
				CRECDEALERCODE = bllBase.StringWithoutTrim(row["CRECDEALERCODE"]),
				CRECFAMILY = bllBase.StringWithoutTrim(row["CRECFAMILY"]),
				CRECINTRODUCERCODE = bllBase.StringWithoutTrim(row["CRECINTRODUCERCODE"]),
				CRECRELATIONSHIPCODE = bllBase.StringWithoutTrim(row["CRECRELATIONSHIPCODE"]),
				CRECSUBFAMILY = bllBase.StringWithoutTrim(row["CRECSUBFAMILY"]),
				CRECTEAMLEADER = bllBase.StringWithoutTrim(row["CRECTEAMLEADER"]),
				CBOOKTYPE = bllBase.String(row["CBOOKTYPE"]),
				CGIVDEPOSITORYNAME = bllBase.String(row["CGIVDEPOSITORYNAME"]),
				CRECBOOKTYPE = bllBase.String(row["CRECBOOKTYPE"]),
				CRECDEPOSITORYNAME = bllBase.String(row["CRECDEPOSITORYNAME"]),
				CTRFBOOKTYPE = bllBase.String(row["CTRFBOOKTYPE"]),
				NGIVTOTAL = ((!bllBase.Int64(row["NGIVTOTAL"]).Equals(0L)) ? new long?(bllBase.Int64(row["NGIVTOTAL"])) : IdFilter),
				NRECTOTAL = ((!bllBase.Int64(row["NRECTOTAL"]).Equals(0L)) ? new long?(bllBase.Int64(row["NRECTOTAL"])) : IdFilter),
				TotalFlag = ((bllBase.Int64(row["NGIVTOTAL"]) == bllBase.Int64(row["NRECTOTAL"])) ? "Yes" : "No"),
				CRECfamilyname = (SourceTable.Columns.Contains("CRECfamilyname") ? bllBase.StringWithoutTrim(row["CRECfamilyname"]) : ""),
				CRECsubfamilyname = (SourceTable.Columns.Contains("CRECsubfamilyname") ? bllBase.StringWithoutTrim(row["CRECsubfamilyname"]) : ""),
				CRECdealername = (SourceTable.Columns.Contains("CRECdealername") ? bllBase.StringWithoutTrim(row["CRECdealername"]) : ""),
				CRECteamleadername = (SourceTable.Columns.Contains("CRECteamleadername") ? bllBase.StringWithoutTrim(row["CRECteamleadername"]) : ""),
				CRECintroducername = (SourceTable.Columns.Contains("CRECintroducername") ? bllBase.StringWithoutTrim(row["CRECintroducername"]) : ""),
				CRECrelationshipname = (SourceTable.Columns.Contains("CRECrelationshipname") ? bllBase.StringWithoutTrim(row["CRECrelationshipname"]) : ""),
				CRECnationalheadcode = (SourceTable.Columns.Contains("CRECnationalheadcode") ? bllBase.StringWithoutTrim(row["CRECnationalheadcode"]) : ""),
				CRECnationalheadname = (SourceTable.Columns.Contains("CRECnationalheadname") ? bllBase.StringWithoutTrim(row["CRECnationalheadname"]) : ""),
				CRECregionalheadcode = (SourceTable.Columns.Contains("CRECregionalheadcode") ? bllBase.StringWithoutTrim(row["CRECregionalheadcode"]) : ""),
				CRECregionalheadname = (SourceTable.Columns.Contains("CRECregionalheadname") ? bllBase.StringWithoutTrim(row["CRECregionalheadname"]) : ""),
				CRECregionalmanagercode = (SourceTable.Columns.Contains("CRECregionalmanagercode") ? bllBase.StringWithoutTrim(row["CRECregionalmanagercode"]) : ""),
				CRECregionalmanagername = (SourceTable.Columns.Contains("CRECregionalmanagername") ? bllBase.StringWithoutTrim(row["CRECregionalmanagername"]) : ""),
				CRECareamanagercode = (SourceTable.Columns.Contains("CRECareamanagercode") ? bllBase.StringWithoutTrim(row["CRECareamanagercode"]) : ""),
				CRECareamanagername = (SourceTable.Columns.Contains("CRECareamanagername") ? bllBase.StringWithoutTrim(row["CRECareamanagername"]) : ""),
				CRECbranchmanagercode = (SourceTable.Columns.Contains("CRECbranchmanagercode") ? bllBase.StringWithoutTrim(row["CRECbranchmanagercode"]) : ""),
				CRECbranchmanagername = (SourceTable.Columns.Contains("CRECbranchmanagername") ? bllBase.StringWithoutTrim(row["CRECbranchmanagername"]) : ""),
				CRECclusterheadcode = (SourceTable.Columns.Contains("CRECclusterheadcode") ? bllBase.StringWithoutTrim(row["CRECclusterheadcode"]) : ""),
				CRECclusterheadname = (SourceTable.Columns.Contains("CRECclusterheadname") ? bllBase.StringWithoutTrim(row["CRECclusterheadname"]) : ""),
				CRECteammanagercode = (SourceTable.Columns.Contains("CRECteammanagercode") ? bllBase.StringWithoutTrim(row["CRECteammanagercode"]) : ""),
				CRECteammanagername = (SourceTable.Columns.Contains("CRECteammanagername") ? bllBase.StringWithoutTrim(row["CRECteammanagername"]) : ""),
				CRECbranchname = (SourceTable.Columns.Contains("CRECbranchname") ? bllBase.StringWithoutTrim(row["CRECbranchname"]) : ""),
				CRECROCODE = (SourceTable.Columns.Contains("CRECROCODE") ? bllBase.StringWithoutTrim(row["CRECROCODE"]) : ""),
				CRECZOCODE = (SourceTable.Columns.Contains("CRECZOCODE") ? bllBase.StringWithoutTrim(row["CRECZOCODE"]) : ""),
				CRECRONAME = (SourceTable.Columns.Contains("CRECRONAME") ? bllBase.StringWithoutTrim(row["CRECRONAME"]) : ""),
				CRECZONAME = (SourceTable.Columns.Contains("CRECZONAME") ? bllBase.StringWithoutTrim(row["CRECZONAME"]) : ""),
				CGIVfamilyname = (SourceTable.Columns.Contains("CGIVfamilyname") ? bllBase.StringWithoutTrim(row["CGIVfamilyname"]) : ""),
				CGIVsubfamilyname = (SourceTable.Columns.Contains("CGIVsubfamilyname") ? bllBase.StringWithoutTrim(row["CGIVsubfamilyname"]) : ""),
				CGIVdealername = (SourceTable.Columns.Contains("CGIVdealername") ? bllBase.StringWithoutTrim(row["CGIVdealername"]) : ""),
				CGIVteamleadername = (SourceTable.Columns.Contains("CGIVteamleadername") ? bllBase.StringWithoutTrim(row["CGIVteamleadername"]) : ""),
				CGIVintroducername = (SourceTable.Columns.Contains("CGIVintroducername") ? bllBase.StringWithoutTrim(row["CGIVintroducername"]) : ""),
				CGIVrelationshipname = (SourceTable.Columns.Contains("CGIVrelationshipname") ? bllBase.StringWithoutTrim(row["CGIVrelationshipname"]) : ""),
				CGIVnationalheadcode = (SourceTable.Columns.Contains("CGIVnationalheadcode") ? bllBase.StringWithoutTrim(row["CGIVnationalheadcode"]) : ""),
				CGIVnationalheadname = (SourceTable.Columns.Contains("CGIVnationalheadname") ? bllBase.StringWithoutTrim(row["CGIVnationalheadname"]) : ""),
				CGIVregionalheadcode = (SourceTable.Columns.Contains("CGIVregionalheadcode") ? bllBase.StringWithoutTrim(row["CGIVregionalheadcode"]) : ""),
				CGIVregionalheadname = (SourceTable.Columns.Contains("CGIVregionalheadname") ? bllBase.StringWithoutTrim(row["CGIVregionalheadname"]) : ""),
				CGIVregionalmanagercode = (SourceTable.Columns.Contains("CGIVregionalmanagercode") ? bllBase.StringWithoutTrim(row["CGIVregionalmanagercode"]) : ""),
				CGIVregionalmanagername = (SourceTable.Columns.Contains("CGIVregionalmanagername") ? bllBase.StringWithoutTrim(row["CGIVregionalmanagername"]) : ""),
				CGIVareamanagercode = (SourceTable.Columns.Contains("CGIVareamanagercode") ? bllBase.StringWithoutTrim(row["CGIVareamanagercode"]) : ""),
				CGIVareamanagername = (SourceTable.Columns.Contains("CGIVareamanagername") ? bllBase.StringWithoutTrim(row["CGIVareamanagername"]) : ""),
				CGIVbranchmanagercode = (SourceTable.Columns.Contains("CGIVbranchmanagercode") ? bllBase.StringWithoutTrim(row["CGIVbranchmanagercode"]) : ""),
				CGIVbranchmanagername = (SourceTable.Columns.Contains("CGIVbranchmanagername") ? bllBase.StringWithoutTrim(row["CGIVbranchmanagername"]) : ""),
				CGIVclusterheadcode = (SourceTable.Columns.Contains("CGIVclusterheadcode") ? bllBase.StringWithoutTrim(row["CGIVclusterheadcode"]) : ""),
				CGIVclusterheadname = (SourceTable.Columns.Contains("CGIVclusterheadname") ? bllBase.StringWithoutTrim(row["CGIVclusterheadname"]) : ""),
				CGIVteammanagercode = (SourceTable.Columns.Contains("CGIVteammanagercode") ? bllBase.StringWithoutTrim(row["CGIVteammanagercode"]) : ""),
				CGIVteammanagername = (SourceTable.Columns.Contains("CGIVteammanagername") ? bllBase.StringWithoutTrim(row["CGIVteammanagername"]) : ""),
				CGIVbranchname = (SourceTable.Columns.Contains("CGIVbranchname") ? bllBase.StringWithoutTrim(row["CGIVbranchname"]) : ""),
				CGIVROCODE = (SourceTable.Columns.Contains("CGIVROCODE") ? bllBase.StringWithoutTrim(row["CGIVROCODE"]) : ""),
				CGIVZOCODE = (SourceTable.Columns.Contains("CGIVZOCODE") ? bllBase.StringWithoutTrim(row["CGIVZOCODE"]) : ""),
				CGIVRONAME = (SourceTable.Columns.Contains("CGIVRONAME") ? bllBase.StringWithoutTrim(row["CGIVRONAME"]) : ""),
				CGIVZONAME = (SourceTable.Columns.Contains("CGIVZONAME") ? bllBase.StringWithoutTrim(row["CGIVZONAME"]) : ""),
				cGivPayoutstatusquo = (SourceTable.Columns.Contains("cGivPayoutstatusquo") ? bllBase.StringWithoutTrim(row["cGivPayoutstatusquo"]) : ""),
				cRecPayoutstatusquo = (SourceTable.Columns.Contains("cRecPayoutstatusquo") ? bllBase.StringWithoutTrim(row["cRecPayoutstatusquo"]) : ""),
				NCUSPARECORD = BLLConverter.GetDouble(row, "NCUSPARECORD")
			};
		}
	}
}
