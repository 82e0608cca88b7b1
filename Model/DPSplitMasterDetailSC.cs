/*
 * Pairs a DpCode with a DpName as two plain strings.
 */
namespace Model
{
    public class DPSplitMasterDetailSC
    {
        public string DpCode { get; set; }
        public string DpName { get; set; }
    }
}
