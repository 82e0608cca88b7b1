/*
 * Holds one narration entry: a code, four narration lines and a purpose as strings, plus the int
 * NarrId and the NarrDesc text.
 */
namespace Model
{
    public class getNarrationmaster
    {
        public string CODE { get; set; }
        public string NARRATION1 { get; set; }
        public string NARRATION2 { get; set; }
        public string NARRATION3 { get; set; }
        public string NARRATION4 { get; set; }
        public string PURPOSE { get; set; }
        public int NarrId { get; set; }
        public string NarrDesc { get; set; }
        public string CODEEXTRA { get; set; }
    }
}
