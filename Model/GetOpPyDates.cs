/*
 * Holds OPDATE and PYDATE as strings, not DateTime values.
 */
namespace Model
{
    public class GetOpPyDates
    {
        public string OPDATE { get; set; }
        public string PYDATE { get; set; }
    }
}
