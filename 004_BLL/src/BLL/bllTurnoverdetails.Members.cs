using System.Data;

namespace BLL
{
    public partial class bllTurnoverdetails : BllDisposable
    {
        /// <summary>The table whose rows MapRow maps, and the value it gives a volume the row holds as zero.</summary>
        private sealed partial class TotalsHolder
        {
            public DataTable totalsTable;
            public double? totalValue;
        }

        /// <summary>The e-mail status line of a client of the turnover client table, read as its mapper reads that table.</summary>
        private sealed partial class ClientRowMapper
        {
            internal Model.EmailLogGrid ToEmailLogGrid(DataRow row)
            {
                return new Model.EmailLogGrid
                {
                    CCLIENTCODE = BLLConverter.GetString(row, "CLIENTCODE"),
                    CCLIENTNAME = BLLConverter.GetString(row, "CLIENTNAME"),
                    CBRANCHCODE = BLLConverter.GetString(row, "CBRANCHCODE"),
                    CSENDSTATUS = "P"
                };
            }
        }
    }
}
