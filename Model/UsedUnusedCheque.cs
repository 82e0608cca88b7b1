namespace Model
{
    /// <summary>UsedUnusedCheque: the values the BLL sets and reads on it.</summary>
    public class UsedUnusedCheque
    {
        public string CBANKCODE { get; set; }
        public string CBANKNAME { get; set; }
        public double NBOOKNUMBER { get; set; }
        public double NSTARTCHEQUENO { get; set; }
        public double NENDCHEQUENO { get; set; }
        public double NCHEQUESUSED { get; set; }
        public double NUNUSEDCHEQUES { get; set; }
        public double NTOTCHEQUES { get; set; }
    }
}
