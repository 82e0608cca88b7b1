namespace Model
{
    /// <summary>GetOptionWriterMaxBrokAllowed: the values the BLL sets and reads on it.</summary>
    public class GetOptionWriterMaxBrokAllowed
    {
        public double MAXBROKALLOWED { get; set; }
        public string FLDMAXBROKALLOWED { get; set; }
    }
}
