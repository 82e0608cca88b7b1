namespace Model
{
    /// <summary>FinsourceSC: the values the BLL sets and reads on it.</summary>
    public class FinsourceSC
    {

    }
}
