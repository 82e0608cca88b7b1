namespace Model
{
    /// <summary>Introbrokcompmth: the values the BLL sets and reads on it.</summary>
    public class Introbrokcompmth
    {
        public string CMONTH { get; set; }
        public double NFOFIRTOTAL { get; set; }
        public double NFOSECTOTAL { get; set; }
        public double NFOTHIRTOTAL { get; set; }
        public double NFOFOURTOTAL { get; set; }
        public double NFOFIFTHTOTAL { get; set; }
        public double NFOSIXTHTOTAL { get; set; }
        public double NFOOTHERTOTAL { get; set; }
    }
}
