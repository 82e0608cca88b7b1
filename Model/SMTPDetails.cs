namespace Model
{
    /// <summary>SMTPDetails: the values the BLL sets and reads on it.</summary>
    public class SMTPDetails
    {

    }
}
