namespace Model
{
    /// <summary>getHSNMaster: the values the BLL sets and reads on it.</summary>
    public class getHSNMaster
    {
        public double NHSNCODE { get; set; }
        public double NSACCODE { get; set; }
        public double NCGSTPERCENT { get; set; }
        public double NSGSTPERCENT { get; set; }
        public double NIGSTPERCENT { get; set; }
        public double NUGSTPERCENT { get; set; }
    }
}
