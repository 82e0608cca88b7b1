/*
 * Holds one row of group, dealer and branch codes as strings, with an integer NROWNUMBER and no
 * logic.
 */
namespace Model
{
    public class ModCorporateELTALIODealer
    {
        public string ELTALIOGroupCode { get; set; }
        public string ELTALIODealerCode { get; set; }
        public string ELTALIOCurrDealerCode { get; set; }
        public int NROWNUMBER { get; set; }
        public string BranchCode { get; set; }
        public string DealerCode { get; set; }
        public string CURRDealerCode { get; set; }
    }
}
