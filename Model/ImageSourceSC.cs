namespace Model
{
    /// <summary>A report template's image, by id.</summary>
    public class ImageSourceSC
    {
        public int Id { get; set; }
        public byte[] ImageData { get; set; }
    }
}
