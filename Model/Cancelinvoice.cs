/*
 * Holds one invoice row as public auto-properties: all charges and totals as strings, and the
 * settlement, contract and invoice numbers and NINSTITUTIONALMARKER as long.
 */
namespace Model
{
    public class Cancelinvoice
    {
        public string NCTRADEINV { get; set; }
        public string NCTRADEINVNAME { get; set; }
        public string TRDATE { get; set; }
        /// <summary>
        /// NTOTBASE through NNETVAL are strings, so summing them needs parsing first, and null or
        /// empty text does not parse to a number.
        /// </summary>
        public string NTOTBASE { get; set; }
        public string NBASE { get; set; }
        public string NSERVICE { get; set; }
        public string NBROKAMT { get; set; }
        public string NPROInc { get; set; }
        public string NOTHERCHARGES { get; set; }
        public string NSLFEE { get; set; }
        public string NSERVICETAX { get; set; }
        public string NUTT { get; set; }
        public string NPROFEE { get; set; }
        public string NSTAMPDUTY { get; set; }
        public string NEXCHTXN { get; set; }
        public string NIPFFEE { get; set; }
        public string NCLPFFEE { get; set; }
        public string NEPFFEE { get; set; }
        public string NNETVAL { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        /// <summary>
        /// These numeric fields are long, so they hold whole numbers only and read 0 when unset.
        /// </summary>
        public long NSETTLEMENT { get; set; }
        public long NCONTRACTNO { get; set; }
        public long NINVOICENUMBER { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public long NINSTITUTIONALMARKER { get; set; }
        /// <summary>
        /// CORDERNUMBER is text, unlike the long numbers above, so it keeps any leading zeros.
        /// </summary>
        public string CORDERNUMBER { get; set; }
    }
}
