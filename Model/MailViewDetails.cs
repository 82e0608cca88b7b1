namespace Model
{
    /// <summary>MailViewDetails: the values the BLL sets and reads on it.</summary>
    public class MailViewDetails
    {

    }
}
