namespace Model
{
    /// <summary>InstitutionpayoutgridSC: the values the BLL sets and reads on it.</summary>
    public class InstitutionpayoutgridSC
    {
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cBranchcode { get; set; }
        public long nVallan { get; set; }
        public string cCpcode { get; set; }
        public double nOverallamount { get; set; }
        public double nPickupamount { get; set; }
        public double nAdjustdiff { get; set; }
    }
}
