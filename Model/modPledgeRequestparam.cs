/*
 * A bundle of request values, all held as strings, including the date-like ones and the nEntire
 * ones, so no parsing or validation happens here.
 */
using System;

namespace Model
{
    /// <summary>modPledgeRequestparam: the values DAL and BLL set and read on it.</summary>
    public class modPledgeRequestparam
    {
        public string tnPledgeSerialno { get; set; }
        public string BenID { get; set; }
        public string BenCode { get; set; }
        public string PledgeeID { get; set; }
        public string PledgeeCode { get; set; }
        /// <summary>
        /// tdHoldingupto, tdTransferDate and tdExecDate are text, so their format is whatever the
        /// caller writes, and nothing here turns them into DateTime.
        /// </summary>
        public string tdHoldingupto { get; set; }
        public string tdTransferDate { get; set; }
        public string nEntireBranch { get; set; }
        public string FilteredBranch { get; set; }
        public string nEntireregion { get; set; }
        public string cRegion { get; set; }
        public string nEntirezone { get; set; }
        public string cZone { get; set; }
        public string tdExecDate { get; set; }
        public string tnAgreemnetno { get; set; }
        public string FormType { get; set; }
        public string tcUserAction { get; set; }
    }
}
