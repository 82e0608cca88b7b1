/*
 * Supplies column names for the GenOptionIVSC table, one string constant per column equal to its
 * identifier. Many columns repeat in four numbered slots: CDELIVERYTYPEn, CFUTURESTYPEn,
 * CJOBBINGTYPEn, COPTIONSTYPEn, CLIENTNAMEn and CSUBCDn, alongside NDELIVERYRATEn, NFUTURESRATEn,
 * NJOBBINGRATEn and NOPTIONSRATEn, for n from 1 to 4. They run parallel to the shorter
 * CDELTYPEn-style names in ClientStatusSC but are different strings. Only CSUBCD1 to CSUBCD4 have
 * equal values in both classes.
 */
namespace LDentity
{
    /// <summary>
    /// Column names of the GenOptionIVSC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class GenOptionIVSC
    {
        /// <summary>
        /// CBANKCODE6A7A keeps its digits and letters exactly as written, since the value is just
        /// the member name.
        /// </summary>
        public const string CBANKCODE6A7A = "CBANKCODE6A7A";
        public const string CCASHSEGMENT = "CCASHSEGMENT";
        public const string CCLIENTPAYCATEGORY = "CCLIENTPAYCATEGORY";
        public const string CCONTPAGEBREAK = "CCONTPAGEBREAK";
        /// <summary>
        /// Slot numbers stop at 4; code that forms a name from a slot index must stay within 1 to
        /// 4.
        /// </summary>
        public const string CDELIVERYTYPE1 = "CDELIVERYTYPE1";
        public const string CDELIVERYTYPE2 = "CDELIVERYTYPE2";
        public const string CDELIVERYTYPE3 = "CDELIVERYTYPE3";
        public const string CDELIVERYTYPE4 = "CDELIVERYTYPE4";
        public const string CFUTURESTYPE1 = "CFUTURESTYPE1";
        public const string CFUTURESTYPE2 = "CFUTURESTYPE2";
        public const string CFUTURESTYPE3 = "CFUTURESTYPE3";
        public const string CFUTURESTYPE4 = "CFUTURESTYPE4";
        public const string CFUTURETRADES = "CFUTURETRADES";
        public const string CJOBBINGTYPE1 = "CJOBBINGTYPE1";
        public const string CJOBBINGTYPE2 = "CJOBBINGTYPE2";
        public const string CJOBBINGTYPE3 = "CJOBBINGTYPE3";
        public const string CJOBBINGTYPE4 = "CJOBBINGTYPE4";
        /// <summary>
        /// CLIENTNAME1 to CLIENTNAME4 follow the same four-slot numbering as the type and rate
        /// columns.
        /// </summary>
        public const string CLIENTNAME1 = "CLIENTNAME1";
        public const string CLIENTNAME2 = "CLIENTNAME2";
        public const string CLIENTNAME3 = "CLIENTNAME3";
        public const string CLIENTNAME4 = "CLIENTNAME4";
        public const string CMAINTAINPORTFOLIO = "CMAINTAINPORTFOLIO";
        public const string CNBFCFINANCIALPICKUP = "CNBFCFINANCIALPICKUP";
        public const string CONESIDEBROKON = "CONESIDEBROKON";
        public const string COPTIONSTYPE1 = "COPTIONSTYPE1";
        public const string COPTIONSTYPE2 = "COPTIONSTYPE2";
        public const string COPTIONSTYPE3 = "COPTIONSTYPE3";
        public const string COPTIONSTYPE4 = "COPTIONSTYPE4";
        public const string COPTIONTRADES = "COPTIONTRADES";
        public const string CPRINTBILLATHO = "CPRINTBILLATHO";
        public const string CPRINTCONTRACTATHO = "CPRINTCONTRACTATHO";
        public const string CSUBCD1 = "CSUBCD1";
        public const string CSUBCD2 = "CSUBCD2";
        public const string CSUBCD3 = "CSUBCD3";
        public const string CSUBCD4 = "CSUBCD4";
        /// <summary>
        /// CYEAR1 is the only numbered name here without siblings 2 to 4.
        /// </summary>
        public const string CYEAR1 = "CYEAR1";
        public const string DVALIDUPTODATE = "DVALIDUPTODATE";
        public const string NAMLPROFILE = "NAMLPROFILE";
        /// <summary>
        /// NCHARGZALRIFENAGECESS is used exactly as spelled, like CONESIDZALRIFENAGE in
        /// GenOptionIISC.
        /// </summary>
        public const string NCHARGZALRIFENAGECESS = "NCHARGZALRIFENAGECESS";
        public const string NCLIENTRISKPROFILE = "NCLIENTRISKPROFILE";
        public const string NDELIVERYRATE1 = "NDELIVERYRATE1";
        public const string NDELIVERYRATE2 = "NDELIVERYRATE2";
        public const string NDELIVERYRATE3 = "NDELIVERYRATE3";
        public const string NDELIVERYRATE4 = "NDELIVERYRATE4";
        public const string NFUTURESRATE1 = "NFUTURESRATE1";
        public const string NFUTURESRATE2 = "NFUTURESRATE2";
        public const string NFUTURESRATE3 = "NFUTURESRATE3";
        public const string NFUTURESRATE4 = "NFUTURESRATE4";
        public const string NIGNOREOFFLINEACTIVITY = "NIGNOREOFFLINEACTIVITY";
        public const string NINCOME = "NINCOME";
        public const string NJOBBINGRATE1 = "NJOBBINGRATE1";
        public const string NJOBBINGRATE2 = "NJOBBINGRATE2";
        public const string NJOBBINGRATE3 = "NJOBBINGRATE3";
        public const string NJOBBINGRATE4 = "NJOBBINGRATE4";
        public const string NLIMITPENDINGPERSCRIP = "NLIMITPENDINGPERSCRIP";
        public const string NNBFCPAYMENTRATIO = "NNBFCPAYMENTRATIO";
        /// <summary>
        /// NNETWORTH has the same value as GenOptionISC.NNETWORTH.
        /// </summary>
        public const string NNETWORTH = "NNETWORTH";
        public const string NOPTIONSRATE1 = "NOPTIONSRATE1";
        public const string NOPTIONSRATE2 = "NOPTIONSRATE2";
        public const string NOPTIONSRATE3 = "NOPTIONSRATE3";
        public const string NOPTIONSRATE4 = "NOPTIONSRATE4";
        public const string NTOTALSANCTIONEDLIMIT = "NTOTALSANCTIONEDLIMIT";
    }
}
