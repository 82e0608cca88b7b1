/*
 * Describes one client's share of a beneficiary allocation: book, DP, scrip and hierarchy fields,
 * the holding, the allocated amount and quantity, the rate, a validity date, narrations and a
 * journal number. Every figure, including the ratio and the allocated shares, is supplied by the
 * caller.
 */
using System;

namespace Model
{
    public class BeneficiaryDivAllocationSC
    {
        public string CBOOKTYPE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CCATEGORY { get; set; }
        public string CEXCHCODE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CDEALER { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCER { get; set; }
        public string CRELATIONSHIP { get; set; }
        public string CSUBFAMILY { get; set; }
        /// <summary>
        /// The holding quantity is a long here, while NCLIENTHOLDING below is a double.
        /// </summary>
        public long NHOLDINGQTY { get; set; }
        public double NAMOUNTALLOCATE { get; set; }
        public int NQUANTITYSTATUS { get; set; }
        /// <summary>
        /// Nothing here multiplies the rate by the holding to fill NAMOUNTALLOCATE.
        /// </summary>
        public double NRATEPERSHARE { get; set; }
        public int nProductcode { get; set; }
        /// <summary>
        /// This is non-nullable, so an unset value reads DateTime.MinValue.
        /// </summary>
        public DateTime tdValiduptodt { get; set; }
        /// <summary>
        /// The ratio is a stored double and is not computed from the holdings.
        /// </summary>
        public double NQTYALLOCRATIO { get; set; }
        public double NCLIENTHOLDING { get; set; }
        public double NCLALLOCATEDSHARES { get; set; }
        public int nMarginac { get; set; }
        public string cStkadjustbrcode { get; set; }
        public string cIsincode { get; set; }
        public long nTransaction { get; set; }
        /// <summary>
        /// There are three narration lines, one fewer than BeneDivNarration carries.
        /// </summary>
        public string NARRATION1 { get; set; }
        public string NARRATION2 { get; set; }
        public string NARRATION3 { get; set; }
        public int nCorrelate { get; set; }
        /// <summary>
        /// This is a long that stays 0 until assigned.
        /// </summary>
        public long JVNUMBER { get; set; }
        public DateTime tdEnddate { get; set; }
    }
}
