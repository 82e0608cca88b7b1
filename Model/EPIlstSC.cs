/*
 * Every member is a plain auto-property. The amounts and NVALUE are doubles starting at 0, the
 * contact and message fields are strings starting at null, and NSelect starts false.
 */
namespace Model
{
    /// <summary>A client's row of the funds advice (EPI) list: bill and ledger amounts, mail and SMS details.</summary>
    public class EPIlstSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public double NFINALBILLAMOUNT { get; set; }
        public double NLEDBALANCE { get; set; }
        public double NCREDITBALANCE { get; set; }
        public string CMEMBERCODE { get; set; }
        public double NAMOUNTTOPICKUP { get; set; }
        /// <summary>
        /// NEDITABLEAMOUNT is stored apart from NAMOUNTTOPICKUP, and nothing here keeps them equal.
        /// A caller that edits one must decide which one it reads.
        /// </summary>
        public double NEDITABLEAMOUNT { get; set; }
        public string CEMAILID { get; set; }
        public string CEMAILCC { get; set; }
        public string CEMAILBC { get; set; }
        public string CMOBILE { get; set; }
        public string CSENDSMS { get; set; }
        public string CSMSMESSAGE { get; set; }
        public string CINDICATOR { get; set; }
        public double NVALUE { get; set; }
        /// <summary>
        /// Despite the N prefix, NSelect is a bool, false on a new row.
        /// </summary>
        public bool NSelect { get; set; }
    }
}
