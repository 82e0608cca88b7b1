namespace Model
{
    // The FLD* members are the names of its columns: values not in the source, written for this build (each the name of the value it fills).
    /// <summary>GetOptionWriterBrokerage: the values the BLL sets and reads on it.</summary>
    public class GetOptionWriterBrokerage
    {
        public string BROKCODE { get; set; }
        public string BROKNAME { get; set; }
        public string BROKDEFAULT { get; set; }
        public int NBROKDEFAULT { get; set; }
        public double MINBROK { get; set; }
        public int NROWNUMBER { get; set; }
        public const string FLDBROKCODE = "BROKCODE";
        public const string FLDBROKDEFAULT = "BROKDEFAULT";
        public const string FLDBROKNAME = "BROKNAME";
        public const string FLDBROKRATE = "BROKRATE";
        public const string FLDBROKRS = "BROKRS";
        public const string FLDENDRS = "ENDRS";
        public const string FLDMINBROK = "MINBROK";
        public const string FLDROWID = "ROWID";
        public const string FLDROWNUMBER = "ROWNUMBER";
        public const string FLDSTARTS = "STARTS";
    }
}
