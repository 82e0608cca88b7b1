namespace Model
{
    /// <summary>getBSETransDtlsBrowse: the values the BLL sets and reads on it.</summary>
    public class getBSETransDtlsBrowse
    {

    }
}
