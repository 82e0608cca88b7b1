/*
 * Holds one comparison row that sets a cash figure set beside a matching FO figure set for a
 * client and scrip, along with trade tags, strike, expiry, instrument attributes and overall
 * results. Every figure is a double and is stored, not derived, so values such as NFINALQTY or
 * NOVERALLPROLOSS hold exactly what was assigned.
 */
using System;

namespace Model
{
    public class getArbitrageCashDerivative
    {
        /// <summary>
        /// TrdClient, Trdtype and TrdAmtType are free strings, and no set of allowed values is
        /// enforced here.
        /// </summary>
        public string TrdClient { get; set; }
        public string Trdtype { get; set; }
        public string TrdAmtType { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NSTRIKEPRICE { get; set; }
        public string OPTIONTYPE { get; set; }
        /// <summary>
        /// EXPIRYDATE is nullable, so a row without an expiry carries null. DLASTUPDATEDATE and
        /// DLASTUPDATEDATE1 are plain DateTime and read DateTime.MinValue when unset.
        /// </summary>
        public System.DateTime? EXPIRYDATE { get; set; }
        /// <summary>
        /// The NCASH fields mirror the NFO fields by name, for example NCASHNETQTY with NFONETQTY
        /// and NCASHPROLOSS with NFOPROLOSS. A figure added to one side is absent from the other
        /// unless it is added there too.
        /// </summary>
        public double NCASHNETQTY { get; set; }
        public double NCASHNETVALUE { get; set; }
        public double NCASHNETAVERAGE { get; set; }
        public double NCASHCLOSINGMARKET { get; set; }
        public double NCASHPROLOSS { get; set; }
        public double NFONETQTY { get; set; }
        public double NFONETVALUE { get; set; }
        public double NFONETAVERAGE { get; set; }
        public double NFOCLOSINGMARKET { get; set; }
        public double NFOPROLOSS { get; set; }
        public double NFINALQTY { get; set; }
        public double NOVERALLPROLOSS { get; set; }
        public double NCASHPURCHQTY { get; set; }
        public double NCASHPURCHVALUE { get; set; }
        public double NCASHSALESQTY { get; set; }
        public double NCASHSALESVALUE { get; set; }
        public double NCASHPURCHAVERAGE { get; set; }
        public double NCASHSALESAVERAGE { get; set; }
        public double NCASHPRVCLOSINGPRICE { get; set; }
        public double NCASHPRVHIGHPRICE { get; set; }
        public double NCASHLOWPRICE { get; set; }
        public double NCASHOPENPRICE { get; set; }
        public double NCASHLOWERLIMIT { get; set; }
        public double NCASHUPPERLIMIT { get; set; }
        public double NCASHNOOFTRADES { get; set; }
        public double NCASHVOLTRADEDTODAY { get; set; }
        public double NCASHVOLQTY { get; set; }
        /// <summary>
        /// DLASTUPDATEDATE sits in the cash block and DLASTUPDATEDATE1 in the matching FO block,
        /// and only the suffix tells them apart.
        /// </summary>
        public DateTime DLASTUPDATEDATE { get; set; }
        public double NCASH52WEEKLOW { get; set; }
        public double NCASH52WEEKHIGH { get; set; }
        public double NCASHMARKETVALUE { get; set; }
        public string COPERATION { get; set; }
        public string CINSTRUTYP { get; set; }
        /// <summary>
        /// The instrument attributes from COPERATION to NGENERALDENOMINATOR repeat those in
        /// UpdateloTrans. Here NBASEUNIT and NTRADEABLELOT are double rather than long, so copying
        /// them from this class into UpdateloTrans needs an explicit cast.
        /// </summary>
        public double NBASEUNIT { get; set; }
        public string CUNITOFMEASUREMENT { get; set; }
        public string CUNITOFTRADING { get; set; }
        public double NTRADEABLELOT { get; set; }
        public double NPRICENUMERATOR { get; set; }
        public double NPRICEDENOMINATOR { get; set; }
        public double NGENERALNUMERATOR { get; set; }
        public double NGENERALDENOMINATOR { get; set; }
        public double NFOPURCHQTY { get; set; }
        public double NFOPURCHVALUE { get; set; }
        public double NFOSALESQTY { get; set; }
        public double NFOSALESVALUE { get; set; }
        public double NFOPURCHAVERAGE { get; set; }
        public double NFOSALESAVERAGE { get; set; }
        public double NFOPRVCLOSINGPRICE { get; set; }
        public double NFOPRVHIGHPRICE { get; set; }
        public double NFOLOWPRICE { get; set; }
        public double NFOOPENPRICE { get; set; }
        public double NFOLOWERLIMIT { get; set; }
        public double NFOUPPERLIMIT { get; set; }
        public double NFONOOFTRADES { get; set; }
        public double NFOVOLTRADEDTODAY { get; set; }
        public double NFOVOLQTY { get; set; }
        public DateTime DLASTUPDATEDATE1 { get; set; }
        public double NFO52WEEKLOW { get; set; }
        public double NFO52WEEKHIGH { get; set; }
        public double NFOMARKETVALUE { get; set; }
    }
}
