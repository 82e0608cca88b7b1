/*
 * Holds one branch's income figures with its region and zone codes and names. NTOTPROFLOSS is
 * stored as given; nothing here derives it from NTOTINCOME and NTOTEXPENCES, nor the share fields
 * from it. NSelect is a bool that starts false.
 */
namespace Model
{
    /// <summary>NetIncomeSC: the values the BLL sets and reads on it.</summary>
    public class NetIncomeSC
    {
        public string cFirmNum { get; set; }
        public bool NSelect { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CBRANCHTYPE { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        public double NTOTINCOME { get; set; }
        public double NTOTEXPENCES { get; set; }
        public double NTOTPROFLOSS { get; set; }
        public double NHOSHARE { get; set; }
        public double NAVGHOSHARE { get; set; }
        public double NPARTNERSHARE { get; set; }
    }
}
