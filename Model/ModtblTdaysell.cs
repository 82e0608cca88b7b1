namespace Model
{
    /// <summary>ModtblTdaysell: the values the BLL sets and reads on it.</summary>
    public class ModtblTdaysell
    {

        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NMARKETRATE { get; set; }
        public double NQUANTITY { get; set; }
        public double NSELLVAL { get; set; }
    }
}
