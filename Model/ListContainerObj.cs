namespace Model
{
    /// <summary>The lists a screen sends back in one serialized container, read by position.</summary>
    public class ListContainerObj : System.Collections.Generic.List<object>
    {
    }
}
