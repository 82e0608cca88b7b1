/*
 * Carries one row of tax figures as independent auto-properties. Nothing here multiplies a percent
 * by nGSTtaxableAmt or adds the amounts into ntotalAmount, so each value is exactly what the
 * caller stores.
 */
using System;

namespace Model
{
    /// <summary>scsigstexp: the values the BLL sets and reads on it.</summary>
    public class scsigstexp
    {
        public string cMmyyyy { get; set; }
        public string cFirmgstno { get; set; }
        /// <summary>
        /// This is held as a string, so it compares and sorts as text: "10" sorts before "9".
        /// </summary>
        public string nInvoicenumber { get; set; }
        public DateTime dTranDate { get; set; }
        public string cClientgstno { get; set; }
        public string cClientname { get; set; }
        public string cClientcode { get; set; }
        public string cClientstate { get; set; }
        public int nSacCOde { get; set; }
        public string cServiceType { get; set; }
        public double nGSTtaxableAmt { get; set; }
        public double nigstpercent { get; set; }
        public double nIgstamount { get; set; }
        public double ncgstpercent { get; set; }
        public double nCgstAmount { get; set; }
        public double nsgstpercent { get; set; }
        public double nSgstugstamount { get; set; }
        public double ntotalAmount { get; set; }
    }
}
