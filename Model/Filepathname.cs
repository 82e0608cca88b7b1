namespace Model
{
    /// <summary>Filepathname: the values the BLL sets and reads on it.</summary>
    public class Filepathname
    {
        public string tcInstFilepath { get; set; }
        public string cFilepathforFT { get; set; }
        public string cFilepathforNSDL { get; set; }
        public string cFilepathforNSEIT { get; set; }
    }
}
