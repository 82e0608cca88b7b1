namespace Model
{
    /// <summary>ProbableShortageDeliveryGrid: the values the BLL sets and reads on it.</summary>
    public class ProbableShortageDeliveryGrid
    {

    }
}
