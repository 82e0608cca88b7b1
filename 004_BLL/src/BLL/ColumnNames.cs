/*
 * Nests one static class per table, so every reference reads ColumnNames.ExcWiseSetupParam.Member
 * or ColumnNames.ExchangeMaster.Member and shows which table the name belongs to. All members are
 * const strings, so each value is copied into calling code at compile time, and a changed value
 * reaches another assembly only after that assembly is rebuilt.
 */
namespace BLL
{
    /// <summary>
    /// Column names of the tables the exchange-wise setup screen reads (bllExcWiseSetupParam): the
    /// setup parameters and the exchange list, both tables that come from the database. No file
    /// shows their values; as names only, each holds its own member name (the build's convention
    /// for names, as BLL.InterfaceNames).
    /// </summary>
    public static class ColumnNames
    {
        /// <summary>Columns of the exchange-wise setup parameters (own member names).</summary>
        public static class ExcWiseSetupParam
        {
            /// <summary>
            /// Members are in ordinal order of their names, with upper case before lower case,
            /// which is why cRoundOffTax comes after every N-prefixed name at the end.
            /// </summary>
            public const string CALLOWCUSTODIANMARKUP = "CALLOWCUSTODIANMARKUP";
            public const string CARRYFORWARDTAXES = "CARRYFORWARDTAXES";
            /// <summary>
            /// The authorized signatory columns are numbered 1 to 4 and the director columns,
            /// CDIRECTOR1 to CDIRECTOR5, are numbered 1 to 5. Each number is its own column.
            /// </summary>
            public const string CAUTHORIZEDSIGNATORY1 = "CAUTHORIZEDSIGNATORY1";
            public const string CAUTHORIZEDSIGNATORY2 = "CAUTHORIZEDSIGNATORY2";
            public const string CAUTHORIZEDSIGNATORY3 = "CAUTHORIZEDSIGNATORY3";
            public const string CAUTHORIZEDSIGNATORY4 = "CAUTHORIZEDSIGNATORY4";
            public const string CAUTOCREATESCRIP = "CAUTOCREATESCRIP";
            public const string CAUTOCREATESERIES = "CAUTOCREATESERIES";
            /// <summary>
            /// The value carries every underscore of the member name, so the whole string must
            /// match the column as one name.
            /// </summary>
            public const string CBADLAONREALIZED_CBLANK_CFIFO_CLIFO = "CBADLAONREALIZED_CBLANK_CFIFO_CLIFO";
            public const string CBOOKEQUALBROKERAGE = "CBOOKEQUALBROKERAGE";
            public const string CBROKERAGESERVTAXINCL = "CBROKERAGESERVTAXINCL";
            /// <summary>
            /// CCBBLDPID and the CCDSL columns sit apart from the CNSDL columns lower down only
            /// because of the alphabetical order.
            /// </summary>
            public const string CCBBLDPID = "CCBBLDPID";
            public const string CCDSLCLEARINGMEMBERID = "CCDSLCLEARINGMEMBERID";
            public const string CCDSLDPCODE = "CCDSLDPCODE";
            public const string CCDSLDPID = "CCDSLDPID";
            public const string CCDSLPRINCIPALACCOUNT = "CCDSLPRINCIPALACCOUNT";
            /// <summary>
            /// CCHECKER and CMAKER are separate columns that the ordering places apart.
            /// </summary>
            public const string CCHECKER = "CCHECKER";
            public const string CCLUBLEVEL = "CCLUBLEVEL";
            public const string CCLUBTRADE = "CCLUBTRADE";
            public const string CCOMPLIANCECONTACT = "CCOMPLIANCECONTACT";
            public const string CCOMPLIANCEEMAILID = "CCOMPLIANCEEMAILID";
            public const string CCOMPLIANCEOFFICER = "CCOMPLIANCEOFFICER";
            public const string CCONTRACTBILLCOMBINE = "CCONTRACTBILLCOMBINE";
            public const string CDIRECTOR1 = "CDIRECTOR1";
            public const string CDIRECTOR2 = "CDIRECTOR2";
            public const string CDIRECTOR3 = "CDIRECTOR3";
            public const string CDIRECTOR4 = "CDIRECTOR4";
            public const string CDIRECTOR5 = "CDIRECTOR5";
            public const string CEARLYPAYINACCOUNTNUMBER = "CEARLYPAYINACCOUNTNUMBER";
            public const string CENABLEADDITION = "CENABLEADDITION";
            /// <summary>
            /// CEXCHANGECODE and COPERATION name columns of the setup parameters, while the
            /// exchange list uses CODE and OPERATION instead.
            /// </summary>
            public const string CEXCHANGECODE = "CEXCHANGECODE";
            public const string CEXCHANGEEMAILID = "CEXCHANGEEMAILID";
            public const string CFAYEAR = "CFAYEAR";
            public const string CFMCMEMBERSHIP = "CFMCMEMBERSHIP";
            public const string CFUTURESCLEARINGCODE = "CFUTURESCLEARINGCODE";
            public const string CGLOBALMARGINSEPERATE = "CGLOBALMARGINSEPERATE";
            public const string CIGNOREBILLCHARGES = "CIGNOREBILLCHARGES";
            public const string CIGNORETAXESONCLOSEOUT = "CIGNORETAXESONCLOSEOUT";
            public const string CINTERNALTERMINAL = "CINTERNALTERMINAL";
            public const string CMAINMEMBER = "CMAINMEMBER";
            public const string CMAKER = "CMAKER";
            public const string CMAPINID = "CMAPINID";
            public const string CMEMBERSHIPCODE = "CMEMBERSHIPCODE";
            public const string CNSDLCLIENTID = "CNSDLCLIENTID";
            public const string CNSDLCMBPID = "CNSDLCMBPID";
            public const string CNSDLDCCODE = "CNSDLDCCODE";
            public const string CODDLOTDELCHARGE = "CODDLOTDELCHARGE";
            public const string COPERATION = "COPERATION";
            public const string COTHERCHARGESINRS = "COTHERCHARGESINRS";
            public const string COTHERCMBPID = "COTHERCMBPID";
            public const string COTHERHEADER = "COTHERHEADER";
            public const string CPARENTBROKERCLUBTRADE = "CPARENTBROKERCLUBTRADE";
            public const string CPRINTBALANCE = "CPRINTBALANCE";
            public const string CREINITIALIZEDBILL = "CREINITIALIZEDBILL";
            /// <summary>
            /// CREINITIALIZEDBILL and CREINITIALIZEDCONTRACTON are two distinct columns that share
            /// a prefix.
            /// </summary>
            public const string CREINITIALIZEDCONTRACTON = "CREINITIALIZEDCONTRACTON";
            public const string CSEBIREGISTRATIONNUMBER = "CSEBIREGISTRATIONNUMBER";
            public const string CSERVICETAXHEADER = "CSERVICETAXHEADER";
            public const string CSERVICETAXREGISTRATIONNUMBER = "CSERVICETAXREGISTRATIONNUMBER";
            public const string CSTAMPCHARGESINRS = "CSTAMPCHARGESINRS";
            public const string CSTAMPHEADER = "CSTAMPHEADER";
            public const string CSTAMPON = "CSTAMPON";
            public const string CSTTCASHDELHEADER = "CSTTCASHDELHEADER";
            public const string CSTTCASHJOBHEADER = "CSTTCASHJOBHEADER";
            public const string CSTTDERJOBHEADER = "CSTTDERJOBHEADER";
            public const string CTAXESONMARKETRATE = "CTAXESONMARKETRATE";
            public const string CTOCHARGEONSTKPREM = "CTOCHARGEONSTKPREM";
            public const string CTOCHARGESINRS = "CTOCHARGESINRS";
            public const string CTRADINGMEMBEREXIST = "CTRADINGMEMBEREXIST";
            public const string CTURNOVERDELTAXHEADER = "CTURNOVERDELTAXHEADER";
            public const string CTURNOVERJOBTAXHEADER = "CTURNOVERJOBTAXHEADER";
            /// <summary>
            /// The N-prefixed names start here and follow all C-prefixed ones in the same ordinal
            /// order.
            /// </summary>
            public const string NBATID = "NBATID";
            public const string NCESSCHARGES = "NCESSCHARGES";
            /// <summary>
            /// NDELIVERYSTAMPCHARGES and NDELIVERYSTAMPOCHARGES differ by one letter and are
            /// separate columns. The same holds for NJOBSTAMPCHARGES and NJOBSTAMPOCHARGES.
            /// </summary>
            public const string NDELIVERYSTAMPCHARGES = "NDELIVERYSTAMPCHARGES";
            public const string NDELIVERYSTAMPOCHARGES = "NDELIVERYSTAMPOCHARGES";
            public const string NDELIVERYTURNOVERTAX = "NDELIVERYTURNOVERTAX";
            public const string NDERIVATIVESOTHERCHARGES = "NDERIVATIVESOTHERCHARGES";
            public const string NDERIVATIVESSTAMPCHARGES = "NDERIVATIVESSTAMPCHARGES";
            public const string NFUTURESCHARGES = "NFUTURESCHARGES";
            public const string NFUTURESOWNCHARGES = "NFUTURESOWNCHARGES";
            /// <summary>
            /// NJOBBINGTURNOVERTAX and NDELIVERYTURNOVERTAX are a pair, while the three NSTTEX
            /// names below form a group of their own.
            /// </summary>
            public const string NJOBBINGTURNOVERTAX = "NJOBBINGTURNOVERTAX";
            public const string NJOBSTAMPCHARGES = "NJOBSTAMPCHARGES";
            public const string NJOBSTAMPOCHARGES = "NJOBSTAMPOCHARGES";
            public const string NOPTTOT = "NOPTTOT";
            public const string NOTHERCHARGES = "NOTHERCHARGES";
            public const string NPREFTOUSE = "NPREFTOUSE";
            /// <summary>
            /// NSERVICETAX, NSERVTAXONOTHERS and NSERVTAXONTURN share the NSERV start but are three
            /// columns.
            /// </summary>
            public const string NSERVICETAX = "NSERVICETAX";
            public const string NSERVTAXONOTHERS = "NSERVTAXONOTHERS";
            public const string NSERVTAXONTURN = "NSERVTAXONTURN";
            public const string NSTTEXCASHDEL = "NSTTEXCASHDEL";
            public const string NSTTEXCASHJOB = "NSTTEXCASHJOB";
            public const string NSTTEXFUTJOB = "NSTTEXFUTJOB";
            public const string NTMINUS = "NTMINUS";
            /// <summary>
            /// This is the only member that starts in lower case, and its value keeps the mixed
            /// case of cRoundOffTax.
            /// </summary>
            public const string cRoundOffTax = "cRoundOffTax";
        }

        /// <summary>Columns of the exchange list (own member names).</summary>
        public static class ExchangeMaster
        {
            /// <summary>
            /// These are the exchange list's columns. CODE here is a different string from
            /// CEXCHANGECODE, so a name must come from the class of the table being read.
            /// </summary>
            public const string CODE = "CODE";
            /// <summary>
            /// OPERATION equals the text of COPERATION without its leading C, so the names of the
            /// two classes are not interchangeable.
            /// </summary>
            public const string OPERATION = "OPERATION";
        }
    }
}
