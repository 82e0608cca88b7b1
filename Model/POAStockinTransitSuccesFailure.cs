/*
 * Holds a per-client, per-scrip result row. The three quantities are nullable ints, so null marks
 * a missing value separately from 0.
 */
namespace Model
{
    public class POAStockinTransitSuccesFailure
    {
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string CompanyName { get; set; }
        public string ScripCode { get; set; }
        public int? nNewAdd { get; set; }
        public int? nOldQty { get; set; }
        public int? nTotQty { get; set; }
        public string Status { get; set; }
    }
}
