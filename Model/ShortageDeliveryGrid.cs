namespace Model
{
    /// <summary>ShortageDeliveryGrid: the values the BLL sets and reads on it.</summary>
    public class ShortageDeliveryGrid
    {

    }
}
