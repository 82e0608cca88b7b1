namespace Model
{
    /// <summary>Addons: the values the BLL sets and reads on it.</summary>
    public class Addons
    {

    }
}
