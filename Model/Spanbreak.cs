/*
 * Holds one row of per-client, per-script quantity and margin figures, with no logic. The quantity
 * and dp values are decimal, while closingrate and the three N-prefixed margin amounts are double.
 */
namespace Model
{
    public class Spanbreak
    {
        public string transactiondetail { get; set; }
        public string clientcode { get; set; }
        public string scriptcode { get; set; }
        public decimal pmqty { get; set; }
        public decimal pddp { get; set; }
        public decimal ndqty { get; set; }
        public decimal nddp { get; set; }
        public string scripname { get; set; }
        /// <summary>
        /// closingrate is a double while the quantities are decimal, and C# has no implicit
        /// conversion between the two. Any product of a quantity and this rate needs an explicit
        /// cast on one side.
        /// </summary>
        public double closingrate { get; set; }
        public decimal netqty { get; set; }
        public decimal holdingdp { get; set; }
        public string branchname { get; set; }
        public string dpid { get; set; }
        public string CEXCHCODE { get; set; }
        public double NSPANMARGIN { get; set; }
        public double NMVMMARGIN { get; set; }
        public double NAMOUNT { get; set; }
    }
}
