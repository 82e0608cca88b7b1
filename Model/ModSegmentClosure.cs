namespace Model
{
    /// <summary>ModSegmentClosure: the values the BLL sets and reads on it.</summary>
    public class ModSegmentClosure
    {

    }
}
