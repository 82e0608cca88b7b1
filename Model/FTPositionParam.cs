namespace Model
{
    /// <summary>FTPositionParam: the values the BLL sets and reads on it.</summary>
    public class FTPositionParam
    {

    }
}
