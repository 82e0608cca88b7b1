/*
 * Holds a wide row that joins several groups: trade and transfer details with dates and
 * quantities, a few int counters, and many brokerage and tax amounts as doubles. The class only
 * stores values and sums or splits none of them. Any total, such as NCURRENTTOTAL or
 * NUTILISEDTOTAL, must be computed and kept consistent by the code that fills it.
 */
using System;

namespace Model
{
    public class regofsec
    {
        /// <summary>
        /// Both dates are DateTime values and read DateTime.MinValue when unset, never null.
        /// </summary>
        public DateTime DTRADEDATE { get; set; }
        public DateTime TRANSFERDATE { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string EXCHCODE { get; set; }
        public string CSEGMENT { get; set; }
        public string EGROUP { get; set; }
        public string CTERMCODE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string PANGIR { get; set; }
        public string CFROMMEMDPIDCODE { get; set; }
        public string CTOMEMDPIDCODE { get; set; }
        public string CFROMCTRDPIDCODE { get; set; }
        public string CTOCTRDPIDCODE { get; set; }
        public string VALLAN { get; set; }
        public string ISINCODE { get; set; }
        public string COMPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// These four quantities are separate doubles; the class derives none of them from the
        /// others.
        /// </summary>
        public double NDELQTY { get; set; }
        public double NRECQTY { get; set; }
        public double NBALQTY { get; set; }
        public double NPLEDGEQTY { get; set; }
        public string CREMARK { get; set; }
        public long NSORTORD { get; set; }
        public int NORIGINATEDFROM { get; set; }
        public string TRANSACTION { get; set; }
        public string CPOAFLAG { get; set; }
        public string CTRANTYPE { get; set; }
        public string CPURPOSE { get; set; }
        public string CCMCCCODE { get; set; }
        public string cExchangecode { get; set; }
        public string CDESC { get; set; }
        public int nProxycode { get; set; }
        /// <summary>
        /// These two members are int, which tops out at 2,147,483,647, so any larger value,
        /// including many ten-digit numbers, cannot be stored in them.
        /// </summary>
        public int tnPROXYUSERPHONENO1 { get; set; }
        public int tnPROXYUSERPHONENO2 { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public DateTime DEXPDATE { get; set; }
        public string CSUBCODE { get; set; }
        public string secname { get; set; }
        public string sectype { get; set; }
        /// <summary>
        /// Five int members follow; each reads 0 when unset, so an unset value looks the same as a
        /// stored 0.
        /// </summary>
        public int Equities { get; set; }
        public int Bond { get; set; }
        public int Gold { get; set; }
        public int Silver { get; set; }
        public int Others { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CINTERNALCODE { get; set; }
        public string CGROUPCODE { get; set; }
        public double NOPBROKERAGE { get; set; }
        public double NCURBROKERAGE { get; set; }
        public double NOPBRKGREFUNDB { get; set; }
        public double NOPGSTREFUND { get; set; }
        public double NUPFRONTBROK { get; set; }
        public double NREFUNDBRKG { get; set; }
        public double NIGST { get; set; }
        public double NCGST { get; set; }
        public double NSGST { get; set; }
        public double NUTILISEDPERCENT { get; set; }
        /// <summary>
        /// Although it shares the N prefix of the numeric members, this one is a string, so it
        /// holds text and reads null when unset.
        /// </summary>
        public string NEXPIREDFLAG { get; set; }
        public string CCLIENTSTATE { get; set; }
        public string CSERVICESTATE { get; set; }
        public double NUNUTILIZEDBROK { get; set; }
        public double NCURRENTTOTAL { get; set; }
        public double NUNUTILISEDBROKERAGE { get; set; }
        public double NUTILISEDTOTAL { get; set; }
        public double NUNUTILISEDGST { get; set; }
        public double NUNUTILISEDTOTAL { get; set; }
        public double NUTILISEDBROKERAGE { get; set; }
        public double NUTILISEDGST { get; set; }
        public double NUPFRONTGST { get; set; }
        public double NGROSSUPFRONT { get; set; }
        /// <summary>
        /// A long, so it reads 0 when unset and holds no fraction.
        /// </summary>
        public long NREVINVOICENUMBER { get; set; }
    }
}
