/*
 * Holds a client's code, name, type and branch, all as strings.
 */
namespace Model
{
    public class GetGlobalOffsetAc
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CCLIENTTYPE { get; set; }
        public string CBRANCHCODE { get; set; }
    }
}
