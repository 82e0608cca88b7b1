/*
 * Holds one client's balance, collateral, exposure and shortfall figures as doubles, along with a
 * few text fields for a holding. Compared with ModSebiMtfBrow it drops the hierarchy names but
 * adds NMTFMARGINBALANCE and NMTFLEDBALANCE, which that type lacks.
 */
namespace Model
{
    /// <summary>ModSebimtf: the values the BLL sets and reads on it.</summary>
    public class ModSebimtf
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public double NFINALBALANCE { get; set; }
        public double NSEBIMTFCOLLATERAL { get; set; }
        public double NTLESS1POSITION { get; set; }
        public double NFOMARGIN { get; set; }
        public double NFUNDEDSTOCKS { get; set; }
        public double NSEBIMTFMTM { get; set; }
        public double NSELLVAL { get; set; }
        public double NT1POSITION { get; set; }
        public double NACTGROSSEXPOSURE { get; set; }
        public double NCOMFORTPER { get; set; }
        public double NCOMFORTVALUE { get; set; }
        public double NNETEXPOSURE { get; set; }
        public double NMTFBALANCE { get; set; }
        public double NMTFMARGINBALANCE { get; set; }
        public double NMTFLEDBALANCE { get; set; }
        public double NOTHERBALANCE { get; set; }
        public double NSHORTFALLAMT { get; set; }
        public double NVARMARGIN { get; set; }
        public double NSEBIMTFCOLLATBVAL { get; set; }
        public double NTDAYMTFBALANCE { get; set; }
        /// <summary>
        /// PARTY_CODE through DESCRIPTION are strings, so DATE gets no date type check, and an
        /// unset member reads null.
        /// </summary>
        public string PARTY_CODE { get; set; }
        public string DATE { get; set; }
        public string SECURITY_CODE { get; set; }
        public string ISIN { get; set; }
        public string DESCRIPTION { get; set; }
    }
}
