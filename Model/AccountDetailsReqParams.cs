namespace Model
{
    /// <summary>AccountDetailsReqParams: the values the BLL sets and reads on it.</summary>
    public class AccountDetailsReqParams
    {

    }
}
