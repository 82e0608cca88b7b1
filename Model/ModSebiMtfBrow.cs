/*
 * Holds one browse row of client balance and exposure data. It has client identity, the sales and
 * management hierarchy codes and names, figures held as doubles, and holding details held entirely
 * as text. It shares many member names with ModSebimtf, but neither type derives from the other,
 * so values move between them member by member.
 */
namespace Model
{
    /// <summary>ModSebiMtfBrow: the values the BLL sets and reads on it.</summary>
    public class ModSebiMtfBrow
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CTERMCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CREGIONCODE { get; set; }
        public string CREGIONNAME { get; set; }
        public string CZONALCODE { get; set; }
        public string CZONALNAME { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CFAMILYNAME { get; set; }
        public string CSUBFAMILYNAME { get; set; }
        public string CDEALERNAME { get; set; }
        public string CTEAMLEADERNAME { get; set; }
        public string CINTRODUCERNAME { get; set; }
        public string CRELATIONSHIPNAME { get; set; }
        public string CNATIONALHEADCODE { get; set; }
        public string CNATIONALHEADNAME { get; set; }
        public string CREGIONALHEADCODE { get; set; }
        public string CREGIONALHEADNAME { get; set; }
        public string CREGIONALMANAGERCODE { get; set; }
        public string CREGIONALMANAGERNAME { get; set; }
        public string CAREAMANAGERCODE { get; set; }
        public string CAREAMANAGERNAME { get; set; }
        public string CBRANCHMANAGERCODE { get; set; }
        public string CBRANCHMANAGERNAME { get; set; }
        public string CCLUSTERHEADCODE { get; set; }
        public string CCLUSTERHEADNAME { get; set; }
        public string CTEAMMANAGERCODE { get; set; }
        public string CTEAMMANAGERNAME { get; set; }
        /// <summary>
        /// The balance, collateral and exposure figures are doubles defaulting to 0, so an unset
        /// figure cannot be told apart from an assigned zero.
        /// </summary>
        public double NFINALBALANCE { get; set; }
        public double NSEBIMTFCOLLATERAL { get; set; }
        public double NTLESS1POSITION { get; set; }
        public double NFOMARGIN { get; set; }
        public double NFUNDEDSTOCKS { get; set; }
        public double NSEBIMTFMTM { get; set; }
        public double NSELLVAL { get; set; }
        public double NT1POSITION { get; set; }
        public double NACTGROSSEXPOSURE { get; set; }
        /// <summary>
        /// NCOMFORTPER and NCOMFORTVALUE sit side by side with no calculation linking them; each
        /// holds only what was assigned.
        /// </summary>
        public double NCOMFORTPER { get; set; }
        public double NCOMFORTVALUE { get; set; }
        public double NNETEXPOSURE { get; set; }
        public double NMTFBALANCE { get; set; }
        public double NOTHERBALANCE { get; set; }
        public double NSHORTFALLAMT { get; set; }
        public double NVARMARGIN { get; set; }
        public double NSEBIMTFCOLLATBVAL { get; set; }
        public double NTDAYMTFBALANCE { get; set; }
        /// <summary>
        /// From PARTY_CODE on, every member is a string, including the quantity and value fields.
        /// No numeric parsing or formatting happens in this type, and these values compare as text:
        /// for example, "9" orders after "10".
        /// </summary>
        public string PARTY_CODE { get; set; }
        /// <summary>
        /// DATE is a string, unlike the DateTime members elsewhere in this namespace, so its format
        /// is whatever the assigning code produced.
        /// </summary>
        public string DATE { get; set; }
        public string SECURITY_CODE { get; set; }
        public string ISIN { get; set; }
        public string DESCRIPTION { get; set; }
        public string EXCHANGE { get; set; }
        public string SEGMENT { get; set; }
        public string RateType { get; set; }
        public string PARTY_NAME { get; set; }
        public string FINANCED_QTY { get; set; }
        public string PLEDGED_QTY { get; set; }
        public string PURPOSE { get; set; }
        public string PURPOSE_CODE { get; set; }
        public string CLOSING_QTY { get; set; }
        public string CLOSING_VALUE { get; set; }
    }
}
