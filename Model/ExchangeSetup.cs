/*
 * Plain settings holder with no logic; most values are strings, and the numeric ones use long,
 * double or int.
 */
namespace Model
{
    public class ExchangeSetup
    {
        public string CEXCHCODE { get; set; }
        public string CSEBIREGISTRATIONNUMBER { get; set; }
        public long EL_PartyCode { get; set; }
        /// <summary>
        /// EL_Category is a nullable long and may be null, while EL_PartyCode is a plain long that
        /// reads zero when unset.
        /// </summary>
        public long? EL_Category { get; set; }
        public string EL_Exchange { get; set; }
        public string EL_Scripvalue { get; set; }
        public string EL_Scriprate { get; set; }
        public string EL_Marginvalue { get; set; }
        /// <summary>
        /// EL_Scripposition is a double and EL_Scrip_lowpricerisk an int, both defaulting to zero.
        /// </summary>
        public double EL_Scripposition { get; set; }
        public int EL_Scrip_lowpricerisk { get; set; }
        public string EL_DataSource { get; set; }
        public string EL_DataSource_Value { get; set; }
        public string EL_DataValues { get; set; }
        public double EL_AddlMarginReal { get; set; }
        public double EL_AddlMarginCash { get; set; }
    }
}
