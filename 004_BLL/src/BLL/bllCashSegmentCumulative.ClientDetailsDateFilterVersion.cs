/*
 * Turns the position rows returned by GetDateFilterCliendDetails into a list of
 * PortfolioPositionSc objects. GetClientDetails fetches a single DataTable and maps every row
 * field by field, with column names looked up from Reports.StringTable. Text columns fall back to
 * a fixed string-table entry when the column is absent or the value converts to null. Client names
 * are resolved through GetClientName when the table has no name column. Numeric columns are read
 * with no presence check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;

namespace BLL
{
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {

        #region GetClientDetails
        /// <summary>
        /// This function used to get client position details.
        /// </summary>
        public List<PortfolioPositionSc> GetClientDetails(List<string> btBranchCode, List<string> btSubCode,
        authSettingClassDataView objauth, List<getClientlisttable> CurrentCList = null, FillDataParams objFillDataParams = null)
        {
            // The branch and sub-code arguments and CurrentCList are not passed on; only objauth
            // and objFillDataParams reach the query, together with empty lists and a default
            // DataTable. So the rows returned depend only on those two values and on what
            // GetDateFilterCliendDetails does with them.
            DataTable loc__Dt
                = GetDateFilterCliendDetails(new List<string>(), objauth, default(DataTable), new List<string>(), objFillDataParams);
            // Each text property first checks whether its column exists in the table, so a missing
            // column gives the 8730 string-table entry instead of an exception. Client name is the
            // exception: it calls GetClientName with CurrentCList and the current row. Some
            // columns go through StringWithoutTrim and others through String, and a null from
            // either is replaced by the same entry. The numeric properties index the row directly,
            // so each of those columns must be present, or the DataRow indexer throws and the
            // whole mapping fails.
            return loc__Dt
                .AsEnumerable()
                .Select((loc__Row) => new PortfolioPositionSc()
                {
                    CCLIENTCODE = (!loc__Dt.Columns.Contains(Reports.StringTable.Get(31232)) ? Reports.StringTable.Get(8730) : bllBase.StringWithoutTrim(loc__Row[Reports.StringTable.Get(31232)], true) ?? Reports.StringTable.Get(8730)),
                    CCLIENTNAME = (!loc__Dt.Columns.Contains(Reports.StringTable.Get(107743)) ? GetClientName(CurrentCList, loc__Row) : bllBase.String(loc__Row[Reports.StringTable.Get(107743)], true) ?? Reports.StringTable.Get(8730)),
                    CSCRIPCODE = (!loc__Dt.Columns.Contains(Reports.StringTable.Get(204161)) ? Reports.StringTable.Get(8730) : bllBase.StringWithoutTrim(loc__Row[Reports.StringTable.Get(204161)], true) ?? Reports.StringTable.Get(8730)),
                    CEXCHCODE = (!loc__Dt.Columns.Contains(Reports.StringTable.Get(204031)) ? Reports.StringTable.Get(8730) : bllBase.String(loc__Row[Reports.StringTable.Get(204031)], true) ?? Reports.StringTable.Get(8730)),
                    CBOOKTYPE = (!loc__Dt.Columns.Contains(Reports.StringTable.Get(204071)) ? Reports.StringTable.Get(8730) : bllBase.String(loc__Row[Reports.StringTable.Get(204071)], true) ?? Reports.StringTable.Get(8730)),
                    CBOOKTYPECODE = (!loc__Dt.Columns.Contains(Reports.StringTable.Get(204090)) ? Reports.StringTable.Get(8730) : bllBase.String(loc__Row[Reports.StringTable.Get(204090)], true)
                      ?? Reports.StringTable.Get(8730)),
                    CSCRIPNAME = (!loc__Dt.Columns.Contains(Reports.StringTable.Get(204140)) ? Reports.StringTable.Get(8730) : bllBase.String(loc__Row[Reports.StringTable.Get(204140)], true) ?? Reports.StringTable.Get(8730)),
                    CBRANCHCODE = (!loc__Dt.Columns.Contains(Reports.StringTable.Get(107871)) ? Reports.StringTable.Get(8730) : bllBase.String(loc__Row[Reports.StringTable.Get(107871)], true) ?? Reports.StringTable.Get(8730)),
                    CDEALERCODE = (!loc__Dt.Columns.Contains(Reports.StringTable.Get(193145)) ? Reports.StringTable.Get(8730) : bllBase.StringWithoutTrim(loc__Row[Reports.StringTable.Get(193145)], true) ?? Reports.StringTable.Get(8730)),
                    CFAMILYCODE = (!loc__Dt.Columns.Contains(Reports.StringTable.Get(193469)) ? Reports.StringTable.Get(8730) : bllBase.StringWithoutTrim(loc__Row[Reports.StringTable.Get(193469)], true) ?? Reports.StringTable.Get(8730)),
                    CSUBCODE = (!loc__Dt.Columns.Contains(Reports.StringTable.Get(480464)) ? Reports.StringTable.Get(8730) : bllBase.StringWithoutTrim(loc__Row[Reports.StringTable.Get(480464)], true)
                      ?? Reports.StringTable.Get(8730)),
                    CTEAMLEADERCODE = (!loc__Dt.Columns.Contains(Reports.StringTable.Get(716643)) ? Reports.StringTable.Get(8730) : bllBase.StringWithoutTrim(loc__Row[Reports.StringTable.Get(716643)], true) ?? Reports.StringTable.Get(8730)),
                    CINTRODUCERCODE = (!loc__Dt.Columns.Contains(Reports.StringTable.Get(193536)) ? Reports.StringTable.Get(8730) : bllBase.StringWithoutTrim(loc__Row[Reports.StringTable.Get(193536)], true) ?? Reports.StringTable.Get(8730)),
                    NMARKET = bllBase.Double(loc__Row[Reports.StringTable.Get(1104903)]),
                    NOPENQTY = bllBase.Double(loc__Row[Reports.StringTable.Get(1406236)]),
                    NOPENAMT = bllBase.Double(loc__Row[Reports.StringTable.Get(1406253)]),
                    NOPENAVG = bllBase.Double(loc__Row[Reports.StringTable.Get(1406270)]),
                    NDELPURQTY = bllBase.Double(loc__Row[Reports.StringTable.Get(1406287)]),
                    NDELPURVALUE = bllBase.Double(loc__Row[Reports.StringTable.Get(1406308)]),
                    NDELPURAVG = bllBase.Double(loc__Row[Reports.StringTable.Get(1406333)]),
                    NDELSELLQTY = bllBase.Double(loc__Row[Reports.StringTable.Get(1406354)]),
                    NDELSELLVALUE = bllBase.Double(loc__Row[Reports.StringTable.Get(1406375)]),
                    NDELSELLAVG = bllBase.Double(loc__Row[Reports.StringTable.Get(1406400)]),
                    NNETDELQTY = bllBase.Double(loc__Row[Reports.StringTable.Get(1406423)]),
                    NNETDELVALUE = bllBase.Double(loc__Row[Reports.StringTable.Get(1406442)]),
                    NNETDELAVG = bllBase.Double(loc__Row[Reports.StringTable.Get(1406465)]),
                    NVALUATION = bllBase.Double(loc__Row[Reports.StringTable.Get(1406492)]),
                    NMTMPROFITLOSS = bllBase.Double(loc__Row[Reports.StringTable.Get(1406515)]),
                    NACTPROFITLOSS = bllBase.Double(loc__Row[Reports.StringTable.Get(1406536)]),
                    NNSPECPURQTY = bllBase.Double(loc__Row[Reports.StringTable.Get(1406557)]),
                    NNSPECPURVALUE = bllBase.Double(loc__Row[Reports.StringTable.Get(1406578)]),
                    NNSPECPURAVG = bllBase.Double(loc__Row[Reports.StringTable.Get(1406603)]),
                    NNSPECSELLQTY = bllBase.Double(loc__Row[Reports.StringTable.Get(1406628)]),
                    NNSPECSELLVALUE = bllBase.Double(loc__Row[Reports.StringTable.Get(1406651)]),
                    NNSPECSELLAVG = bllBase.Double(loc__Row[Reports.StringTable.Get(1406678)]),
                    NNSPECACTPL = bllBase.Double(loc__Row[Reports.StringTable.Get(1406711)]),
                    NNDSPECPURQTY = bllBase.Double(loc__Row[Reports.StringTable.Get(1402090)]),
                    NNDSPECPURVALUE = bllBase.Double(loc__Row[Reports.StringTable.Get(1402075)]),
                    NNDSPECPURAVG = bllBase.Double(loc__Row[Reports.StringTable.Get(1406742)]),
                    NNDSPECSELLQTY = bllBase.Double(loc__Row[Reports.StringTable.Get(1402116)]),
                    NNDSPECSELLVALUE = bllBase.Double(loc__Row[Reports.StringTable.Get(1402101)]),
                    NNDSPECSELLAVG = bllBase.Double(loc__Row[Reports.StringTable.Get(1406763)]),
                    NNDSPECACTPL = bllBase.Double(loc__Row[Reports.StringTable.Get(1406786)]),
                    NNTOTALPROFITLOSS = bllBase.Double(loc__Row[Reports.StringTable.Get(1406815)])

                })
                .ToList();


        }
        /// <summary>
        /// Resolves a display name for a row that has no name column by matching the row's code
        /// values against OOWNCODE in the supplied client list. It is called once per row, and each
        /// lookup scans the list linearly.
        /// </summary>
        private string GetClientName(List<Model.getClientlisttable> CurrentCList, DataRow cataRow)
        {
            // The 4609 string-table entry is the result when the list is null or neither code
            // matches.
            var loc__ReturnName = Reports.StringTable.Get(4609);
            // A null list skips both lookups and keeps the default. Both lookups read columns from
            // the row, and DataRow throws if either named column is missing.
            if(CurrentCList!=null)
            {
                // The first lookup uses the same column that feeds CCLIENTCODE, and the second
                // uses the 132611 column only if the first finds nothing. For example, take a list
                // holding {OOWNCODE "A1", OOWNNAME "X"} and a row whose first column is "B2" and
                // second is "A1". The first lookup yields null, and the second yields "X".
                // Convert.ToString turns DBNull into an empty string, so a null cell can only
                // match an empty OOWNCODE. A match whose OOWNNAME is null also falls through to
                // the next option.
                loc__ReturnName = CurrentCList.FirstOrDefault((loc__Obj)=> loc__Obj.OOWNCODE == Convert.ToString(cataRow[Reports.StringTable.Get(31232)]))?.OOWNNAME
                    ?? CurrentCList.FirstOrDefault((loc__Obj)=> loc__Obj.OOWNCODE == Convert.ToString(cataRow[Reports.StringTable.Get(132611)]))?.OOWNNAME
                    ?? loc__ReturnName;
            }
            // The result is never null: it is a matched name, or the default set before the
            // lookups.
            return loc__ReturnName;
        }
        #endregion

    }


}
