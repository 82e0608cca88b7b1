/*
 * Loads one client's bill-zoom data through the data layer and maps its transaction table and
 * totals table into typed lists. It returns the transaction list, packaged by Execute as a
 * clsZipFile. Olebilldisplay is the public entry point: it calls the DAL, passes Tables[0] and
 * Tables[2] to the two private mappers, and reports debit, credit and a formatted net figure
 * through out parameters. The fetched DataSet is kept in the FullDS field, which each call
 * replaces. BookTypeName and tcSettleDate only receive default values.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
namespace BLL
{
    public class bllClientBillZoom : BllDisposable
    {
        #region private Property

        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Holds the DataSet from the most recent Olebilldisplay call; only that method assigns and
        /// reads it.
        /// </summary>
        private DataSet FullDS = null;
        #endregion

        public bllClientBillZoom(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #region procedures
        /// <summary>
        /// Returns the mapped transactions as a zip payload. Debit, credit and net come from the
        /// first row of the totals table. Of the many inputs, only those forwarded to
        /// dalClientBillZoom.Olebilldisplay affect the query.
        /// </summary>
        public clsZipFile Olebilldisplay(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype,
           string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, int tnIgnorefirmnumber,
           int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring,
           int tnIgnoreexchange, bool tlJustdownload, bool tlFullscripname, string tcClientcode,
           string tcOperationtype, string tcFirmValue, out double BillZoomTotalDebit,
           out double BillZoomTotalCredit, out string BillZoomTotalNet, out string BookTypeName, out DateTime tcSettleDate)
        {
            try
            {
                // Every out parameter gets a default before the DAL call, because C# requires them
                // to be definitely assigned before the method returns.
                BillZoomTotalDebit = 0;
                BillZoomTotalCredit = 0;
                double loctotal = 0;
                BookTypeName = string.Empty;
                BillZoomTotalNet = string.Empty;
                // Today's date is the only value this method assigns to tcSettleDate.
                tcSettleDate = DateTime.Now.Date;
                // Tables[0] holds the transaction rows and Tables[2] the totals; Tables[1] is not
                // read.
                FullDS = new DAL.dalClientBillZoom(CurrUserObj).Olebilldisplay(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode,
                    tnStartsettlement, tnEndSettlement, tnIgnorefirmnumber, tcMainstring, tnIgnoreexchange, tlFullscripname, tcClientcode, tcOperationtype, tcFirmValue);
                List<getClientBillZoom> loTransactionsLst = FillgetClientBillZoomDS(FullDS.Tables[0]);
                var loGetBillZoomTotals = FillgetBillZoomTotalsDS(FullDS.Tables[2]);
                // The totals table must hold at least one row, because the first row's fields are
                // read directly; any further rows are ignored.
                BillZoomTotalDebit = loGetBillZoomTotals.FirstOrDefault().NDEBITTOTAL;
                BillZoomTotalCredit = loGetBillZoomTotals.FirstOrDefault().NCREDITTOTAL;
                // NNETTOTAL is computed in FillgetBillZoomTotalsDS as debit minus credit, not read
                // from a column.
                loctotal = loGetBillZoomTotals.FirstOrDefault().NNETTOTAL;
                // A positive net gets the "Cr" suffix: debit 1500 and credit 250.5 give 1249.5,
                // shown as "1,249.50  Cr". A net of exactly zero leaves BillZoomTotalNet empty.
                if (loctotal > 0)
                {
                    BillZoomTotalNet = loctotal.ToString("#,##0.00") + "  Cr";
                }
                else if (loctotal < 0)
                {
                    // A negative net has its minus sign stripped and gets the "Dr" suffix: debit
                    // 100 and credit 1334.25 give -1234.25, shown as "1,234.25  Dr".
                    BillZoomTotalNet = loctotal.ToString("#,##0.00").Replace("-", "") + "  Dr";
                }
                return loTransactionsLst.Execute();
            }
            finally
            {
            }
        }
        /// <summary>
        /// Maps each row to a getClientBillZoom in table order, and an empty table gives an empty
        /// list. Zero credit or debit amounts, quantities and rates become null rather than 0. The
        /// three date fields become null when the scrip code or scrip name contains "*" or when the
        /// converted date equals DateTime.MinValue. Settlement, transaction numbers, multiplier,
        /// strike price and brokerage keep zero values as zero.
        /// </summary>
        List<getClientBillZoom> FillgetClientBillZoomDS(DataTable dataTable)
        {
            List<getClientBillZoom> billZoom = null;
            try
            {
                // Each nullable numeric column is converted twice: once for the zero test and once
                // for the stored value. The "*" test on code and name is likewise repeated for
                // every date field.
                billZoom = dataTable.Rows.Cast<DataRow>().Select(x => new getClientBillZoom()
                {
                    NCRAMOUNT = bllBase.Double(x["NCRAMOUNT"]) == 0 ? null : (double?)bllBase.Double(x["NCRAMOUNT"]),
                    NCRQUANTITY = bllBase.Double(x["NCRQUANTITY"]) == 0 ? null : (double?)bllBase.Double(x["NCRQUANTITY"]),
                    NCRRATE = bllBase.Double(x["NCRRATE"]) == 0 ? null : (double?)bllBase.Double(x["NCRRATE"]),
                    DCREDITDATE = bllBase.String(x["CSCRIPCODE"], true).Contains("*") || bllBase.String(x["CSCRIPNAME"], true).Contains("*") || bllBase.DateTime(x["DCREDITDATE"]) == DateTime.MinValue ? null : (DateTime?)bllBase.DateTime(x["DCREDITDATE"]),
                    CCRMARKER = bllBase.String(x["CRMARKER"], true),
                    CSCRIPCODE = bllBase.String(x["CSCRIPCODE"], true),
                    CSCRIPNAME = bllBase.String(x["CSCRIPNAME"], true),
                    CDRMARKER = bllBase.String(x["DRMARKER"], true),
                    NDRAMOUNT = bllBase.Double(x["NDRAMOUNT"]) == 0 ? null : (double?)bllBase.Double(x["NDRAMOUNT"]),
                    NDRQUANTITY = bllBase.Double(x["NDRQUANTITY"]) == 0 ? null : (double?)bllBase.Double(x["NDRQUANTITY"]),
                    NDRRATE = bllBase.Double(x["NDRRATE"]) == 0 ? null : (double?)bllBase.Double(x["NDRRATE"]),
                    DDEBITDATE = bllBase.String(x["CSCRIPCODE"], true).Contains("*") || bllBase.String(x["CSCRIPNAME"], true).Contains("*") || bllBase.DateTime(x["DDEBITDATE"]) == DateTime.MinValue ? null : (DateTime?)bllBase.DateTime(x["DDEBITDATE"]),
                    CEXCHCODE = bllBase.String(x["CEXCHCODE"], true),
                    CBOOKTYPECODE = bllBase.String(x["CBOOKTYPECODE"], true),
                    NSETTLEMENT = bllBase.Double(x["NSETTLEMENT"]),
                    NCRTRANNO = bllBase.Double(x["NCRTRANNO"]),
                    NDRTRANNO = bllBase.Double(x["NDRTRANNO"]),
                    CBOOKTYPE = bllBase.String(x["CBOOKTYPE"], true),
                    CCLIENTCODE = bllBase.String(x["CCLIENTCODE"], true),
                    CNOTINCLCR = bllBase.String(x["CNOTINCLCR"], true),
                    CNOTINCLDR = bllBase.String(x["CNOTINCLDR"], true),
                    NMULTIPLY = bllBase.Double(x["NMULTIPLY"]),
                    COPTIONTYPE = bllBase.String(x["COPTIONTYPE"], true),
                    NSTRIKEPRICE = bllBase.Double(x["NSTRIKEPRICE"]),
                    DEXPIRYDATE = bllBase.String(x["CSCRIPCODE"], true).Contains("*") || bllBase.String(x["CSCRIPNAME"], true).Contains("*") || bllBase.DateTime(x["DEXPIRYDATE"]) == DateTime.MinValue ? null : (DateTime?)bllBase.DateTime(x["DEXPIRYDATE"]),
                    NCREDITBROK = bllBase.Double(x["NCREDITBROK"]),
                    NDEBITBROK = bllBase.Double(x["NDEBITBROK"])
                }).ToList();
            }
            finally
            {
            }
            return billZoom;
        }

        /// <summary>
        /// Maps every totals row, but Olebilldisplay reads only the first.
        /// </summary>
        List<getTotals> FillgetBillZoomTotalsDS(DataTable dataTable)
        {
            List<getTotals> totals = null;
            try
            {
                // NNETTOTAL is derived as NDEBITTOTAL minus NCREDITTOTAL; for example, 800 and
                // 1000 give -200, which Olebilldisplay formats as "200.00  Dr".
                totals = dataTable.Rows.Cast<DataRow>().Select(x => new getTotals()
                {
                    NDEBITTOTAL = bllBase.Double(x["NDEBITTOTAL"]),
                    NCREDITTOTAL = bllBase.Double(x["NCREDITTOTAL"]),
                    NNETTOTAL = bllBase.Double(x["NDEBITTOTAL"]) - bllBase.Double(x["NCREDITTOTAL"])
                }).ToList();
            }
            finally
            {
            }
            return totals;
        }
        #endregion
    }
}
