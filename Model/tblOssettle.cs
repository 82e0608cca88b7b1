/*
 * Plain settable properties for a client's scrip quantity by exchange, book type, settlement and
 * group, with a finance amount; no logic.
 */
namespace Model
{
    /// <summary>tblOssettle: the values the BLL sets and reads on it.</summary>
    public class tblOssettle
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NQUANTITY { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        /// <summary>
        /// Held as a double here, while tblMfnotional holds its NSETTLEMENT as an int.
        /// </summary>
        public double NSETTLEMENT { get; set; }
        public string CGROUPCODE { get; set; }
        public double NFINAMT { get; set; }
    }
}
