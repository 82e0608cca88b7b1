namespace Model
{
    /// <summary>CustomToString: the values the BLL sets and reads on it.</summary>
    public class CustomToString
    {

    }
}
