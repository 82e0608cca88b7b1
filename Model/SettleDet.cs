namespace Model
{
    /// <summary>SettleDet: the values the BLL sets and reads on it.</summary>
    public class SettleDet
    {
        public double _VALLAN { get; set; }
        public double _SETTLEVALLAN { get; set; }
    }
}
