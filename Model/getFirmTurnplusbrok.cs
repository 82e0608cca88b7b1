/*
 * Auto-property holder for one row: a date kept as text, header and label strings, one decimal,
 * and a set of double volume figures.
 */
namespace Model
{
    /// <summary>getFirmTurnplusbrok: the values the BLL sets and reads on it.</summary>
    public class getFirmTurnplusbrok
    {
        /// <summary>
        /// DTRANSACTIONDATE is a string, so sorting on it is textual and its date order depends on
        /// the stored format.
        /// </summary>
        public string DTRANSACTIONDATE { get; set; }
        public string header { get; set; }
        public string str1 { get; set; }
        public string str1L { get; set; }
        public string str1B { get; set; }
        public string str2 { get; set; }
        public string str2L { get; set; }
        public string str2B { get; set; }
        /// <summary>
        /// num1 is the only decimal; the volume members are doubles.
        /// </summary>
        public decimal num1 { get; set; }
        public double NTOTALVOL { get; set; }
        public double NCASHVOL { get; set; }
        public double NFUTVOL { get; set; }
        public double NOPTVOL { get; set; }
        public double NEXOPTVOL { get; set; }
        public double NCUREXOPTVOL { get; set; }
        public double NEXOPTVOL1 { get; set; }
        public double NCURASOPTVOL { get; set; }
        public double NCURFUTVOL { get; set; }
        public double NCUROPTVOL { get; set; }
    }
}
