/*
 * Holds one group of general option values as public auto-properties, mostly strings plus three
 * ints, with no logic or conversion.
 */
namespace Model
{
    public class GenOptionIIISC
    {
        public string CDEMATGRADE { get; set; }
        /// <summary>
        /// The five participant codes are fixed numbered slots, so holding a sixth would mean
        /// adding a property.
        /// </summary>
        public string CPARTICIPANTCODE1 { get; set; }
        public string CPARTICIPANTCODE2 { get; set; }
        public string CPARTICIPANTCODE3 { get; set; }
        public string CPARTICIPANTCODE4 { get; set; }
        public string CPARTICIPANTCODE5 { get; set; }
        public string CBSECUSTODIAN { get; set; }
        public string CNSECUSTODIAN { get; set; }
        public int NINSTPARENTSCHEME { get; set; }
        public string CINSTBACKOFFCODE { get; set; }
        /// <summary>
        /// NENABLEWAPSERVICES, NSENDSTOCKPRICES, NENABLECOMPANYREPORT, NTAXESALLINCLUSIVE,
        /// NSEBIMTFALLOWED and NLEINAPPLICABLE are strings despite the N prefix. NINSTPARENTSCHEME,
        /// NBTSTCLIENT and NNBFCTRANSFER are ints, so this class does no parsing between the two
        /// forms.
        /// </summary>
        public string NENABLEWAPSERVICES { get; set; }
        public string NSENDSTOCKPRICES { get; set; }
        public string NENABLECOMPANYREPORT { get; set; }
        public string CINCOMINGNO1 { get; set; }
        public string CINCOMINGNO2 { get; set; }
        public string CINCOMINGNO3 { get; set; }
        public string NTAXESALLINCLUSIVE { get; set; }
        public string CBANKFORCMS { get; set; }
        public string NSEBIMTFALLOWED { get; set; }
        public string NLEINAPPLICABLE { get; set; }
        public int NBTSTCLIENT { get; set; }
        public int NNBFCTRANSFER { get; set; }
    }
}
