namespace Model
{
    /// <summary>tblMfnotional: the values the BLL sets and reads on it.</summary>
    public class tblMfnotional
    {
        public string CCLIENTCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CGROUPNAME { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public int NSETTLEMENT { get; set; }
        public double NMFNOTIONAL { get; set; }
    }
}
