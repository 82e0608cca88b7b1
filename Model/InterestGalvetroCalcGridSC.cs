/*
 * Holds one client row for the InterestGalvetroCalcGridSC grid as auto-properties only: client
 * identity, address and contact details, GST percentages, ledger, margin and interest amounts, and
 * a rank. No value is computed inside the class, so NTOTALFINALINTEREST and NTOTALINTEREST hold
 * only what the caller sets.
 */
using System;

namespace Model
{
    /// <summary>InterestGalvetroCalcGridSC: the values the BLL sets and reads on it.</summary>
    public class InterestGalvetroCalcGridSC
    {
        public string CCLIENTCODE { get; set; }
        public double NPRODUCTCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CPREFIX { get; set; }
        public string CADDRESS1 { get; set; }
        public string CADDRESS2 { get; set; }
        public string CADDRESS3 { get; set; }
        public string CCITY { get; set; }
        /// <summary>
        /// NPINCODE is a double, so it holds a number rather than text and defaults to 0 when not
        /// assigned.
        /// </summary>
        public double NPINCODE { get; set; }
        public string CCOUNTRY { get; set; }
        public string CTEL1 { get; set; }
        public string CMOBILE { get; set; }
        public string CREFERRED { get; set; }
        public string CSTATE { get; set; }
        public string CSTDNO { get; set; }
        public string CPANGIR { get; set; }
        public string CEMAILID { get; set; }
        public string CEMAILCC { get; set; }
        public string CEMAILBC { get; set; }
        public string CGSTNO { get; set; }
        public double NLEDBALANCE { get; set; }
        public double NCHARGEINTERESTPER { get; set; }
        public double NCGSTPERCENT { get; set; }
        public double NSGSTPERCENT { get; set; }
        public double NIGSTPERCENT { get; set; }
        public double NUGSTPERCENT { get; set; }
        /// <summary>
        /// DDTOFTRAN is a non-nullable DateTime and reads as DateTime.MinValue until it is set.
        /// </summary>
        public DateTime DDTOFTRAN { get; set; }
        public double NCASHCOMP { get; set; }
        public double NNONCASHCOMP { get; set; }
        public string CTERMCODE { get; set; }
        public double CCHARGEINTEREST { get; set; }
        public double NNONMTFLEDBALANCE { get; set; }
        public double NMTFLEDBALANCE { get; set; }
        public double NMARGIN { get; set; }
        public double NMTFBAL { get; set; }
        public double NLEDBAL { get; set; }
        public double NMARGINBAL { get; set; }
        public double NMTFINTEREST { get; set; }
        public double NNORMALINTEREST { get; set; }
        public double NSPANINTEREST { get; set; }
        public double NMARGININTEREST { get; set; }
        public double NTOTALINTEREST { get; set; }
        public double NTOTALFINALINTEREST { get; set; }
        /// <summary>
        /// nCreditInterest differs in casing from the other properties, and C# names are
        /// case-sensitive, so references must use this exact spelling.
        /// </summary>
        public double nCreditInterest { get; set; }
        /// <summary>
        /// NLEDGERBALANCE, NLEDBALANCE and NLEDBAL are three independent properties with no link
        /// kept between them.
        /// </summary>
        public double NLEDGERBALANCE { get; set; }
        public double NSHORTBALANCE { get; set; }
        /// <summary>
        /// NRANK is a double that defaults to 0 when unset.
        /// </summary>
        public double NRANK { get; set; }
        public string cLocationcode { get; set; }
    }
}
