namespace Model
{
    /// <summary>niso8583: the values the BLL sets and reads on it.</summary>
    public class niso8583
    {

    }
}
