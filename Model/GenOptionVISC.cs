/*
 * Holds the sixth group of general option values: ratio and percentage ints, brokerage and margin
 * option strings, client and exchange codes, segment and product text, agreement dates and two
 * bool flags. All are public auto-properties with no logic.
 */
namespace Model
{
    public class GenOptionVISC
    {
        public int NCASHPERCENTAGERATIO { get; set; }
        public string CENABLEWRITERBROKERAGE { get; set; }
        public string CCONTRACTWISZALRIFENAGE { get; set; }
        public string COPTIONCONTRACTBROKERAGE { get; set; }
        public string CEXASAPPLYDELBROKERAGE { get; set; }
        public int NVARPERCENTAGE { get; set; }
        public string CCHARGEEXTRASPANMARGIN { get; set; }
        public string CCHARGECARRYFORWARD { get; set; }
        public string CCHARGEMTMMARGIN { get; set; }
        public string CSTORENETRATEIN4DIGIT { get; set; }
        public string CBUYTRADES { get; set; }
        public string CSALETRADES { get; set; }
        public int NTRADINGMEMBER { get; set; }
        public string CPOSTTOMARGINACCOUNT { get; set; }
        public string CENABLEEXCHMARGINRULES { get; set; }
        public string CCASHMARGINAC { get; set; }
        public string CCLIENTMAPINID { get; set; }
        public string CPAYOUTSTATUSQUO { get; set; }
        public string CLASCLIENT { get; set; }
        public string CECONFIRMATION { get; set; }
        public string CINTERNETTRADINGCLIENT { get; set; }
        public string NINTERNETSOFTWAREPROVIDER { get; set; }
        /// <summary>
        /// CLIENTCD and PCLIENTCD are separate strings, and SCFLAG and PCFLAG are separate bools,
        /// so each one is set on its own.
        /// </summary>
        public string CLIENTCD { get; set; }
        public string CEXCHANGE { get; set; }
        public string CSEGMENTACTIVATED { get; set; }
        public bool SCFLAG { get; set; }
        /// <summary>
        /// DAGREEMENTDATE and DCLOSUREDATE are strings, not DateTime values, so no date validation
        /// happens here.
        /// </summary>
        public string DAGREEMENTDATE { get; set; }
        public string DCLOSUREDATE { get; set; }
        public string PCLIENTCD { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public bool PCFLAG { get; set; }
        public string CSTATUSQUO { get; set; }
        /// <summary>
        /// NPRODUCTCODE, NDEBIT and NCREDIT are strings despite the N prefix.
        /// </summary>
        public string NPRODUCTCODE { get; set; }
        public string NDEBIT { get; set; }
        public string NCREDIT { get; set; }
    }
}
