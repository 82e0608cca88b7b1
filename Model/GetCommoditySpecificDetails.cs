/*
 * Holds CSTAMPCODE, CCOMPCODE, four doubles, the text CSTAMPINRS and a ROWID string. The quantity
 * names are shortened (NSTARTQTY, NENDQTY) compared with the browse row.
 */
namespace Model
{
    public class GetCommoditySpecificDetails
    {
        public string CSTAMPCODE { get; set; }
        public string CCOMPCODE { get; set; }
        public double NSTARTQTY { get; set; }
        public double NENDQTY { get; set; }
        public double NQTYMULTIPLE { get; set; }
        public double NSTAMPRATE { get; set; }
        public string CSTAMPINRS { get; set; }
        public string ROWID { get; set; }
    }
}
