/*
 * Holds the first group of general option values: C-prefixed string options, N-prefixed int
 * limits, C-prefixed bool switches and several base-or-floor strings. Everything is a public
 * auto-property with no logic, so no option depends on another inside this class.
 */
namespace Model
{
    public class GenOptionISC
    {
        /// <summary>
        /// These C-prefixed options are strings, while the later C-prefixed switches are bools. The
        /// prefix does not tell you the type.
        /// </summary>
        public string CSHOWBADLASEPERATELY { get; set; }
        public string CROUNDOFFBROK { get; set; }
        public string CCONSOLIDATEBILL { get; set; }
        public string CCHARGEDAILYMARGININBILL { get; set; }
        public string CINSTITUTIONCLIENT { get; set; }
        public string CMAILINGLISTINCLUSION { get; set; }
        public string CCHARGECFMARGININBILL { get; set; }
        public string CSHOWMARGINSEPERATELY { get; set; }
        public string COWNTRADINGAC { get; set; }
        public string CPARENTBROKER { get; set; }
        public string CPRINTBILL { get; set; }
        public string CSCRIPWISEBILL { get; set; }
        public string CCHARGEVOLMARGININBILL { get; set; }
        public string CWAREHOUSINGCLIENT { get; set; }
        public string CFIICLIENT { get; set; }
        public string CFINANCIALMARGIN { get; set; }
        /// <summary>
        /// The int limits default to 0 when unset, and 0 cannot be told apart from an explicit zero
        /// here.
        /// </summary>
        public int NMARKTOMARKET { get; set; }
        public int NNETEXPOSURE { get; set; }
        public int NNETMARGIN { get; set; }
        public int NNETWORTH { get; set; }
        public int NROUNDOFFAMOUNT { get; set; }
        public int NTURNOVERLIMIT { get; set; }
        public int NTURNOVERMARGIN { get; set; }
        public int NTURNOVERTIMES { get; set; }
        public string CEXCH { get; set; }
        /// <summary>
        /// The bool switches default to false when left unset.
        /// </summary>
        public bool CPRINTCONT { get; set; }
        public bool CSCRIPCONT { get; set; }
        public bool CORDERCONT { get; set; }
        public bool CTRDCONT { get; set; }
        public bool CMKTFOURDIGIT { get; set; }
        public bool CNETFOURDIGIT { get; set; }
        public bool CBROKTWODIGIT { get; set; }
        /// <summary>
        /// CBROKINCREMENTDECREMENT is a string, while the related CINCRMKT and CINCRNET are
        /// separate bools, and nothing keeps them consistent.
        /// </summary>
        public string CBROKINCREMENTDECREMENT { get; set; }
        public bool CINCRMKT { get; set; }
        public bool CINCRNET { get; set; }
        public bool CINCLUDESTT { get; set; }
        public bool CINCLUDESTAX { get; set; }
        public bool CINCLUDESTMP { get; set; }
        public bool CINCLTTCHAR { get; set; }
        /// <summary>
        /// The six base-or-floor values are independent strings with mixed-case names, and each one
        /// must be set on its own.
        /// </summary>
        public string CSBASEORFLOOR { get; set; }
        public string CSDBASEORFLOOR { get; set; }
        public string CSDOBASEORFLOOR { get; set; }
        public string csdoNiftybaseorfloor { get; set; }
        public string csdoBankbaseorfloor { get; set; }
        public string csdoStockBaseorfloor { get; set; }
        public bool CINCLUDEOTHER { get; set; }
        public string CSPANINTERESTON { get; set; }
    }
}
