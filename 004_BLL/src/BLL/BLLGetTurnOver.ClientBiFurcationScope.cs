/*
 * Turns one DataRow of a turnover and brokerage result set into a Model.ClientBiFurcationSC
 * object. The nested scope class keeps the source DataTable in its Table field. MapRow checks that
 * table's column schema before reading each optional field, so a result set that leaves out a
 * column gives a default ("", 0.0, 0, 0L or an empty nullable date) instead of an indexer failure.
 * Callers must set Table first and then call MapRow for rows of that table. Values are converted
 * through the bllBase helpers, while a few fields use BLLConverter helpers that take the row and
 * the column name directly.
 */
using System.Data;

namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
        private sealed partial class ClientBiFurcationScope
        {
            /// <summary>
            /// Must be assigned before MapRow runs, because it is the schema source for every
            /// Columns.Contains check; a null Table throws NullReferenceException at the first
            /// check. Rows passed to MapRow should come from this table or from one with the same
            /// columns: if a check passes here but the row's own table lacks that column, row[name]
            /// throws ArgumentException.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Creates a new object on each call, and MapRow itself assigns only to that object. It
            /// reads the schema through Table, not through row.Table, and repeats the column checks
            /// for every row even though the answer is the same for all rows of one table.
            /// </summary>
            internal Model.ClientBiFurcationSC MapRow(DataRow row)
            {
                // These four instrument fields are read with BLLConverter.GetString using the row
                // and the column name. They skip the Table.Columns check that guards the later
                // fields, so how a missing column is handled here depends on BLLConverter.
                Model.ClientBiFurcationSC s = new Model.ClientBiFurcationSC()
                {
                    cIsincode = BLLConverter.GetString(row, "cisincode"),
                    cBsecode = BLLConverter.GetString(row, "cbsecode"),
                    NseSymbol = BLLConverter.GetString(row, "nsesymbol"),
                    cNseseries = BLLConverter.GetString(row, "cnseseries")
                };
                // Sets the pattern for most fields below: the ternary tests whether the column
                // exists before evaluating row[...], and "?? """ turns a null conversion result
                // into an empty string. For example, if Table has no "clientname" column,
                // CLIENTNAME becomes "" and the row is never indexed for it. These two fields use
                // StringWithoutTrim rather than bllBase.String, with the flag false for oowncode
                // and true for clientname.
                s.OOWNCODE = !Table.Columns.Contains("oowncode") ? "" : bllBase.StringWithoutTrim(row["oowncode"], false) ?? "";
                s.CLIENTNAME = !Table.Columns.Contains("clientname") ? "" : bllBase.StringWithoutTrim(row["clientname"], true) ?? "";
                // The hierarchy codes use bllBase.String with the flag true and the same
                // absent-column and null fallback to "".
                s.CEXCHLEVEL = !Table.Columns.Contains("cexchlevel") ? "" : bllBase.String(row["cexchlevel"], true) ?? "";
                s.CBRANCHCODE = !Table.Columns.Contains("cbranchcode") ? "" : bllBase.String(row["cbranchcode"], true) ?? "";
                s.CFAMILYCODE = !Table.Columns.Contains("cfamilycode") ? "" : bllBase.String(row["cfamilycode"], true) ?? "";
                s.CSUBGROUPCODE = !Table.Columns.Contains("csubgroupcode") ? "" : bllBase.String(row["csubgroupcode"], true) ?? "";
                s.CTERMINALCODE = !Table.Columns.Contains("cterminalcode") ? "" : bllBase.String(row["cterminalcode"], true) ?? "";
                s.CSUBFAMILY = !Table.Columns.Contains("csubfamily") ? "" : bllBase.String(row["csubfamily"], true) ?? "";
                s.CDEALERCODE = !Table.Columns.Contains("cdealercode") ? "" : bllBase.String(row["cdealercode"], true) ?? "";
                s.CTEAMLEADERCODE = !Table.Columns.Contains("cteamleadercode") ? "" : bllBase.String(row["cteamleadercode"], true) ?? "";
                s.CINTRODUCERCODE = !Table.Columns.Contains("cintroducercode") ? "" : bllBase.String(row["cintroducercode"], true) ?? "";
                s.CRELATIONSHIPCODE = !Table.Columns.Contains("crelationshipcode") ? "" : bllBase.String(row["crelationshipcode"], true) ?? "";
                // Numeric measures default to 0.0 when their column is absent, so in the result a
                // missing column cannot be told apart from a stored zero. For example, a table
                // with ntotalvol but no ndelvol gives NDELVOL = 0.0 and NTOTALVOL = whatever
                // bllBase.Double returns for that cell.
                s.NDELVOL = !Table.Columns.Contains("ndelvol") ? 0.0 : bllBase.Double(row["ndelvol"]);
                s.NTOTALVOL = !Table.Columns.Contains("ntotalvol") ? 0.0 : bllBase.Double(row["ntotalvol"]);
                s.NBROKERAGE = !Table.Columns.Contains("nbrokerage") ? 0.0 : bllBase.Double(row["nbrokerage"]);
                s.NDELBROK = !Table.Columns.Contains("ndelbrok") ? 0.0 : bllBase.Double(row["ndelbrok"]);
                s.NJOBVOL = !Table.Columns.Contains("njobvol") ? 0.0 : bllBase.Double(row["njobvol"]);
                s.NFUTVOL = !Table.Columns.Contains("nfutvol") ? 0.0 : bllBase.Double(row["nfutvol"]);
                s.NOPTVOL = !Table.Columns.Contains("noptvol") ? 0.0 : bllBase.Double(row["noptvol"]);
                s.NCURFUTVOL = !Table.Columns.Contains("ncurfutvol") ? 0.0 : bllBase.Double(row["ncurfutvol"]);
                s.NCUROPTVOL = !Table.Columns.Contains("ncuroptvol") ? 0.0 : bllBase.Double(row["ncuroptvol"]);
                s.NCURFUTBROK = !Table.Columns.Contains("ncurfutbrok") ? 0.0 : bllBase.Double(row["ncurfutbrok"]);
                s.NCUROPTBROK = !Table.Columns.Contains("ncuroptbrok") ? 0.0 : bllBase.Double(row["ncuroptbrok"]);
                s.NFUTBROK = !Table.Columns.Contains("nfutbrok") ? 0.0 : bllBase.Double(row["nfutbrok"]);
                s.NOPTBROK = !Table.Columns.Contains("noptbrok") ? 0.0 : bllBase.Double(row["noptbrok"]);
                s.NJOBBROK = !Table.Columns.Contains("njobbrok") ? 0.0 : bllBase.Double(row["njobbrok"]);
                s.NCURFUTNETBROK = !Table.Columns.Contains("ncurfutnetbrok") ? 0.0 : bllBase.Double(row["ncurfutnetbrok"]);
                s.NCUROPTNETBROK = !Table.Columns.Contains("ncuroptnetbrok") ? 0.0 : bllBase.Double(row["ncuroptnetbrok"]);
                s.NFUTNETBROK = !Table.Columns.Contains("nfutnetbrok") ? 0.0 : bllBase.Double(row["nfutnetbrok"]);
                s.NOPTNETBROK = !Table.Columns.Contains("noptnetbrok") ? 0.0 : bllBase.Double(row["noptnetbrok"]);
                s.NJOBNETBROK = !Table.Columns.Contains("njobnetbrok") ? 0.0 : bllBase.Double(row["njobnetbrok"]);
                s.NDELNETBROK = !Table.Columns.Contains("ndelnetbrok") ? 0.0 : bllBase.Double(row["ndelnetbrok"]);
                // The percentage fields follow the same double pattern, and each is read as it is
                // stored. None is computed here from the volume or brokerage fields above.
                s.NJOBPER = !Table.Columns.Contains("njobper") ? 0.0 : bllBase.Double(row["njobper"]);
                s.NDELPER = !Table.Columns.Contains("ndelper") ? 0.0 : bllBase.Double(row["ndelper"]);
                s.NFUTPER = !Table.Columns.Contains("nfutper") ? 0.0 : bllBase.Double(row["nfutper"]);
                s.NOPTPER = !Table.Columns.Contains("noptper") ? 0.0 : bllBase.Double(row["noptper"]);
                s.NTOTPER = !Table.Columns.Contains("ntotper") ? 0.0 : bllBase.Double(row["ntotper"]);
                s.NCURFUTPER = !Table.Columns.Contains("ncurfutper") ? 0.0 : bllBase.Double(row["ncurfutper"]);
                s.NCUROPTPER = !Table.Columns.Contains("ncuroptper") ? 0.0 : bllBase.Double(row["ncuroptper"]);
                s.NINCLBROK = !Table.Columns.Contains("ninclbrok") ? 0.0 : bllBase.Double(row["ninclbrok"]);
                s.NREFUND = !Table.Columns.Contains("nrefund") ? 0.0 : bllBase.Double(row["nrefund"]);
                s.NJOBREFUND = !Table.Columns.Contains("njobrefund") ? 0.0 : bllBase.Double(row["njobrefund"]);
                s.NDELREFUND = !Table.Columns.Contains("ndelrefund") ? 0.0 : bllBase.Double(row["ndelrefund"]);
                s.NFUTREFUND = !Table.Columns.Contains("nfutrefund") ? 0.0 : bllBase.Double(row["nfutrefund"]);
                s.NOPTREFUND = !Table.Columns.Contains("noptrefund") ? 0.0 : bllBase.Double(row["noptrefund"]);
                s.NCURFUTREFUND = !Table.Columns.Contains("ncurfutrefund") ? 0.0 : bllBase.Double(row["ncurfutrefund"]);
                s.NCUROPTREFUND = !Table.Columns.Contains("ncuroptrefund") ? 0.0 : bllBase.Double(row["ncuroptrefund"]);
                s.NNETBROKERAGE = !Table.Columns.Contains("nnetbrokerage") ? 0.0 : bllBase.Double(row["nnetbrokerage"]);
                // Region, zone, branch name, category and state fields use the same guarded string
                // pattern with the "?? """ fallback.
                s.CROCODE = !Table.Columns.Contains("crocode") ? "" : bllBase.String(row["crocode"], true) ?? "";
                s.CZOCODE = !Table.Columns.Contains("czocode") ? "" : bllBase.String(row["czocode"], true) ?? "";
                s.CRONAME = !Table.Columns.Contains("croname") ? "" : bllBase.String(row["croname"], true) ?? "";
                s.CZONAME = !Table.Columns.Contains("czoname") ? "" : bllBase.String(row["czoname"], true) ?? "";
                s.CBRANCHNAME = !Table.Columns.Contains("cbranchname") ? "" : bllBase.String(row["cbranchname"], true) ?? "";
                s.CUCCCLIENTCATEGORY = !Table.Columns.Contains("cuccclientcategory") ? "" : bllBase.String(row["cuccclientcategory"], true) ?? "";
                s.CCLIENTCATEGORY = !Table.Columns.Contains("cclientcategory") ? "" : bllBase.String(row["cclientcategory"], true) ?? "";
                s.CSTATE = !Table.Columns.Contains("cstate") ? "" : bllBase.String(row["cstate"], true) ?? "";
                // The net percentage block works like the percentage block above: read directly
                // when present, 0.0 when absent.
                s.NNETJOBPER = !Table.Columns.Contains("nnetjobper") ? 0.0 : bllBase.Double(row["nnetjobper"]);
                s.NNETDELPER = !Table.Columns.Contains("nnetdelper") ? 0.0 : bllBase.Double(row["nnetdelper"]);
                s.NNETFUTPER = !Table.Columns.Contains("nnetfutper") ? 0.0 : bllBase.Double(row["nnetfutper"]);
                s.NNETOPTPER = !Table.Columns.Contains("nnetoptper") ? 0.0 : bllBase.Double(row["nnetoptper"]);
                s.NNETTOTPER = !Table.Columns.Contains("nnettotper") ? 0.0 : bllBase.Double(row["nnettotper"]);
                s.NNETCURFUTPER = !Table.Columns.Contains("nnetcurfutper") ? 0.0 : bllBase.Double(row["nnetcurfutper"]);
                s.NNETCUROPTPER = !Table.Columns.Contains("nnetcuroptper") ? 0.0 : bllBase.Double(row["nnetcuroptper"]);
                s.CDEALERNAME = !Table.Columns.Contains("cdealername") ? "" : bllBase.String(row["cdealername"], true) ?? "";
                s.CFAMILYNAME = !Table.Columns.Contains("cfamilyname") ? "" : bllBase.String(row["cfamilyname"], true) ?? "";
                s.CINTRODUCERNAME = !Table.Columns.Contains("cintroducername") ? "" : bllBase.String(row["cintroducername"], true) ?? "";
                s.CRELATIONSHIPNAME = !Table.Columns.Contains("crelationshipname") ? "" : bllBase.String(row["crelationshipname"], true) ?? "";
                s.CSUBFAMILYNAME = !Table.Columns.Contains("csubfamilyname") ? "" : bllBase.String(row["csubfamilyname"], true) ?? "";
                s.CTEAMLEADERNAME = !Table.Columns.Contains("cteamleadername") ? "" : bllBase.String(row["cteamleadername"], true) ?? "";
                // This group, down to the team manager name, puts the column test the other way
                // round and has no "?? """. An absent column still gives "", but a present column
                // stores bllBase.String's result exactly as returned, so a null result would be
                // stored as is.
                s.Cnationalheadcode = Table.Columns.Contains("cnationalheadcode") ? bllBase.String(row["cnationalheadcode"], true) : "";
                s.Cnationalheadname = Table.Columns.Contains("cnationalheadname") ? bllBase.String(row["cnationalheadname"], true) : "";
                s.Cregionalheadcode = Table.Columns.Contains("cregionalheadcode") ? bllBase.String(row["cregionalheadcode"], true) : "";
                s.Cregionalheadname = Table.Columns.Contains("cregionalheadname") ? bllBase.String(row["cregionalheadname"], true) : "";
                s.Cregionalmanagercode = Table.Columns.Contains("cregionalmanagercode") ? bllBase.String(row["cregionalmanagercode"], true) : "";
                s.Cregionalmanagername = Table.Columns.Contains("cregionalmanagername") ? bllBase.String(row["cregionalmanagername"], true) : "";
                s.Careamanagercode = Table.Columns.Contains("careamanagercode") ? bllBase.String(row["careamanagercode"], true) : "";
                s.Careamanagername = Table.Columns.Contains("careamanagername") ? bllBase.String(row["careamanagername"], true) : "";
                s.Cbranchmanagercode = Table.Columns.Contains("cbranchmanagercode") ? bllBase.String(row["cbranchmanagercode"], true) : "";
                s.Cbranchmanagername = Table.Columns.Contains("cbranchmanagername") ? bllBase.String(row["cbranchmanagername"], true) : "";
                s.Cclusterheadcode = Table.Columns.Contains("cclusterheadcode") ? bllBase.String(row["cclusterheadcode"], true) : "";
                s.Cclusterheadname = Table.Columns.Contains("cclusterheadname") ? bllBase.String(row["cclusterheadname"], true) : "";
                s.Cteammanagercode = Table.Columns.Contains("cteammanagercode") ? bllBase.String(row["cteammanagercode"], true) : "";
                s.Cteammanagername = Table.Columns.Contains("cteammanagername") ? bllBase.String(row["cteammanagername"], true) : "";
                // The option volume variants default to 0.0 like the other measures.
                s.NEXOPTVOL = !Table.Columns.Contains("nexoptvol") ? 0.0 : bllBase.Double(row["nexoptvol"]);
                s.NCUREXOPTVOL = !Table.Columns.Contains("ncurexoptvol") ? 0.0 : bllBase.Double(row["ncurexoptvol"]);
                s.NASOPTVOL = !Table.Columns.Contains("nasoptvol") ? 0.0 : bllBase.Double(row["nasoptvol"]);
                s.NCURASOPTVOL = !Table.Columns.Contains("ncurasoptvol") ? 0.0 : bllBase.Double(row["ncurasoptvol"]);
                // Read as an int through bllBase.Int32. An absent column gives 0, which looks the
                // same as a stored 0.
                s.GSTSTATECODE = !Table.Columns.Contains("gststatecode") ? 0 : bllBase.Int32(row["gststatecode"]);
                // CMONTH and CEXCHTYPE give "" when the column is absent but, like the hierarchy
                // group, have no "?? """ on the converted value.
                s.CMONTH = !Table.Columns.Contains("cmonth") ? "" : bllBase.String(row["cmonth"], true);
                s.CEXCHTYPE = !Table.Columns.Contains("cexchtype") ? "" : bllBase.String(row["cexchtype"], true);
                // When the column is absent the default is an empty DateTime? whose HasValue is
                // false, not DateTime.MinValue. When it is present,
                // BLLConverter.GetNullableDateTime reads the value by row and column name.
                s.DLASTTRADEDATE = !Table.Columns.Contains("dlasttradedate") ? new System.DateTime?() : BLLConverter.GetNullableDateTime(row, "dlasttradedate");
                // These three fields go through BLLConverter.GetString without the Table.Columns
                // check, like the instrument fields at the top.
                s.CSERVICESTATE = BLLConverter.GetString(row, "cservicestate");
                s.CBRANCHSTATE = BLLConverter.GetString(row, "cbranchstate");
                s.CGSTNUMBER = BLLConverter.GetString(row, "cgstnumber");
                // The buy and sell brokerage fields are converted with bllBase.Int64 and default
                // to 0L, so they are stored as whole numbers, unlike the double brokerage fields
                // above. How a fractional cell value is turned into an integer is decided by
                // bllBase.Int64.
                s.nCashbuybrokerage = !Table.Columns.Contains("ncashbuybrokerage") ? 0L : bllBase.Int64(row["ncashbuybrokerage"]);
                s.nCashSellbrokerage = !Table.Columns.Contains("ncashsellbrokerage") ? 0L : bllBase.Int64(row["ncashsellbrokerage"]);
                s.nFobuybrokerage = !Table.Columns.Contains("nfobuybrokerage") ? 0L : bllBase.Int64(row["nfobuybrokerage"]);
                s.nFoSellbrokerage = !Table.Columns.Contains("nfosellbrokerage") ? 0L : bllBase.Int64(row["nfosellbrokerage"]);
                s.nTotalbuybrokerage = !Table.Columns.Contains("ntotalbuybrokerage") ? 0L : bllBase.Int64(row["ntotalbuybrokerage"]);
                s.nTotalsellbrokerage = !Table.Columns.Contains("ntotalsellbrokerage") ? 0L : bllBase.Int64(row["ntotalsellbrokerage"]);
                // By this point each field assigned above holds either a converted cell value or
                // its default.
                return s;
            }
        }
    }
}
