/*
 * Holds one record as settable properties with no behaviour; one set of members carries CR or
 * CREDIT in its names and a matching set carries DR or DEBIT, and nothing here relates the two
 * sets.
 */
using System;

namespace Model
{
    public class getClientBillZoom
    {
        /// <summary>
        /// The amount, quantity, rate and date members on both sides are nullable, while
        /// NSETTLEMENT, NCRTRANNO, NDRTRANNO, NMULTIPLY, NSTRIKEPRICE, NCREDITBROK and NDEBITBROK
        /// are plain doubles that default to 0.
        /// </summary>
        public double? NCRAMOUNT { get; set; }
        public double? NCRQUANTITY { get; set; }
        public double? NCRRATE { get; set; }
        public DateTime? DCREDITDATE { get; set; }
        public string CCRMARKER { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CDRMARKER { get; set; }
        public double? NDRAMOUNT { get; set; }
        public double? NDRQUANTITY { get; set; }
        public double? NDRRATE { get; set; }
        public DateTime? DDEBITDATE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public double NSETTLEMENT { get; set; }
        public double NCRTRANNO { get; set; }
        public double NDRTRANNO { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CNOTINCLCR { get; set; }
        public string CNOTINCLDR { get; set; }
        public double NMULTIPLY { get; set; }
        public string COPTIONTYPE { get; set; }
        public double NSTRIKEPRICE { get; set; }
        /// <summary>
        /// Nullable, unlike the non-nullable NSTRIKEPRICE declared just above it.
        /// </summary>
        public DateTime? DEXPIRYDATE { get; set; }
        public double NCREDITBROK { get; set; }
        public double NDEBITBROK { get; set; }
    }
}
