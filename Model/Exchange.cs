namespace Model
{
    /// <summary>Exchange: the values the BLL sets and reads on it.</summary>
    public class Exchange
    {

    }
}
