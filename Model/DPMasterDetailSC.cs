/*
 * Holds a depository code and name in two casings, Cdpcode/Cdpname and DpCode/DpName, each stored
 * separately.
 */
namespace Model
{
    public class DPMasterDetailSC
    {
        public string Cdpcode { get; set; }
        public string Cdpname { get; set; }
        public string DpCode { get; set; }
        public string DpName { get; set; }
    }
}
