/*
 * Pairs a FileName string with an int NoOfCopies, and neither value is validated.
 */
namespace Model
{
    public class FileDetailsFinStatement
    {
        public string FileName { get; set; }
        public int NoOfCopies { get; set; }
    }
}
