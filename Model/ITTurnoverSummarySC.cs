/*
 * Carries one turnover summary row: contract and value totals, client address and PAN fields,
 * purchase and sale quantities, a transaction date, and a wide set of hierarchy codes, each paired
 * with a name. All values are stored as given, and no member is computed from another.
 */
using System;
namespace Model
{
    public class ITTurnoverSummarySC
    {
        public double NCONTRACTNUMBER { get; set; }
        public double NTOTALVALUE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CADDRESS1 { get; set; }
        public string CPANNUMBER { get; set; }
        public string CADDRESS2 { get; set; }
        public string CADDRESS3 { get; set; }
        public string CCITY { get; set; }
        /// <summary>
        /// NPINCODE is a double, so leading zeros are lost; for example, a pincode written 012345
        /// is held as 12345.
        /// </summary>
        public double NPINCODE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NPURCQTY { get; set; }
        public double NSALESQTY { get; set; }
        public DateTime DDTOFTRAN { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CEXCHANGE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        /// <summary>
        /// NSETTLEMENT is an int, unlike the long SETTLEMENT in HoldingStatementSC, so values above
        /// 2,147,483,647 do not fit.
        /// </summary>
        public int NSETTLEMENT { get; set; }
        public string CSTATE { get; set; }
        public string CCOUNTRY { get; set; }
        /// <summary>
        /// MaskedCPANNUMBER is a separate string from CPANNUMBER, and nothing here derives one from
        /// the other, so code that shows the masked form must set it itself.
        /// </summary>
        public string MaskedCPANNUMBER { get; set; }
        /// <summary>
        /// CADDRESS is separate from CADDRESS1 to CADDRESS3, and no code here joins the three lines
        /// into it.
        /// </summary>
        public string CADDRESS { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CTERMCODE { get; set; }
        /// <summary>
        /// From here the hierarchy fields come as CODE/NAME pairs. Each pair is independent, so a
        /// code may be set while its name is still null.
        /// </summary>
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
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
        public string CSCRIPCODE { get; set; }
    }
}
