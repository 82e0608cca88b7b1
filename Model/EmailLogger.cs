namespace Model
{
    /// <summary>EmailLogger: the values the BLL sets and reads on it.</summary>
    public class EmailLogger
    {

    }
}
