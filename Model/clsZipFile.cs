namespace Model
{
    /// <summary>A compressed result handed to the screens: the zip's name and its bytes; lnRowId keeps the order of parallel parts.</summary>
    public class clsZipFile
    {
        public string ZipName { get; set; }
        public byte[] ZipStream { get; set; }
        public int lnRowId { get; set; }
    }
}
