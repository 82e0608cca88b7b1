/*
 * Pairs a scrip code with its name.
 */
namespace Model
{
    public class BenTranscriplist
    {
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
    }
}
