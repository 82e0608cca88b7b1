namespace Model
{
    /// <summary>LDLibrary: the values the BLL sets and reads on it.</summary>
    public class LDLibrary
    {

    }
}
