namespace Model
{
    /// <summary>GetSebiRegJurisdiction: the values the BLL sets and reads on it.</summary>
    public class GetSebiRegJurisdiction
    {

    }
}
