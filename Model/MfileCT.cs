namespace Model
{
    /// <summary>MfileCT: the values the BLL sets and reads on it.</summary>
    public class MfileCT
    {

    }
}
