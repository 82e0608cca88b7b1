namespace Model
{
    // The FLD* members are the names of its columns: values not in the source, written for this build (each the name of the value it fills).
    /// <summary>getBSETransDtlsBrowse: the values the BLL sets and reads on it.</summary>
    public class getBSETransDtlsBrowse
    {

        public string CEXCHANGECODE { get; set; }
        public const string FLDCEXCHANGECODE = "CEXCHANGECODE";
        public const string FLDNCHARGEINRS = "NCHARGEINRS";
        public const string FLDNENDTRADES = "NENDTRADES";
        public const string FLDNSTARTTRADES = "NSTARTTRADES";
        public double NCHARGEINRS { get; set; }
        public double NENDTRADES { get; set; }
        public double NSTARTTRADES { get; set; }
        public string OOWNCODE { get; set; }
    }
}
