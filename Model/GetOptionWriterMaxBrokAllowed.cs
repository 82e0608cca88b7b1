namespace Model
{
    // The FLD* members are the names of its columns: values not in the source, written for this build (each the name of the value it fills).
    /// <summary>GetOptionWriterMaxBrokAllowed: the values the BLL sets and reads on it.</summary>
    public class GetOptionWriterMaxBrokAllowed
    {
        public double MAXBROKALLOWED { get; set; }
        public const string FLDMAXBROKALLOWED = "MAXBROKALLOWED";
    }
}
