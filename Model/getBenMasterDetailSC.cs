/*
 * Holds one record as settable string properties only, with no behaviour or validation, so every
 * member starts as null.
 */
namespace Model
{
    public class getBenMasterDetailSC
    {
        public string Cbenaccountno { get; set; }
        public string Cbenbankacctypecode { get; set; }
        /// <summary>
        /// CBenefiName1 to CBenefiName3 are separate strings; nothing here joins them or requires
        /// any of them to be set.
        /// </summary>
        public string CBenefiName1 { get; set; }
        public string CBenefiName2 { get; set; }
        public string CBenefiName3 { get; set; }
        public string Cbenbankcode { get; set; }
        public string Cbenmicrno { get; set; }
        public string BenNEFTCode { get; set; }
        public string Cbendpcode { get; set; }
        public string Cbendpid { get; set; }
        public string NProductCode { get; set; }
        public string ProductDesc { get; set; }
        public string cDescription { get; set; }
    }
}
