namespace Model
{
    /// <summary>modSecuritiesFirm: the values the BLL sets and reads on it.</summary>
    public class modSecuritiesFirm
    {

    }
}
