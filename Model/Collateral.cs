/*
 * Combines two groups of values in one record. The lowercase and RCPCL fields are typed as
 * decimal, while the upper-case client, hierarchy and instrument fields hold their amounts as
 * double.
 */
using System;

namespace Model
{
    /// <summary>Collateral: the values the BLL sets and reads on it.</summary>
    public class Collateral
    {
        public string RCPCL_CODE { get; set; }
        /// <summary>
        /// C# has no implicit conversion between decimal and double, so any arithmetic mixing these
        /// decimals with NCOLLVALUE or NESTVALUE needs an explicit cast.
        /// </summary>
        public decimal RCPCL_AMT { get; set; }
        public string lcl_code { get; set; }
        public decimal colamt { get; set; }
        public string isin { get; set; }
        public string bl_security { get; set; }
        public decimal tr_qty { get; set; }
        public decimal qty_avail { get; set; }
        public decimal colmar { get; set; }
        public string OOWNCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        /// <summary>
        /// DCOLRECDATE, DINSTDATE and DEXPIRYDATE cannot be null and read as default(DateTime)
        /// until set.
        /// </summary>
        public DateTime DCOLRECDATE { get; set; }
        public string CINSTRUMENTTYPE { get; set; }
        public string CCASHEQUIVAL { get; set; }
        public string CINSTNUMBER { get; set; }
        public DateTime DINSTDATE { get; set; }
        public double NCOLLVALUE { get; set; }
        public DateTime DEXPIRYDATE { get; set; }
        public string CISSUEBANK { get; set; }
        public double NESTVALUE { get; set; }
        public string CCOLLATERALREMARKS { get; set; }
    }
}
