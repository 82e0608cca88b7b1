namespace Model
{
    /// <summary>POAToNBFCCT: the values the BLL sets and reads on it.</summary>
    public class POAToNBFCCT
    {

    }
}
