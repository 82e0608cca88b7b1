namespace Model
{
    /// <summary>getCheqBounceBoxMaster: the values the BLL sets and reads on it.</summary>
    public class getCheqBounceBoxMaster
    {
        public string CBOXSERIES { get; set; }
        public int NBOXFULL { get; set; }
        public int NTOTALENTRIESALLOWED { get; set; }
    }
}
