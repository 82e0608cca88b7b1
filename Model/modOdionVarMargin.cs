namespace Model
{
    /// <summary>modOdionVarMargin: the values the BLL sets and reads on it.</summary>
    public class modOdionVarMargin
    {
        public int NROWNUMBER { get; set; }
        public string CGROUPCODE { get; set; }
        public double NVARMARGIN { get; set; }
    }
}
