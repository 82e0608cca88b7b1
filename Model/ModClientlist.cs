namespace Model
{
    /// <summary>ModClientlist: the values the BLL sets and reads on it.</summary>
    public class ModClientlist
    {

    }
}
