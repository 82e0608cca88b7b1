namespace Model
{
    /// <summary>ModModifyPayDetails: the values the BLL sets and reads on it.</summary>
    public class ModModifyPayDetails
    {

    }
}
