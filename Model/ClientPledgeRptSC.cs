/*
 * Holds one report row that combines a client's address and contact fields with scrip, holding and
 * pledge figures. All members are public auto-properties with no logic and no nested collection.
 * Strings start as null and the numbers at 0.
 */
namespace Model
{
    public class ClientPledgeRptSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CPREFIX { get; set; }
        public string CADDRESS1 { get; set; }
        public string CADDRESS2 { get; set; }
        public string CADDRESS3 { get; set; }
        public string CCITY { get; set; }
        /// <summary>
        /// NPINCODE is a string while NCORRPINCODE is a long, so the two pin codes are stored
        /// differently: the string keeps leading zeros and the long drops them.
        /// </summary>
        public string NPINCODE { get; set; }
        public string CCOUNTRY { get; set; }
        public string CTEL1 { get; set; }
        public string CTEL2 { get; set; }
        public string CTEL3 { get; set; }
        public string CFAX { get; set; }
        public string CMOBILE { get; set; }
        public string CREFERRED { get; set; }
        public string CSTATE { get; set; }
        public string CSTDNO { get; set; }
        public string CCONDELSTATUS { get; set; }
        public string CPANGIR { get; set; }
        public string CSEBIREGNO { get; set; }
        public string CMAPINID { get; set; }
        public string CCORRADDRESS1 { get; set; }
        public string CCORRADDRESS2 { get; set; }
        public string CCORRADDRESS3 { get; set; }
        public string CCORRCITY { get; set; }
        public long NCORRPINCODE { get; set; }
        public string CCORRCOUNTRY { get; set; }
        public string CCORRSTATE { get; set; }
        public double NLEDBALANCE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CISINCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NMARKETRATE { get; set; }
        public double NBENSTOCK { get; set; }
        /// <summary>
        /// NSTOCKVALUE is a long while NSTKVALHV, NPLEDGEVAL and NBORROWING are doubles. Assigning
        /// a fractional value to NSTOCKVALUE needs an explicit cast, and that cast drops the
        /// fraction.
        /// </summary>
        public long NSTOCKVALUE { get; set; }
        public double NVALFACTOR { get; set; }
        public double NSTKVALHV { get; set; }
        public double NPLEDGEQTY { get; set; }
        public double NPLEDGEVAL { get; set; }
        public double NBORROWING { get; set; }
        public string CPLEDGEECODE { get; set; }
        public string CTERMCODE { get; set; }
    }
}
