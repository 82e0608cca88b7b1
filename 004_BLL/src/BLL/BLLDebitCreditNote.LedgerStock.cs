/*
 * Converts a data table of ledger stock rows into getNBFCLedgerStock objects, one per row, in row
 * order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.ServiceModel.Configuration;
using System.Resources;
using System.Net.Mail;
using Microsoft.VisualBasic;
using Model;
using System.Net.Mime;

namespace BLL
{
    public partial class BLLDebitCreditNote : BllDisposable
    {

        /// <summary>
        /// Field&lt;T&gt; unboxes exactly, so OPQTY and BASEQTY must be Int16 columns, and a DBNull
        /// in any short, decimal or DateTime column throws; string columns just yield null.
        /// </summary>
        private List<getNBFCLedgerStock> GetLedgerStockFromTable(DataTable dt)
        {
            List<getNBFCLedgerStock> res = null;
            // SCODE is read from the NODE column. An empty table gives an empty list, while a null
            // table throws before mapping.
            res = dt.Rows.Cast<DataRow>().Select(x => new getNBFCLedgerStock
            {

                LOAEmiTerms = x.Field<string>("LOAEmiTerms"),
                CommodityDesc = x.Field<string>("CommodityDesc"),
                ASSETDESC = x.Field<string>("ASSETDESC"),
                ASSETDESC_HIN = x.Field<string>("ASSETDESC_HIN"),
                ENGINENO = x.Field<string>("ENGINENO"),
                CASSETINVNO = x.Field<string>("CASSETINVNO"),
                OPQTY = x.Field<short>("OPQTY"),
                OPBALANCE = x.Field<decimal>("OPBALANCE"),
                STYPE = x.Field<string>("STYPE"),
                DRAMOUNT = x.Field<decimal>("DRAMOUNT"),
                VDATE = x.Field<DateTime>("VDATE"),
                SNARRATION = x.Field<string>("SNARRATION"),
                SNARRATION_HIN = x.Field<string>("SNARRATION_HIN"),
                CINVOICENO = x.Field<string>("CINVOICENO"),
                DINVOICEDATE = x.Field<DateTime>("DINVOICEDATE"),
                FTAX = x.Field<decimal>("FTAX"),
                FHSNRATE = x.Field<decimal>("FHSNRATE"),
                FTAXABLEPRICE = x.Field<decimal>("FTAXABLEPRICE"),
                SCODE = x.Field<string>("NODE"),
                BASEqty = x.Field<short>("BASEQTY")
            }).ToList();
            // ToList has already run every row, so any cast error surfaces here rather than in the
            // caller.
            return res;
        }
    }
}
