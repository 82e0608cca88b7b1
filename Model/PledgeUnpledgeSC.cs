/*
 * A plain row holder for one client and scrip, with long quantities, double balances and values,
 * and two non-nullable dates. There is no logic, so unassigned dates read DateTime.MinValue and
 * numbers read 0.
 */
using System;

namespace Model
{
    public class PledgeUnpledgeSC
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        /// <summary>
        /// NRECQTY and NGIVQTY are longs, unlike the double quantities below, so mixing them in one
        /// expression promotes the long to double.
        /// </summary>
        public long NRECQTY { get; set; }
        public long NGIVQTY { get; set; }
        public double NBENSTOCK { get; set; }
        public double NBANKPLEDGEABLE { get; set; }
        public double NUNPLEDGE { get; set; }
        public double NUNPLEDGEDDEBTORS { get; set; }
        public double NUNPLEDGEDDEBTORSVAL { get; set; }
        public double NRUNUNPLEDGEDDEBTORSVAL { get; set; }
        public string CDPID { get; set; }
        public string CDPCODE { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public string FIBSACCT { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public string CFIRMNUMBER { get; set; }
        public DateTime DDTOFTRAN { get; set; }
        public string CPLEDGEECODE { get; set; }
        public string CDESCRIPTION { get; set; }
        public long NSERIAL { get; set; }
        public string CTRANSFERFLAG { get; set; }
        public DateTime DTRANSFERDATE { get; set; }
        public string CRECDEPOSITORY { get; set; }
        public string CPREVIOUSYEAR { get; set; }
        public long NPRODUCTCODE { get; set; }
        public double NLEDBALANCE { get; set; }
        public double MARKET { get; set; }
        /// <summary>
        /// NSTOCKVALUE is not derived from MARKET or NVALFACTOR here, so whatever sets those must
        /// also set it.
        /// </summary>
        public double NVALFACTOR { get; set; }
        public double NSTOCKVALUE { get; set; }
        public int nExchange { get; set; }
    }
}
