namespace Model
{
    /// <summary>Cashequivalentsebimtfzoom: the values the BLL sets and reads on it.</summary>
    public class Cashequivalentsebimtfzoom
    {

    }
}
