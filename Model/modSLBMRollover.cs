/*
 * A flat row of branch, client, scrip, hierarchy and quantity values, with DocDate kept as text
 * and nothing calculated.
 */
namespace Model
{
    public class modSLBMRollover
    {
        public string branchname { get; set; }
        public string gstinnumber { get; set; }
        public string Remarks { get; set; }
        public string DocDate { get; set; }
        public string oowncode { get; set; }
        public string cClientname { get; set; }
        public string cScripname { get; set; }
        public string cIsincode { get; set; }
        public string cTermCode { get; set; }
        public string cFamily { get; set; }
        public string cBranchcode { get; set; }
        public string cSubFamily { get; set; }
        public string cDealercode { get; set; }
        public string cTeamleader { get; set; }
        public string cIntroducercode { get; set; }
        public string cRelationshipcode { get; set; }
        public string compcode { get; set; }
        public string exchcode { get; set; }
        /// <summary>
        /// Vallan is a long and reads 0 when unset.
        /// </summary>
        public long Vallan { get; set; }
        public double nQuantity { get; set; }
        /// <summary>
        /// nRollOverqty, nRecallQty and nMaxRecallqty are independent doubles. Any ordering between
        /// them, such as a recall not above the maximum, is up to the code that sets them.
        /// </summary>
        public double nRollOverqty { get; set; }
        public double nRecallQty { get; set; }
        public double nMaxRecallqty { get; set; }
        public string cClientdpid { get; set; }
        public string cClientdpcode { get; set; }
        public string cLendborrowseries { get; set; }
        public string cdepository { get; set; }
    }
}
