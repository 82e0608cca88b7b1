/*
 * Holds the same rate doubles and their text neighbours as GetCommodityTurnOverBrowse, plus a
 * ROWID string. The quantities are named NSTARTQTY and NENDQTY rather than NSTARTQUANTITY and
 * NENDQUANTITY, so mapping between the two rows must pair them by hand.
 */
namespace Model
{
    public class GetCommodityTurnOverDetails
    {
        public string CSTAMPCODE { get; set; }
        public string CCOMPCODE { get; set; }
        public double NSTARTQTY { get; set; }
        public double NENDQTY { get; set; }
        public double NSTAMPRATE { get; set; }
        public string CSTAMPINRS { get; set; }
        public double NDELSTAMPRATE { get; set; }
        public string CDELSTAMPINRS { get; set; }
        public double NVATRATE { get; set; }
        public string CVATINRS { get; set; }
        public string ROWID { get; set; }
    }
}
