/*
 * Converts individual DataRow records into model objects: ExchangeRowMapper builds a
 * getexchangwisedrcr and FinancialSummaryMapper2 builds a getFinancialSummary. Each mapper carries
 * the source DataTable in its public Table field, and its mapping method checks Table.Columns to
 * decide whether an optional column is read or replaced by a default. The caller must therefore
 * assign Table before mapping any rows, and it should be the table those rows belong to. Apart
 * from Table, the mappers keep no state between calls, so rows can be mapped one after another in
 * any order.
 */
using System.Data;
using Model;

namespace BLL;

public partial class BLLTrialBalance : BllDisposable
{
private sealed partial class ExchangeRowMapper
{
    /// <summary>
    /// Schema source for the optional-column checks below. It must be set before MapExchangeRow is
    /// called, or the first Contains check fails with a null reference. If it belongs to a
    /// different table than the row, Contains can report a column the row does not have, and the
    /// row indexer then throws.
    /// </summary>
    public DataTable Table;

    /// <summary>
    /// Maps one row in two stages: a fixed set of columns that must exist, then a series of name
    /// and hierarchy columns that are filled only when present. A row from a table without, say,
    /// Cdealername still maps, and that property ends up as "".
    /// </summary>
    internal getexchangwisedrcr MapExchangeRow(DataRow row)
    {
        // Every column read in this initializer is required. DataRow's string indexer throws
        // ArgumentException for an unknown column name, so a result set missing any of these fails
        // for the whole row rather than defaulting. OOWNCODE goes through StringWithoutTrim, while
        // the other text fields use String. The paired DR/CR totals and NVALUE are read as
        // doubles.
        var getexchangwisedrcr = new getexchangwisedrcr
        {
            OOWNCODE = bllBase.StringWithoutTrim(
                row["OOWNCODE"], true),
            ACCTNAME = bllBase.String(row["ACCTNAME"], true),
            CBRANCHCODE = bllBase.String(row["CBRANCHCODE"], true),
            CFAMILYCODE = bllBase.String(row["CFAMILYCODE"], true),
            CTERMCODE = bllBase.String(row["CTERMCODE"], true),
            CSUBFAMILY = bllBase.String(row["CSUBFAMILY"], true),
            CDEALERCODE = bllBase.String(row["CDEALERCODE"], true),
            CTEAMLEADER = bllBase.String(row["CTEAMLEADER"], true),
            CINTRODUCERCODE =
                bllBase.String(row["CINTRODUCERCODE"], true),
            CRELATIONSHIPCODE =
                bllBase.String(row["CRELATIONSHIPCODE"], true),
            CBRANCHNAME = bllBase.String(row["CBRANCHNAME"], true),
            CROCODE = bllBase.String(row["CROCODE"], true),
            CRONAME = bllBase.String(row["CRONAME"], true),
            CZOCODE = bllBase.String(row["CZOCODE"], true),
            CZONAME = bllBase.String(row["CZONAME"], true),
            NFIRDRTOTAL = bllBase.Double(row["NFIRDRTOTAL"]),
            NFIRCRTOTAL = bllBase.Double(row["NFIRCRTOTAL"]),
            NSECDRTOTAL = bllBase.Double(row["NSECDRTOTAL"]),
            NSECCRTOTAL = bllBase.Double(row["NSECCRTOTAL"]),
            NTHIRDRTOTAL = bllBase.Double(row["NTHIRDRTOTAL"]),
            NTHIRCRTOTAL = bllBase.Double(row["NTHIRCRTOTAL"]),
            NFOURTHDRTOTAL = bllBase.Double(row["NFOURTHDRTOTAL"]),
            NFOURTHCRTOTAL = bllBase.Double(row["NFOURTHCRTOTAL"]),
            NFIFTHDRTOTAL = bllBase.Double(row["NFIFTHDRTOTAL"]),
            NFIFTHCRTOTAL = bllBase.Double(row["NFIFTHCRTOTAL"]),
            NSIXTHDRTOTAL = bllBase.Double(row["NSIXTHDRTOTAL"]),
            NSIXTHCRTOTAL = bllBase.Double(row["NSIXTHCRTOTAL"]),
            NOTHERDRTOTAL = bllBase.Double(row["NOTHERDRTOTAL"]),
            NOTHERCRTOTAL = bllBase.Double(row["NOTHERCRTOTAL"]),
            NFINALDRTOTAL = bllBase.Double(row["NFINALDRTOTAL"]),
            NFINALCRTOTAL = bllBase.Double(row["NFINALCRTOTAL"]),
            CSMSMESSAGE = bllBase.String(row["CSMSMESSAGE"], true),
            CINDICATOR = bllBase.String(row["CINDICATOR"], true),
            CMOBILE = bllBase.String(row["CMOBILE"], true),
            CSENDSMS = bllBase.String(row["CSENDSMS"], true),
            NVALUE = bllBase.Double(row["NVALUE"])
        };
        // From here on, each assignment follows one pattern: check that Table has the column, read
        // it through bllBase.String if it does, and otherwise store "". Because the check runs
        // against Table and not the row, it is repeated for every row but gives the same answer
        // each time for a given table. For example, a table with Cnationalheadcode but no
        // Cnationalheadname yields the code and an empty name.
        getexchangwisedrcr.Cfamilyname = Table.Columns.Contains("Cfamilyname")
            ? bllBase.String(
                row["Cfamilyname"], true)
            : "";
        getexchangwisedrcr.Csubfamilyname = Table.Columns.Contains("Csubfamilyname")
            ? bllBase.String(
                row["Csubfamilyname"], true)
            : "";
        getexchangwisedrcr.Cdealername = Table.Columns.Contains("Cdealername")
            ? bllBase.String(
                row["Cdealername"], true)
            : "";
        getexchangwisedrcr.Cteamleadername = Table.Columns.Contains("Cteamleadername")
            ? bllBase.String(
                row["Cteamleadername"], true)
            : "";
        getexchangwisedrcr.Cintroducername = Table.Columns.Contains("Cintroducername")
            ? bllBase.String(
                row["Cintroducername"], true)
            : "";
        getexchangwisedrcr.Crelationshipname = Table.Columns.Contains("Crelationshipname")
            ? bllBase.String(
                row["Crelationshipname"], true)
            : "";
        getexchangwisedrcr.Cnationalheadcode = Table.Columns.Contains("Cnationalheadcode")
            ? bllBase.String(
                row["Cnationalheadcode"], true)
            : "";
        getexchangwisedrcr.Cnationalheadname = Table.Columns.Contains("Cnationalheadname")
            ? bllBase.String(
                row["Cnationalheadname"], true)
            : "";
        getexchangwisedrcr.Cregionalheadcode = Table.Columns.Contains("Cregionalheadcode")
            ? bllBase.String(
                row["Cregionalheadcode"], true)
            : "";
        getexchangwisedrcr.Cregionalheadname = Table.Columns.Contains("Cregionalheadname")
            ? bllBase.String(
                row["Cregionalheadname"], true)
            : "";
        getexchangwisedrcr.Cregionalmanagercode = Table.Columns.Contains("Cregionalmanagercode")
            ? bllBase.String(
                row["Cregionalmanagercode"], true)
            : "";
        getexchangwisedrcr.Cregionalmanagername =
            Table.Columns.Contains("Cregionalmanagername")
                ? bllBase.String(
                    row["Cregionalmanagername"], true)
                : "";
        getexchangwisedrcr.Careamanagercode = Table.Columns.Contains("Careamanagercode")
            ? bllBase.String(
                row["Careamanagercode"], true)
            : "";
        getexchangwisedrcr.Careamanagername = Table.Columns.Contains("Careamanagername")
            ? bllBase.String(
                row["Careamanagername"], true)
            : "";
        getexchangwisedrcr.Cbranchmanagercode =
            Table.Columns.Contains("Cbranchmanagercode")
                ? bllBase.String(
                    row["Cbranchmanagercode"], true)
                : "";
        getexchangwisedrcr.Cbranchmanagername =
            Table.Columns.Contains("Cbranchmanagername")
                ? bllBase.String(
                    row["Cbranchmanagername"], true)
                : "";
        getexchangwisedrcr.Cclusterheadcode = Table.Columns.Contains("Cclusterheadcode")
            ? bllBase.String(
                row["Cclusterheadcode"], true)
            : "";
        getexchangwisedrcr.Cclusterheadname = Table.Columns.Contains("Cclusterheadname")
            ? bllBase.String(
                row["Cclusterheadname"], true)
            : "";
        getexchangwisedrcr.Cteammanagercode = Table.Columns.Contains("Cteammanagercode")
            ? bllBase.String(
                row["Cteammanagercode"], true)
            : "";
        getexchangwisedrcr.Cteammanagername = Table.Columns.Contains("Cteammanagername")
            ? bllBase.String(
                row["Cteammanagername"], true)
            : "";
        // Returns a new instance on each call, so the caller owns the object and can collect rows
        // into a list without them sharing state.
        return getexchangwisedrcr;
    }
}

/// <summary>
/// Builds a getFinancialSummary from a row, tolerating a missing column for every field set through
/// Table.Columns.Contains.
/// </summary>
private sealed class FinancialSummaryMapper2
{
    /// <summary>
    /// Like ExchangeRowMapper.Table, this must be assigned before MapFinancialSummary runs, because
    /// every field except cLocationcode first calls Table.Columns.Contains.
    /// </summary>
    public DataTable Table;

