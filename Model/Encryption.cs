namespace Model
{
    /// <summary>Encryption: the values the BLL sets and reads on it.</summary>
    public class Encryption
    {

    }
}
