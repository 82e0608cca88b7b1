/*
 * Turns the rows of a DataTable into typed model lists for the transaction book, with one method
 * per kind of import. Each method runs the table's rows through an order-preserving PLINQ query.
 * It maps every row with either a row context created for that call or a mapper from
 * DelegateCache.Shared, then materializes the result with ToList. Row contexts get their settings
 * before the query starts, because the mapping delegate may run on several threads at once.
 */
namespace BLL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Model;

    public partial class bllTransactionBook : BllDisposable
    {

        public List<ModBasketSC> FillBasket(DataTable vDataTable)
        {
            var vRowContext = new BasketRowContext();
            vRowContext.EmptyDouble = null;
            List<ModBasketSC> vList = null;

            // AsOrdered keeps mapped items in row order, but the final OrderBy re-sorts the whole
            // list by ISIN, so callers get ISIN order rather than table order. An empty table
            // yields an empty list, not null.
            vList = vDataTable.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                     .Select(vRowContext.MapBasket)
                     .OrderBy(rs => rs.ISIN).ToList();


            return vList;

        }

        public List<POAToNBFCSC> FillNBFCShare(DataTable vDataTable)
        {
            var vRowContext = new NbfcShareRowContext();
            vRowContext.Table = vDataTable;
            List<POAToNBFCSC> vList = null;

            vList = vRowContext.Table.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                     .Select(vRowContext.MapRow).ToList();

            return vList;
        }

        public List<POAToNBFCSC> FillNotional(DataTable vDataTable)
        {
            var vDataRows = vDataTable.Rows.AsParallel().AsOrdered().Cast<DataRow>();
            // Produces the same element type as FillNBFCShare but through the cached mapper, so no
            // context or settings are created for this call.
            List<POAToNBFCSC> vList = vDataRows.Select(DelegateCache.Shared.MapPoaToNbfc).ToList();

            return vList;
        }

        public List<ModMarginMoneySC> FillMarginedt(DataTable vDataTable)
        {
            var vRowContext = new ImportContext();
            vRowContext.Table = vDataTable;
            List<ModMarginMoneySC> vList;
            vRowContext.OptionalAmount = 0.0;
            // MapMarginMoney may be called concurrently for different rows, so the context must
            // not change while the query runs. AsOrdered still returns results in table row order.
            vList = vRowContext.Table.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                     .Select(vRowContext.MapMarginMoney).ToList();

            return vList;
        }

        public List<ModMarginMoneySC> FillRMSFee(DataTable vDataTable)
        {
            var vRowContext = new MarginMoneyRowMapper();
            vRowContext.Table = vDataTable;
            List<ModMarginMoneySC> vList;
            // NumberFormats is built from this table's column names before mapping starts, so
            // every row is mapped against the same column set.
            vRowContext.NumberFormats = BLLConverter.GetColumnNames(vRowContext.Table);
            vRowContext.DefaultDouble = null;
            vList = vRowContext.Table.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                     .Select(vRowContext.MapRow).ToList();

            // When the XML flag is on, the source table is also written to disk after mapping. The
            // tick count in the file name makes each call normally get its own file.
            if (bllBase.WriteXmlFlag()) XmlFileWriter.DataTableToXml(vRowContext.Table, R.D + "/DematFee_" + DateTime.Now.Ticks + ".xml", true);
            return vList;
        }

        List<ModSebiFlushOut> GetModSebiFlushOut(DataTable pvDataTable)
        {
            List<ModSebiFlushOut> pvList = null;

            // Returns rows in table order; an empty table gives an empty list.
            pvList = pvDataTable.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                      .Select(DelegateCache.Shared.MapSebiFlushOut).ToList();
            return pvList;
        }

        public List<ImportedPOAStk> FillImportedPOAStk(DataTable vDataTable)
        {
            List<ImportedPOAStk> vList;
            vList = vDataTable.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                     .Select(DelegateCache.Shared.MapImportedPoa).ToList();
            return vList;
        }

        public List<POAToNBFCSC> FillPledgeShare(DataTable vDataTable)
        {
            var vRowContext = new PledgeShareContext();
            vRowContext.Table = vDataTable;
            List<POAToNBFCSC> vList;


            vList = vRowContext.Table.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                     .Select(vRowContext.MapRow).ToList();



            return vList;
        }

        public List<DematRequestSC> FillDematReq(DataTable vDataTable)
        {
            var vRowContext = new DematRequestContext();
            vRowContext.Table = vDataTable;
            List<DematRequestSC> vList;


            vList = vRowContext.Table.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                     .Select(vRowContext.MapDematRequest).ToList();



            return vList;
        }

    }  
}
