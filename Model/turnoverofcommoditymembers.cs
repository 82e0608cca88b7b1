namespace Model
{
    /// <summary>turnoverofcommoditymembers: the values the BLL sets and reads on it.</summary>
    public class turnoverofcommoditymembers
    {
        public double NPURCLIENTVOL { get; set; }
        public double NPUROWNVOL { get; set; }
        public double NSELLCLIENTVOL { get; set; }
        public double NSELLOWNVOL { get; set; }
    }
}
