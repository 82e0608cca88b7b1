/*
 * Lists the column names of the GenOptionISC table as string constants that equal their
 * identifiers. Most names are upper case, but the last three, csdoBankbaseorfloor,
 * csdoNiftybaseorfloor and csdoStockBaseorfloor, are mixed case, and their values keep that casing
 * exactly. The class is static and holds only constants, so it needs no setup and has no shared
 * mutable state.
 */
namespace LDentity
{
    /// <summary>
    /// Column names of the GenOptionISC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class GenOptionISC
    {
        /// <summary>
        /// Members are listed in ordinal order of their names, upper-case ones first, which is why
        /// the mixed-case trio comes after NTURNOVERTIMES; nothing depends on this order, but new
        /// names can follow the same rule.
        /// </summary>
        public const string CBROKINCREMENTDECREMENT = "CBROKINCREMENTDECREMENT";
        public const string CBROKTWODIGIT = "CBROKTWODIGIT";
        public const string CCHARGECFMARGININBILL = "CCHARGECFMARGININBILL";
        public const string CCHARGEDAILYMARGININBILL = "CCHARGEDAILYMARGININBILL";
        public const string CCHARGEVOLMARGININBILL = "CCHARGEVOLMARGININBILL";
        public const string CCONSOLIDATEBILL = "CCONSOLIDATEBILL";
        /// <summary>
        /// CEXCH has the same value as ClientStatusSC.CEXCH.
        /// </summary>
        public const string CEXCH = "CEXCH";
        public const string CFIICLIENT = "CFIICLIENT";
        public const string CFINANCIALMARGIN = "CFINANCIALMARGIN";
        public const string CINCLTTCHAR = "CINCLTTCHAR";
        public const string CINCLUDEOTHER = "CINCLUDEOTHER";
        public const string CINCLUDESTAX = "CINCLUDESTAX";
        public const string CINCLUDESTMP = "CINCLUDESTMP";
        public const string CINCLUDESTT = "CINCLUDESTT";
        public const string CINCRMKT = "CINCRMKT";
        public const string CINCRNET = "CINCRNET";
        public const string CINSTITUTIONCLIENT = "CINSTITUTIONCLIENT";
        public const string CMAILINGLISTINCLUSION = "CMAILINGLISTINCLUSION";
        public const string CMKTFOURDIGIT = "CMKTFOURDIGIT";
        public const string CNETFOURDIGIT = "CNETFOURDIGIT";
        public const string CORDERCONT = "CORDERCONT";
        public const string COWNTRADINGAC = "COWNTRADINGAC";
        public const string CPARENTBROKER = "CPARENTBROKER";
        public const string CPRINTBILL = "CPRINTBILL";
        public const string CPRINTCONT = "CPRINTCONT";
        public const string CROUNDOFFBROK = "CROUNDOFFBROK";
        /// <summary>
        /// CSBASEORFLOOR, CSDBASEORFLOOR and CSDOBASEORFLOOR differ by one or two letters; choosing
        /// the wrong one still compiles and quietly addresses another column.
        /// </summary>
        public const string CSBASEORFLOOR = "CSBASEORFLOOR";
        public const string CSCRIPCONT = "CSCRIPCONT";
        public const string CSCRIPWISEBILL = "CSCRIPWISEBILL";
        public const string CSDBASEORFLOOR = "CSDBASEORFLOOR";
        public const string CSDOBASEORFLOOR = "CSDOBASEORFLOOR";
        public const string CSHOWBADLASEPERATELY = "CSHOWBADLASEPERATELY";
        public const string CSHOWMARGINSEPERATELY = "CSHOWMARGINSEPERATELY";
        public const string CSPANINTERESTON = "CSPANINTERESTON";
        public const string CTRDCONT = "CTRDCONT";
        public const string CWAREHOUSINGCLIENT = "CWAREHOUSINGCLIENT";
        public const string NMARKTOMARKET = "NMARKTOMARKET";
        public const string NNETEXPOSURE = "NNETEXPOSURE";
        public const string NNETMARGIN = "NNETMARGIN";
        /// <summary>
        /// NNETWORTH also exists in GenOptionIVSC with the same string.
        /// </summary>
        public const string NNETWORTH = "NNETWORTH";
        public const string NROUNDOFFAMOUNT = "NROUNDOFFAMOUNT";
        public const string NTURNOVERLIMIT = "NTURNOVERLIMIT";
        public const string NTURNOVERMARGIN = "NTURNOVERMARGIN";
        public const string NTURNOVERTIMES = "NTURNOVERTIMES";
        /// <summary>
        /// These values are mixed case, so upper-casing one gives CSDOBANKBASEORFLOOR, which no
        /// constant here equals; a caller that changes case before a lookup will not reach these
        /// names.
        /// </summary>
        public const string csdoBankbaseorfloor = "csdoBankbaseorfloor";
        public const string csdoNiftybaseorfloor = "csdoNiftybaseorfloor";
        public const string csdoStockBaseorfloor = "csdoStockBaseorfloor";
    }
}
