namespace Model
{
    /// <summary>POP3Setting: the values the BLL sets and reads on it.</summary>
    public class POP3Setting
    {

    }
}
