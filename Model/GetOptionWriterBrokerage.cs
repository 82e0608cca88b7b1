namespace Model
{
    // The FLD* members are the names of its columns: values not in the source, written for this build (the code, name and default its data layer selects as icbrokcode, icbrokname and icbrokdefault; the others each the name of the value it fills).
    /// <summary>GetOptionWriterBrokerage: the values the BLL sets and reads on it.</summary>
    public class GetOptionWriterBrokerage
    {
        public string BROKCODE { get; set; }
        public string BROKNAME { get; set; }
        public string BROKDEFAULT { get; set; }
        public int NBROKDEFAULT { get; set; }
        public double MINBROK { get; set; }
        public int NROWNUMBER { get; set; }
        public const string FLDBROKCODE = "icbrokcode";
        public const string FLDBROKDEFAULT = "icbrokdefault";
        public const string FLDBROKNAME = "icbrokname";
        public const string FLDBROKRATE = "BROKRATE";
        public const string FLDBROKRS = "BROKRS";
        public const string FLDENDRS = "ENDRS";
        public const string FLDMINBROK = "MINBROK";
        public const string FLDROWID = "ROWID";
        public const string FLDROWNUMBER = "ROWNUMBER";
        public const string FLDSTARTS = "STARTS";
    }
}
