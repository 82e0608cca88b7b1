using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>
    /// The transaction book's zoom rows: a pledgee/repledgee balance record as a zoom row
    /// (its date, account, balances, error status and first transaction id), and the zoom rows
    /// as a table for their XML copy.
    /// </summary>
    public static class MarTransConversion
    {
        public static List<ModZoomMarTrans> MarTransTovm(this List<ModPledgeReplLdgebalanceSC> records)
        {
            return records.Select(obj => new ModZoomMarTrans()
            {
                Aselectioninfo = obj.Marketdate.ToShortDateString(),
                Executiontime = obj.Marketdate.ToShortDateString(),
                Trantype = "No. Of Acc Via NSE in " + obj.Reporationacccode + "  ( " + obj.No_of_acc_via_nse + " ) ",
                Actualbookingqty = obj.No_of_acc_via_nse,
                Targetqty = obj.Reporationacccode,
                Actqty = obj.Ledgerbalance,
                Eligibleqty = obj.Reporatedledbalance,
                Error_Status = obj.Errorstatus,
                TxnId = obj.Txnids?.Split(',').First(),
                J = 1
            }).ToList();
        }

        public static DataTable MarTransTovm(this List<ModZoomMarTrans> rows)
        {
            return XmlFileWriter.ListToDataTable(rows);
        }
    }
}
