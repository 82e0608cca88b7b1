namespace Model
{
    /// <summary>Anamat: the values the BLL sets and reads on it.</summary>
    public class Anamat
    {

    }
}
