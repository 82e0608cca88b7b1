/*
 * Holds codes and descriptions as strings. Four doubles (NSTARTQUANTITY, NENDQUANTITY, NSTAMPRATE,
 * NQTYMULTIPLE) default to 0, and CSTAMPINRS and CLEVISAPPLICABLE are text.
 */
namespace Model
{
    public class GetCommoditySpecificBrowse
    {
        public string OOWNCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSTAMPCODE { get; set; }
        public string CSTAMPDESC { get; set; }
        public string CCOMPCODE { get; set; }
        public string CCOMPNAME { get; set; }
        public string CLEVISAPPLICABLE { get; set; }
        public string CDESCRIPTION { get; set; }
        /// <summary>
        /// The quantities are doubles, so fractional values are accepted as well as whole ones, and
        /// nothing enforces an order between start and end.
        /// </summary>
        public double NSTARTQUANTITY { get; set; }
        public double NENDQUANTITY { get; set; }
        public double NSTAMPRATE { get; set; }
        public string CSTAMPINRS { get; set; }
        public double NQTYMULTIPLE { get; set; }
    }
}
