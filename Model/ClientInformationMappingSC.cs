/*
 * Holds one record's account, address, bank, identifier and free-form fields as public
 * auto-properties with no logic. Almost every member is a string that starts as null; only
 * NFTEXCHANGECODE and NMELNORIOCODE are ints, and they start at 0. Several values repeat in
 * numbered groups rather than collections, so code that handles all of them names each property.
 */
namespace Model
{
    public class ClientInformationMappingSC
    {
        public string CACCOUNTID { get; set; }
        public string CACCOUNTNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CBRANCHID { get; set; }
        public string CDEALERID { get; set; }
        public string CCLIENTADDRESS { get; set; }
        public string CRESPHONENO { get; set; }
        public string CEMAILID { get; set; }
        /// <summary>
        /// CDPID1 to CDPID3 are three separate slots, and nothing here keeps them distinct or fills
        /// them in order.
        /// </summary>
        public string CDPID1 { get; set; }
        public string CEXCHANGE { get; set; }
        public string CSTATE { get; set; }
        public string CDPID2 { get; set; }
        public string CDPID3 { get; set; }
        public string CBANKACCTNO { get; set; }
        public string CMICRNO { get; set; }
        public string CBANKNAME { get; set; }
        public string CBANKADDRESS { get; set; }
        public string CPANNO { get; set; }
        public string CCLSTATUS { get; set; }
        public string CCLIENTCATEGORY { get; set; }
        public string CPOACATEGORYCODE { get; set; }
        public string CCLIENTCODE1 { get; set; }
        public string CDEPOSITORY { get; set; }
        public string CBRCODE { get; set; }
        /// <summary>
        /// DDATEOFBIRTH is a string, not a DateTime, so no date format is enforced on it.
        /// </summary>
        public string DDATEOFBIRTH { get; set; }
        /// <summary>
        /// CXUSERDEFINED1 to CXUSERDEFINED7 have no fixed meaning in this type; each is only a
        /// string slot.
        /// </summary>
        public string CXUSERDEFINED1 { get; set; }
        public string CXUSERDEFINED2 { get; set; }
        public string CXUSERDEFINED3 { get; set; }
        public string CXUSERDEFINED4 { get; set; }
        public string CXUSERDEFINED5 { get; set; }
        public string CXUSERDEFINED6 { get; set; }
        public string CXUSERDEFINED7 { get; set; }
        /// <summary>
        /// The numbered bank groups differ. Group 1 has CBANKCODE1, CBANKACCOUNTNUMBER1 and
        /// CBANKADDRESS1 but no name property, while groups 2 and 3 each include one. CBANKACCTNO,
        /// CBANKNAME and CBANKADDRESS stand apart from all three groups.
        /// </summary>
        public string CBANKCODE1 { get; set; }
        public string CBANKACCOUNTNUMBER1 { get; set; }
        public string CBANKADDRESS1 { get; set; }
        public string CBANKCODE2 { get; set; }
        public string CBANKNAME2 { get; set; }
        public string CBANKACCOUNTNUMBER2 { get; set; }
        public string CBANKADDRESS2 { get; set; }
        public string CBANKCODE3 { get; set; }
        public string CBANKNAME3 { get; set; }
        public string CBANKACCOUNTNUMBER3 { get; set; }
        public string CBANKADDRESS3 { get; set; }
        public string CCLIENTTYPE { get; set; }
        public string CUCCSERVICEREQUIRED { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CACCOUNTNAMECACCOUNTID { get; set; }
        public string CACTIVE { get; set; }
        public string CCLIENTADDRESS1 { get; set; }
        public string CCLIENTADDRESS2 { get; set; }
        public string CCLIENTCITY { get; set; }
        public string CCLIENTGROUP { get; set; }
        public string CPINCODE { get; set; }
        public string CTELEPHONE { get; set; }
        public int NFTEXCHANGECODE { get; set; }
        public string CFIRSTNAME { get; set; }
        public string CSECONDNAME { get; set; }
        public string CLASTNAME { get; set; }
        public int NMELNORIOCODE { get; set; }
        public string COUNTRY { get; set; }
        public string CUSERACCESSTYPE { get; set; }
    }
}
