/*
 * Holds only a code string and a name string, both null until set.
 */
namespace Model
{
    public class Scriplistcheck
    {
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
    }
}
