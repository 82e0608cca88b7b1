/*
 * Holds four narration lines and a code.
 */
namespace Model
{
    public class BeneDivNarration
    {
        public string NARRATION1 { get; set; }
        public string NARRATION2 { get; set; }
        public string NARRATION3 { get; set; }
        public string NARRATION4 { get; set; }
        public string CODE { get; set; }
    }
}
