/*
 * Holds six string values: cResult and cReason alongside oOwnCode, cClientName, cTable and cPanNo,
 * each null until set.
 */
namespace Model
{
    public class ClientUpdationResultSC
    {
        public string cResult { get; set; }
        public string cReason { get; set; }
        public string oOwnCode { get; set; }
        public string cClientName { get; set; }
        public string cTable { get; set; }
        public string cPanNo { get; set; }
    }
}
