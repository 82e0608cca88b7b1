/*
 * Holds Exchange, GroupCode, GroupName and Segmentpermitted strings, a double Vallan and an int
 * Selected.
 */
namespace Model
{
    public class tblSettlement
    {
        public string Exchange { get; set; }
        public string GroupCode { get; set; }
        public string GroupName { get; set; }
        public double Vallan { get; set; }
        public string Segmentpermitted { get; set; }
        public int Selected { get; set; }
    }
}
