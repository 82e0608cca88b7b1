/*
 * Holds one summary row keyed by exchange, book type and settlement, with dates, amounts, contact
 * strings, and many hierarchy codes each paired with a name. Every member is an auto-property with
 * no validation, so any combination of values can be set and read back unchanged. Value-type
 * members (int, double, bool, DateTime) never hold null and read as zero, false or
 * DateTime.MinValue when never assigned. Strings default to null.
 */
using System;
namespace Model
{
    public class BillSummaryMod
    {
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NSETTLEMENT { get; set; }
        /// <summary>
        /// BILLDATE and DSETTLEPAYDATE are non-nullable, so a missing date reads as
        /// DateTime.MinValue, not null, and must be tested against that value.
        /// </summary>
        public DateTime BILLDATE { get; set; }
        public DateTime DSETTLEPAYDATE { get; set; }
        /// <summary>
        /// Amounts and margins are double, so sums over many rows can carry small binary rounding
        /// differences; compare totals with a tolerance rather than ==.
        /// </summary>
        public double BILLDAMOUNT { get; set; }
        public double BILLCAMOUNT { get; set; }
        public double DRMARGIN { get; set; }
        public double CRMARGIN { get; set; }
        public string CTELEPHONE1 { get; set; }
        public string CMOBILE { get; set; }
        public string CTELEPHONE2 { get; set; }
        public string CTELEPHONE3 { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string BRCODE { get; set; }
        public string BILLNUMBER { get; set; }
        public double NFINVALUE { get; set; }
        public double NLEDBALANCE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public int NPRODUCTCODE { get; set; }
        /// <summary>
        /// NISDNO is an int while the phone fields around it are strings, so it cannot hold leading
        /// zeros or non-digit characters.
        /// </summary>
        public int NISDNO { get; set; }
        public string CSTDNO { get; set; }
        public string CFAX { get; set; }
        public string CSMSMESSAGE { get; set; }
        public string CSENDSMS { get; set; }
        /// <summary>
        /// StockExchange is the only bool here and is false until assigned.
        /// </summary>
        public bool StockExchange { get; set; }
        public string CINDICATOR { get; set; }
        public double NVALUE { get; set; }
        public string CFAMILYNAME { get; set; }
        public string CSUBFAMILYNAME { get; set; }
        public string CTEAMLEADERNAME { get; set; }
        public string CINTRODUCERNAME { get; set; }
        public string CRELATIONSHIPNAME { get; set; }
        public string CDEALERNAME { get; set; }
        /// <summary>
        /// From here the type repeats CODE and NAME pairs; each pair is two independent strings,
        /// and nothing keeps a name in step with its code.
        /// </summary>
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
        public int NAGE { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CREGIONCODE { get; set; }
        public string CREGIONNAME { get; set; }
        public string CZONALCODE { get; set; }
        public string FII { get; set; }
        public string INSTITUTE { get; set; }
        public string WAREHOUSING { get; set; }
        public string NNRICLIENT { get; set; }
        public string CUCCCLIENTCATEGORY { get; set; }
    }
}
