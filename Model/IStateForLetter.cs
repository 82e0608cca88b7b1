namespace Model
{
    /// <summary>IStateForLetter: the values the BLL sets and reads on it.</summary>
    public class IStateForLetter
    {

    }
}