    /// <summary>
    /// An empty constructor, so Table stays null until the caller sets it.
    /// </summary>
    public FinancialSummaryMapper2()
    {
    }

    /// <summary>
    /// Maps the result row's CLACCODE column into the CODE property. All other fields keep their
    /// column names. Absent text columns become "" and absent amount columns become decimal.Zero,
    /// so a table holding only ACCTNAME and DRAMOUNT still yields an object with every other amount
    /// at zero.
    /// </summary>
    internal getFinancialSummary MapFinancialSummary(DataRow row)
    {
        // CODE and ACCTNAME add ?? "" after the bllBase call, so a null returned for a present
        // column is also stored as "". The remaining text fields pass through whatever
        // bllBase.String returns. cLocationcode skips the Contains check and reads through
        // BLLConverter.GetString with the row and column name instead of using the indexer.
        return new getFinancialSummary
        {
            CODE = Table.Columns.Contains("CLACCODE")
                ? bllBase.StringWithoutTrim(
                    row["CLACCODE"], true) ?? ""
                : "",
            ACCTNAME = Table.Columns.Contains("ACCTNAME")
                ? bllBase.String(
                    row["ACCTNAME"], true) ?? ""
                : "",
            OPENDR = Table.Columns.Contains("OPENDR")
                ? bllBase.Decimal(
                    row["OPENDR"])
                : decimal.Zero,
            OPENCR = Table.Columns.Contains("OPENCR")
                ? bllBase.Decimal(
                    row["OPENCR"])
                : decimal.Zero,
            DRAMOUNT = Table.Columns.Contains("DRAMOUNT")
                ? bllBase.Decimal(
                    row["DRAMOUNT"])
                : decimal.Zero,
            CRAMOUNT = Table.Columns.Contains("CRAMOUNT")
                ? bllBase.Decimal(
                    row["CRAMOUNT"])
                : decimal.Zero,
            DRNETFIG = Table.Columns.Contains("DRNETFIG")
                ? bllBase.Decimal(
                    row["DRNETFIG"])
                : decimal.Zero,
            CRNETFIG = Table.Columns.Contains("CRNETFIG")
                ? bllBase.Decimal(
                    row["CRNETFIG"])
                : decimal.Zero,
            CBRANCHCODE = Table.Columns.Contains("CBRANCHCODE")
                ? bllBase.String(
                    row["CBRANCHCODE"], true)
                : "",
            CBRANCHNAME = Table.Columns.Contains("CBRANCHNAME")
                ? bllBase.String(
                    row["CBRANCHNAME"], true)
                : "",
            CROCODE = Table.Columns.Contains("CROCODE")
                ? bllBase.String(
                    row["CROCODE"], true)
                : "",
            CRONAME = Table.Columns.Contains("CRONAME")
                ? bllBase.String(
                    row["CRONAME"], true)
                : "",
            CZOCODE = Table.Columns.Contains("CZOCODE")
                ? bllBase.String(
                    row["CZOCODE"], true)
                : "",
            CZONAME = Table.Columns.Contains("CZONAME")
                ? bllBase.String(
                    row["CZONAME"], true)
                : "",
            cLocationcode = BLLConverter.GetString(row, "cLocationcode")
        };
    }
}
}
