/*
 * Represents one uploaded demat transaction row together with its error status, message, client
 * and scrip details, and hierarchy codes.
 */
using System;

namespace Model
{
    /// <summary>Beneficiaryupload: the values DAL and BLL set and read on it.</summary>
    public class Beneficiaryupload
    {
        /// <summary>
        /// This is non-nullable, so an unparsed row keeps DateTime.MinValue.
        /// </summary>
        public DateTime dTransactiondate { get; set; }
        public long nDematTransact { get; set; }
        public string cIsincode { get; set; }
        public string cRecFromdpid { get; set; }
        public string cRecFromdpcode { get; set; }
        /// <summary>
        /// This is an int that reads 0 when unset.
        /// </summary>
        public int nErrorstatus { get; set; }
        public string cMessage { get; set; }
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cScripcode { get; set; }
        public string cScripname { get; set; }
        public string cRemark { get; set; }
        /// <summary>
        /// The demat numbers are longs, each set independently.
        /// </summary>
        public long nDematgivsubnumber { get; set; }
        public long nDematrecsubnumber { get; set; }
        public long nDematmainnumber { get; set; }
        public string cGivdepository { get; set; }
        public string cBranchcode { get; set; }
        public string cSubfamily { get; set; }
        public string cRelationshipcode { get; set; }
        public string cIntroducercode { get; set; }
        public string cTeamleader { get; set; }
        public string cDealercode { get; set; }
        public string cTermcode { get; set; }
        public string cFamilycode { get; set; }
        /// <summary>
        /// The quantity is a double.
        /// </summary>
        public double nQuantity { get; set; }
        /// <summary>
        /// This is a plain string, so no allowed values are enforced.
        /// </summary>
        public string _RowState { get; set; }
        public string cExchange { get; set; }
    }
}
