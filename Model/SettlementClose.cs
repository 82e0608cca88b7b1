namespace Model
{
    /// <summary>SettlementClose: the values the BLL sets and reads on it.</summary>
    public class SettlementClose
    {
        /// <summary>1 the grid, any other value the report.</summary>
        public int tnAngleSelection { get; set; }
    }
}
