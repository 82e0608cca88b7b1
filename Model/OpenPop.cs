namespace Model
{
    /// <summary>OpenPop: the values the BLL sets and reads on it.</summary>
    public class OpenPop
    {

    }
}
