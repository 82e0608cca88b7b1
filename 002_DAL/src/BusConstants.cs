// The values of these constants are not in the source; they were written for this build (the PAN reply's separator is the "|" the screen splits it on; the others hold their own names).
namespace DAL
{
    public static class BusConstants
    {
        public const string PAN_LEVEL_DIVIDER = "|";
        public const string PAN_STATUS = "PAN_STATUS";
        public const string CEXCHANGE_COL = "CEXCHANGE_COL";
        public const string CBOOKTYPECODE_COL = "CBOOKTYPECODE_COL";
        public const string CBOOKTYPE_COL = "CBOOKTYPE_COL";
        public const string CPRODDESC_COL = "CPRODDESC_COL";
        public const string NPRODCODE_COL = "NPRODCODE_COL";
        public const string NBROKCODE_COL = "NBROKCODE_COL";
        public const string vNAME_COL = "vNAME_COL";
        public const string CJOBBBROKCODE_COL = "CJOBBBROKCODE_COL";
        public const string DTJOBVALIDUPTO_COL = "DTJOBVALIDUPTO_COL";
        public const string NBROKTRANSNO_COL = "NBROKTRANSNO_COL";
        public const string NPRODUCTCODE_COL = "NPRODUCTCODE_COL";
        public const string CDELVBROKCODE_COL = "CDELVBROKCODE_COL";
        public const string DTDELVVALIDUPTO_COL = "DTDELVVALIDUPTO_COL";
        public const string CTURNBROKCODE_COL = "CTURNBROKCODE_COL";
        public const string DTTURNVALIDUPTO_COL = "DTTURNVALIDUPTO_COL";
        public const string CBADLABROKCODE_COL = "CBADLABROKCODE_COL";
        public const string DTBADLAVALIDUPTO_COL = "DTBADLAVALIDUPTO_COL";
        public const string CCLIENTEXTRABROKCODE_COL = "CCLIENTEXTRABROKCODE_COL";
        public const string DTCLIENTEXTRAVALIDUPTO_COL = "DTCLIENTEXTRAVALIDUPTO_COL";
    }
}
