namespace Model
{
    /// <summary>ReplaceParams: the values the BLL sets and reads on it.</summary>
    public class ReplaceParams
    {

    }
}
