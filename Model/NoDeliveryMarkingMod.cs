/*
 * Holds one scrip's values with its exchange and book type. CNODELIVERY is a string, not a bool,
 * so nothing limits its values; the margin, rate and percentage fields are doubles that start at
 * zero.
 */
namespace Model
{
    /// <summary>NoDeliveryMarkingMod: the values the BLL sets and reads on it.</summary>
    public class NoDeliveryMarkingMod
    {
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CEXCHANGE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NVALLAN { get; set; }
        public string CNODELIVERY { get; set; }
        public double NBUYERMARGIN { get; set; }
        public double NSELLERMARGIN { get; set; }
        public double NHAVALARATE { get; set; }
        public double NVOLBUYPER { get; set; }
    }
}
