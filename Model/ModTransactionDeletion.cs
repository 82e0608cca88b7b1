/*
 * Holds one trade row: sauda date, exchange and book type, settlement, order and trade numbers and
 * times, scrip and instrument details, price and quantity factors, the client hierarchy, option
 * fields and reversal values. Members are independent auto-properties, so figures such as
 * NTRANSACTION are not computed here from quantity and rate.
 */
using System;

namespace Model
{
    /// <summary>ModTransactionDeletion: the values the BLL sets and reads on it.</summary>
    public class ModTransactionDeletion
    {
        public DateTime DSAUDADATE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NSETTLEMENT { get; set; }
        public string COPERATION { get; set; }
        public string CORDERNUMBER { get; set; }
        /// <summary>
        /// Order and trade times are strings, so their format is whatever the assigning code used,
        /// and comparing them compares text.
        /// </summary>
        public string CORDERTIME { get; set; }
        public string CTRADENUMBER { get; set; }
        public string CTRADETIME { get; set; }
        public string CORIGNALTERMINAL { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CINSTRUTYP { get; set; }
        public int NBASEUNIT { get; set; }
        public string CUNITOFTRADING { get; set; }
        public string CUNITOFMEASUREMENT { get; set; }
        /// <summary>
        /// Each numerator and denominator is a separate double that defaults to 0 when unset; any
        /// ratio is formed by the reading code.
        /// </summary>
        public double NGENERALNUMERATOR { get; set; }
        public double NGENERALDENOMINATOR { get; set; }
        public double NPRICENUMERATOR { get; set; }
        public double NPRICEDENOMINATOR { get; set; }
        public double NTRADEABLELOT { get; set; }
        public int NMULTIPLIER { get; set; }
        public double NQUANTITY { get; set; }
        public double NMARKETRATE { get; set; }
        public double NFINAL_RAT1 { get; set; }
        public double NTRANSACTION { get; set; }
        public string CBUYSELL { get; set; }
        /// <summary>
        /// CDELETEFLAG is a string, not a bool, so it can hold any text and is null until set.
        /// </summary>
        public string CDELETEFLAG { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public double NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public double NBROKPERCONTRACT { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public string cSourcetype { get; set; }
        public string CREVERSALBOOKTYPECODE { get; set; }
        public double NREVERSALVALLAN { get; set; }
        public double NREVERSALTRANSACTION { get; set; }
        /// <summary>
        /// _RowState holds text, not a DataRowState value.
        /// </summary>
        public string _RowState { get; set; }
    }
}
