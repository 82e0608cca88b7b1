/*
 * Carries one position record of client and instrument codes, double quantities and factors, and
 * long lot counts as public auto-properties, with no calculation of its own.
 */
namespace Model
{
    /// <summary>modBullbearSC: the values the BLL sets and reads on it.</summary>
    public class modBullbearSC
    {
        public string CCLIENTCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CDEALERCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CINSTRUTYP { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string COPERATION { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CTERMCODE { get; set; }
        public string CUNDERLYING { get; set; }
        public string CUNITOFMEASUREMENT { get; set; }
        public string CUNITOFTRADING { get; set; }
        /// <summary>
        /// NBASEUNIT, the NUMERATOR/DENOMINATOR pairs and NTRADEABLELOT are plain doubles; no
        /// division happens here, so a 0 denominator causes no error in this class.
        /// </summary>
        public double NBASEUNIT { get; set; }
        /// <summary>
        /// Bull and bear positions are separate fields, and nothing here nets or compares them.
        /// </summary>
        public double NBULLOPTPOSITION { get; set; }
        public double NGENERALDENOMINATOR { get; set; }
        public double NBULLFUTPOSITION { get; set; }
        public double NBEAROPTPOSITION { get; set; }
        public double NBEARFUTPOSITION { get; set; }
        public double NPRICEDENOMINATOR { get; set; }
        public double NGENERALNUMERATOR { get; set; }
        public double NPRICENUMERATOR { get; set; }
        public double NTRADEABLELOT { get; set; }
        public double NVALLAN { get; set; }
        /// <summary>
        /// The four lot fields are longs while the matching POSITION fields are doubles; moving a
        /// value between them needs an explicit cast, which truncates any fraction (2.7 becomes 2),
        /// and this class does no such conversion.
        /// </summary>
        public long nBearOptLot { get; set; }
        public long nBullFutLot { get; set; }
        public long nBearFutLot { get; set; }
        public long nBullOptLot { get; set; }
    }
}
