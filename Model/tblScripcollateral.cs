namespace Model
{
    /// <summary>tblScripcollateral: the values the BLL sets and reads on it.</summary>
    public class tblScripcollateral
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public int NQUANTITY { get; set; }
        public double NMARKETRATE { get; set; }
        public double NHAIRCUT { get; set; }
        public double NCOLLATERALBEFORE { get; set; }
        public double NCOLLATERAL { get; set; }
    }
}
