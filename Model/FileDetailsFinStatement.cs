namespace Model
{
    public class FileDetailsFinStatement
    {
        public string FileName { get; set; }
        public string NoOfCopies { get; set; }
    }
}
