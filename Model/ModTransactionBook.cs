namespace Model
{
    /// <summary>ModTransactionBook: the values the BLL sets and reads on it.</summary>
    public class ModTransactionBook
    {

    }
}
