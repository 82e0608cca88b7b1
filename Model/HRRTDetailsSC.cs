/*
 * Carries one row of client, hierarchy, reference, block amount and date fields as plain
 * properties with no behaviour. Three dates appear twice: once as the DateTime properties
 * DTAWEXPIRYDATE, DEBBSBLOCKDATE and DEBBSEXPIRYDATE, and again as the string properties
 * CTAWEXPIRYDATE, CEBBSBLOCKDATE and CEBBSEXPIRYDATE. Nothing here keeps the two forms in step.
 */
using System;

namespace Model
{
    public class HRRTDetailsSC
    {
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CRECORDIDENTIFIED { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSEGMENT { get; set; }
        public DateTime DTAWEXPIRYDATE { get; set; }
        public string CTAWREFERENCENUMBER { get; set; }
        public string CEXTERNALREFERENCENUMBER { get; set; }
        public string CEBBSREFERENCENUMBER { get; set; }
        public DateTime DEBBSBLOCKDATE { get; set; }
        public string CCURRENCYCODE { get; set; }
        public string CBANKACCOUNTNUMBER { get; set; }
        /// <summary>
        /// The amount fields are doubles that default to 0, so an amount that was never set reads
        /// the same as a real zero. Binary doubles also cannot hold most decimal fractions exactly;
        /// for example, 0.1 + 0.2 gives 0.30000000000000004.
        /// </summary>
        public double NTAWBLOCKAMOUNT { get; set; }
        public double NACTIVEBLOCK { get; set; }
        public double NEBBSBLOCKAMOUNT { get; set; }
        public double NAMOUNTRELEASED { get; set; }
        public DateTime DEBBSEXPIRYDATE { get; set; }
        public string CREMARKS { get; set; }
        public double NTOTALUTILIZED { get; set; }
        public double NBALANCEBLOCKAMOUNT { get; set; }
        public double NLDPICKUPAMOUNT { get; set; }
        /// <summary>
        /// NPRODUCTCODE is an int here and reads 0 when unset.
        /// </summary>
        public int NPRODUCTCODE { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public double NDIFFBALANCEBLOCKAMOUNT { get; set; }
        public string CTERMCODE { get; set; }
        public double NLEDGERBALANCE { get; set; }
        public double NAMOUNTBLOCKED { get; set; }
        /// <summary>
        /// These strings are separate from the DateTime members with the same stem, so setting one
        /// leaves the other unchanged.
        /// </summary>
        public string CTAWEXPIRYDATE { get; set; }
        public string CEBBSBLOCKDATE { get; set; }
        public string CEBBSEXPIRYDATE { get; set; }
        public double NPICKUPAMOUNT { get; set; }
    }
}
