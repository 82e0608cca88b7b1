namespace Model
{
    /// <summary>getSTTPrintOutClient: the values the BLL sets and reads on it.</summary>
    public class getSTTPrintOutClient
    {

    }
}
