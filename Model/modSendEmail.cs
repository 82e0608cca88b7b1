namespace Model
{
    /// <summary>modSendEmail: the values the BLL sets and reads on it.</summary>
    public class modSendEmail
    {

    }
}
