namespace Model
{
    /// <summary>SettlementClose: the values the BLL sets and reads on it.</summary>
    public class SettlementClose
    {

    }
}
