/*
 * Pairs a string code with a double preference that defaults to zero.
 */
namespace Model
{
    public class ExchPreference
    {
        public string CODE { get; set; }
        public double NPREFERENCE { get; set; }
    }
}
