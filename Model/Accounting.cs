namespace Model
{
    /// <summary>Accounting: the values the BLL sets and reads on it.</summary>
    public class Accounting
    {

    }
}
