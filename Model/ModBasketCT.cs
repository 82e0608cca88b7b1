namespace Model
{
    /// <summary>ModBasketCT: the values the BLL sets and reads on it.</summary>
    public class ModBasketCT
    {

    }
}
