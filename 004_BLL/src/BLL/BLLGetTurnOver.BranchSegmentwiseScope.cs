/*
 * Turns one row of a branch and segment-wise turnover result table into a getTurnOver model
 * object. Text columns that may be absent are checked against Table's column set first, while the
 * numeric turnover, brokerage, volume-percent and refund columns are read with no such check. The
 * file also declares the table field of a sibling regionwise scope; both nested classes are
 * partial, so their other members live in other parts of the class.
 */
using System;
using System.Data;
using BLL;
using Model;

namespace BLL
{
   public partial class BLLGetTurnOver : BllDisposable
    {
       private sealed partial class BranchSegmentwiseTurnOverScope
       {
           /// <summary>
           /// Needs Table to describe the same columns as row; the Contains checks read Table, not
           /// row.Table, so a row from a table with other columns can throw or give wrong results.
           /// Optional text columns that are absent become "", and the ?? "" also turns a null from
           /// the string helper into "", so text fields never come back null. Optional brokerage
           /// counts that are absent become 0; for example, a table with no nFobuybrokerage column
           /// gives nFobuybrokerage = 0. Each required Double column must exist, because the
           /// DataRow name indexer throws ArgumentException for an unknown column.
           /// </summary>
           internal getTurnOver ToTurnOver(DataRow row)
           {
               // OOWNCODE is filled from the cBranchstate column through StringWithoutTrim, while
               // the cBranchstate property itself is filled from the same column through
               // BLLConverter.GetString. The two may therefore differ in trimming or null
               // handling.
               return new getTurnOver
               {
                   OOWNCODE = Table.Columns.Contains("cBranchstate") ? bllBase.StringWithoutTrim(row["cBranchstate"], true) ?? "" : "",
                   CLIENTNAME = Table.Columns.Contains("CLIENTNAME") ? bllBase.StringWithoutTrim(row["CLIENTNAME"], true) ?? "" : "",
                   CEXCHLEVEL = Table.Columns.Contains("CEXCHLEVEL") ? bllBase.String(row["CEXCHLEVEL"], true) ?? "" : "",
                   cBranchstate = BLLConverter.GetString(row, "cBranchstate"),
                   CFAMILYCODE = Table.Columns.Contains("CFAMILYCODE") ? bllBase.String(row["CFAMILYCODE"], true) ?? "" : "",
                   CSUBGROUPCODE = Table.Columns.Contains("CSUBGROUPCODE") ? bllBase.String(row["CSUBGROUPCODE"], true) ?? "" : "",
                   CTERMINALCODE = Table.Columns.Contains("CTERMINALCODE") ? bllBase.String(row["CTERMINALCODE"], true) ?? "" : "",
                   CSUBFAMILY = Table.Columns.Contains("CSUBFAMILY") ? bllBase.String(row["CSUBFAMILY"], true) ?? "" : "",
                   CDEALERCODE = Table.Columns.Contains("CDEALERCODE") ? bllBase.String(row["CDEALERCODE"], true) ?? "" : "",
                   CTEAMLEADERCODE = Table.Columns.Contains("CTEAMLEADERCODE") ? bllBase.String(row["CTEAMLEADERCODE"], true) ?? "" : "",
                   CINTRODUCERCODE = Table.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(row["CINTRODUCERCODE"], true) ?? "" : "",
                   CRELATIONSHIPCODE = Table.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(row["CRELATIONSHIPCODE"], true) ?? "" : "",
                   CUCCCLIENTCATEGORY = Table.Columns.Contains("CUCCCLIENTCATEGORY") ? bllBase.String(row["CUCCCLIENTCATEGORY"], true) ?? "" : "",
                   CCLIENTCATEGORY = Table.Columns.Contains("CCLIENTCATEGORY") ? bllBase.String(row["CCLIENTCATEGORY"], true) ?? "" : "",
                   CASHGROSSPURCH = bllBase.Double(row["CASHGROSSPURCH"]),
                   DERGROSSPURCH = bllBase.Double(row["DERGROSSPURCH"]),
                   CASHGROSSSALES = bllBase.Double(row["CASHGROSSSALES"]),
                   DERGROSSSALES = bllBase.Double(row["DERGROSSSALES"]),
                   CASHTOTALVOL = bllBase.Double(row["CASHTOTALVOL"]),
                   DERTOTALVOL = bllBase.Double(row["DERTOTALVOL"]),
                   TOTALVOL = bllBase.Double(row["TOTALVOL"]),
                   CASHBROKERAGE = bllBase.Double(row["CASHBROKERAGE"]),
                   DERBROKERAGE = bllBase.Double(row["DERBROKERAGE"]),
                   BROKERAGE = bllBase.Double(row["BROKERAGE"]),
                   CASHVOLPER = bllBase.Double(row["CASHVOLPER"]),
                   DERVOLPER = bllBase.Double(row["DERVOLPER"]),
                   VOLPER = bllBase.Double(row["VOLPER"]),
                   CASHNETBROKERAGE = bllBase.Double(row["CASHNETBROKERAGE"]),
                   CASHNETVOLPER = bllBase.Double(row["CASHNETVOLPER"]),
                   DERNETBROKERAGE = bllBase.Double(row["DERNETBROKERAGE"]),
                   DERNETVOLPER = bllBase.Double(row["DERNETVOLPER"]),
                   NETBROKERAGE = bllBase.Double(row["NETBROKERAGE"]),
                   NETVOLPER = bllBase.Double(row["NETVOLPER"]),
                   NINCLBROK = bllBase.Double(row["NINCLBROK"]),
                   NCASHINCLBROK = bllBase.Double(row["NCASHINCLBROK"]),
                   NDERINCLBROK = bllBase.Double(row["NDERINCLBROK"]),
                   NREFUND = bllBase.Double(row["NREFUND"]),
                   NCASHREFUND = bllBase.Double(row["NCASHREFUND"]),
                   NDERREFUND = bllBase.Double(row["NDERREFUND"]),
                   nCashbuybrokerage = Table.Columns.Contains("nCashbuybrokerage") ? bllBase.Int64(row["nCashbuybrokerage"]) : 0,
                   nCashSellbrokerage = Table.Columns.Contains("nCashSellbrokerage") ? bllBase.Int64(row["nCashSellbrokerage"]) : 0,
                   nFobuybrokerage = Table.Columns.Contains("nFobuybrokerage") ? bllBase.Int64(row["nFobuybrokerage"]) : 0,
                   nFoSellbrokerage = Table.Columns.Contains("nFoSellbrokerage") ? bllBase.Int64(row["nFoSellbrokerage"]) : 0,
                   nTotalbuybrokerage = Table.Columns.Contains("nTotalbuybrokerage") ? bllBase.Int64(row["nTotalbuybrokerage"]) : 0,
                   nTotalsellbrokerage = Table.Columns.Contains("nTotalsellbrokerage") ? bllBase.Int64(row["nTotalsellbrokerage"]) : 0,
               };
           }
       }

       private sealed partial class RegionwiseTurnOverScope
       {
           /// <summary>
           /// Public field with no initializer, so it stays null until some caller assigns it.
           /// </summary>
           public DataTable Table;
       }
    }
}
