/*
 * Holds one basket position row: exchange, settlement and scrip identifiers, instrument terms,
 * purchase, sales and net quantities with their values and averages, market figures, and client
 * and order references. Averages, net figures and lots are stored, not computed. The trailing
 * amounts are nullable doubles, so null marks a missing figure while 0 is a real zero.
 */
using System;

namespace Model
{
    /// <summary>ModBasketSC: the values the BLL sets and reads on it.</summary>
    public class ModBasketSC
    {
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        /// <summary>
        /// A double here, though settlement is an int in the other row models.
        /// </summary>
        public double NSETTLEMENT { get; set; }
        public long NBNOD { get; set; }
        /// <summary>
        /// The execution date is a string, DDTOFTRAN a nullable DateTime and DEXPIRYDATE a
        /// non-nullable one.
        /// </summary>
        public string CEXECUTIONDATE { get; set; }
        public string CUNDERLYINGSYMBOL { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// CISINCODE and ISIN are two separate strings.
        /// </summary>
        public string CISINCODE { get; set; }
        public string ISIN { get; set; }
        public string CSYMBOL { get; set; }
        public string CNAME { get; set; }
        public int Angalselection { get; set; }
        public string CTERMINALNUMBER { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NVALLAN { get; set; }
        public DateTime? DDTOFTRAN { get; set; }
        public string COPERATION { get; set; }
        public double NBFQTY { get; set; }
        public double NPURCHQTY { get; set; }
        public double NPURCHVALUE { get; set; }
        /// <summary>
        /// Not derived from NPURCHVALUE divided by NPURCHQTY; a reader that recomputes it must
        /// guard against a zero quantity.
        /// </summary>
        public double NPURCHAVG { get; set; }
        public double NSALESQTY { get; set; }
        public double NSALESVALUE { get; set; }
        public double NSALESAVG { get; set; }
        /// <summary>
        /// Net quantity, value and average are stored alongside the purchase and sales figures, not
        /// computed from them.
        /// </summary>
        public double NNETQTY { get; set; }
        public double NNETVALUE { get; set; }
        public double NNETAVG { get; set; }
        public double NTRADECOUNT { get; set; }
        public double NMULTIPLIER { get; set; }
        public double NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public string CINSTRUTYP { get; set; }
        public double NBASEUNIT { get; set; }
        public string CUNITOFMEASUREMENT { get; set; }
        public string CUNITOFTRADING { get; set; }
        public double NTRADEABLELOT { get; set; }
        public double NPRICENUMERATOR { get; set; }
        public double NPRICEDENOMINATOR { get; set; }
        public double NGENERALNUMERATOR { get; set; }
        public double NGENERALDENOMINATOR { get; set; }
        /// <summary>
        /// Non-nullable, so an unset expiry reads DateTime.MinValue.
        /// </summary>
        public DateTime DEXPIRYDATE { get; set; }
        public double NMARKETRATE { get; set; }
        public double NMARKETVALUE { get; set; }
        public double NPROLOSS { get; set; }
        /// <summary>
        /// The purchase, sales and net lots are stored doubles, not derived from NTRADEABLELOT.
        /// </summary>
        public double NPURCHLOT { get; set; }
        public double NSALESLOT { get; set; }
        public double NNETLOT { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string COREDERNUMBER { get; set; }
        public string CSTKCODE { get; set; }
        public string CTRADENUMBER { get; set; }
        /// <summary>
        /// From here on the amounts are nullable, so a missing value stays null instead of reading
        /// 0.
        /// </summary>
        public double? FINALMARKETAMOUNT { get; set; }
        public double? FINALNETAMOUNT { get; set; }
        public double? NBROKERAGE { get; set; }
        public double? NBUYQTY { get; set; }
        public double? NFINALMARKETRATE { get; set; }
        public double? NFINALNETRATE { get; set; }
        public double? NMAXMARKET { get; set; }
        public double? NMINMARKET { get; set; }
        public double? NSELLQTY { get; set; }
        public double? STTAMT { get; set; }
    }
}
