namespace Model
{
    /// <summary>modSettlementPick: the values the BLL sets and reads on it.</summary>
    public class modSettlementPick
    {
        public string sett_no { get; set; }
        public string sett_type { get; set; }
    }
}
