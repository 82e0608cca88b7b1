/*
 * Holds one grid row of interest calculation data as auto-properties only: client and hierarchy
 * codes with their names, ledger and margin balances, GST percentages and several interest
 * amounts. Nothing in the class derives one value from another, so totals such as NTOTALINTEREST
 * or NTOTALSHORTFALL hold only what the caller assigned, and unset numbers stay 0.
 */
using System;

namespace Model
{
    /// <summary>InterestCalcGridSC: the values the BLL sets and reads on it.</summary>
    public class InterestCalcGridSC
    {
        public string CCLIENTCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        /// <summary>
        /// DTRANDATE and DDTOFTRAN are non-nullable DateTime values, so an unset date reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DTRANDATE { get; set; }
        /// <summary>
        /// NPRODUCTCODE is typed double even though it holds a code, so it compares numerically
        /// rather than as text.
        /// </summary>
        public double NPRODUCTCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CBRANCHNAME { get; set; }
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
        public double NLEDBALANCE { get; set; }
        public double NINCOME { get; set; }
        public double NOBLIGATIONINCOME { get; set; }
        public double NNOOFDAYS { get; set; }
        public double NCHARGEINTERESTPER { get; set; }
        public double NOBLIGATIONINT { get; set; }
        /// <summary>
        /// The four GST percentage properties accept any double and enforce no range, so a value
        /// like 9 and one like 0.09 are both stored exactly as given.
        /// </summary>
        public double NCGSTPERCENT { get; set; }
        public double NSGSTPERCENT { get; set; }
        public double NIGSTPERCENT { get; set; }
        public double NUGSTPERCENT { get; set; }
        public double NOBLIINTSUM { get; set; }
        public double NINCOMEINT { get; set; }
        public DateTime DDTOFTRAN { get; set; }
        public double NEXCHMARGIN { get; set; }
        public double NCASHCOMP { get; set; }
        public double NNONCASHCOMP { get; set; }
        public double NSOADRCR { get; set; }
        public double NCASHSHORT { get; set; }
        public double NNONCASHSHORT { get; set; }
        public double NTOTALSHORTFALL { get; set; }
        public double NINTPERCENT { get; set; }
        public string CTERMCODE { get; set; }
        public double NCASHMARGIN { get; set; }
        public double NFOMARGIN { get; set; }
        public double NCDMARGIN { get; set; }
        public double NCOMARGIN { get; set; }
        public double NTOTALMARGIN { get; set; }
        public double NCASHPERCENTAGE { get; set; }
        /// <summary>
        /// CCHARGEINTEREST is a double while CHARGEINTEREST further down is a string; they are
        /// independent properties, and neither is kept in step with the other.
        /// </summary>
        public double CCHARGEINTEREST { get; set; }
        public double NSPANINTEREST { get; set; }
        public double NCASHREQUIRED { get; set; }
        public double NCASHAVAILABLE { get; set; }
        public double NSPANSHORTFALL { get; set; }
        public double NNORMALINTEREST { get; set; }
        /// <summary>
        /// NSPANINTEREST1 is independent of NSPANINTEREST, so writing one does not change the
        /// other.
        /// </summary>
        public double NSPANINTEREST1 { get; set; }
        public double NNONMTFLEDBALANCE { get; set; }
        public double NMTFLEDBALANCE { get; set; }
        public double NMARGIN { get; set; }
        public string CHARGEINTEREST { get; set; }
        public double NMTFBAL { get; set; }
        /// <summary>
        /// NLEDBAL is stored separately from NLEDBALANCE, NMTFLEDBALANCE and NNONMTFLEDBALANCE, and
        /// this class keeps no relation among them.
        /// </summary>
        public double NLEDBAL { get; set; }
        public double NMARGINBAL { get; set; }
        public double NMTFINTEREST { get; set; }
        /// <summary>
        /// NNORMALINETEREST and NNORMALINTEREST are two distinct properties, and C# names must
        /// match exactly, so code that reads one will not see a value written to the other.
        /// </summary>
        public double NNORMALINETEREST { get; set; }
        public double NMARGININTEREST { get; set; }
        public double NTOTALINTEREST { get; set; }
    }
}
