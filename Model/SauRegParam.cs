namespace Model
{
    /// <summary>SauRegParam: the values the BLL sets and reads on it.</summary>
    public class SauRegParam
    {

    }
}
