namespace Model
{
    /// <summary>getSettlementMasterCT: the values the BLL sets and reads on it.</summary>
    public class getSettlementMasterCT
    {
        public string PC_EXCHCODE { get; set; }
        public string PC_LIST { get; set; }
    }
}
