/*
 * Carries one demat transfer row: transaction identifiers, scrip and settlement, the client and
 * its hierarchy codes, depository and DP details, received, given and permitted quantities, and
 * string flags. DDTOFTRAN is a non-nullable date, while DTRANSFERDATE is nullable, so only the
 * transfer date can be absent.
 */
using System;

namespace Model
{
    public class ModAutoDematModification
    {
        /// <summary>
        /// Transaction numbers are doubles here, so whole values beyond 2^53 can no longer be held
        /// exactly.
        /// </summary>
        public double NTRANSACTION { get; set; }
        public double NSUBTRANS { get; set; }
        /// <summary>
        /// Non-nullable; an unset value reads DateTime.MinValue.
        /// </summary>
        public DateTime DDTOFTRAN { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NSETTLEMENT { get; set; }
        public string CSCRIPNAME { get; set; }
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
        public string CRECDEPOSITORY { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public string CDIRCLINT { get; set; }
        public string CDIRNAME { get; set; }
        /// <summary>
        /// Received, given and permitted quantities are independent doubles; none is computed from
        /// the others here.
        /// </summary>
        public double NRECQTY { get; set; }
        public double NGIVQTY { get; set; }
        public double PERMITQTY { get; set; }
        public string CTRANSFERFLAG { get; set; }
        /// <summary>
        /// Nullable, so null stands for no transfer date.
        /// </summary>
        public DateTime? DTRANSFERDATE { get; set; }
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public string CDELETEFLAG { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public int NORIGINATEDFROM { get; set; }
        public string CDEMATSOURCE { get; set; }
        public double NDEMATTRANSACT { get; set; }
        public string CALLOCCODE { get; set; }
        /// <summary>
        /// Row state is free text, held as a string.
        /// </summary>
        public string ROWSTATE { get; set; }
        public string CINTERNALCODE { get; set; }
        public string CISINCODE { get; set; }
    }
}
