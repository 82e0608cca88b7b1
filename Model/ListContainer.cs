namespace Model
{
    /// <summary>One serialized block of a multi-part result (Compressor.AddCollection).</summary>
    public class ListContainer
    {
        public byte[] ListItem { get; set; }
    }
}
